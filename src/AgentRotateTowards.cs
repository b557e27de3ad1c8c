using UnityEngine;
using System.Collections;

/// <summary>
/// On the player: turns to face a target, as SmoothRotation does for a rotation.
/// </summary>
public class AgentRotateTowards : MonoBehaviour
{
    /// <summary>
    /// Turns about Y toward the target's position at the time of the call, over about 2 s. A left
    /// click stops it part way.
    /// </summary>
    public IEnumerator RotateTowards(Transform target)
    {
        Vector3 direction = target.position - transform.position;
        direction.y = 0;
        Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.up);

        float lerp = 0;

        while (lerp < 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }

            lerp += 0.5f * Time.deltaTime;

            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, lerp);

            yield return null;
        }
    }
}
