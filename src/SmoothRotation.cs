/*
 * Coroutine that turns one transform toward a target rotation captured at start, easing in over
 * about 2 s, and stops early on a left click.
 */
using UnityEngine;
using System.Collections;

public static class SmoothRotation
{
    public static IEnumerator SmoothRotate(Transform activeTransform, Transform targetTransform)
    {
        Quaternion targetRotation = targetTransform.rotation;

        float lerp = 0;

        while (lerp < 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }

            lerp += 0.5f * Time.deltaTime;

            // Slerps from the current rotation with a growing t, so the turn eases in and reaches
            // the target once lerp hits 1.
            activeTransform.rotation = Quaternion.Slerp(activeTransform.rotation, targetRotation, lerp);

            yield return null;
        }
    }
}
