using System.Collections;
using UnityEngine;
using RootMotion.FinalIK;

/// <summary>
/// On each carried item (milk bucket, watering can, egg basket, stick): lets it fall from the hand,
/// and takes the hand's hold pose off.
/// </summary>
public class PickUp : MonoBehaviour
{
    private InteractionSystem interactionSystem;
    private FullBodyBipedIK ik;
    private Rigidbody rigidBody;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        interactionSystem = player.GetComponent<InteractionSystem>();
        ik = player.GetComponent<FullBodyBipedIK>();
        rigidBody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// InteractionControl.Drop calls this on every carried item; only the one in the hand falls,
    /// the others lie where they are. The hand lets go and physics takes the item at once; it is
    /// detached one frame later, as GameManager.DropBucket does for the bucket.
    /// </summary>
    public IEnumerator Drop()
    {
        if (!transform.IsChildOf(interactionSystem.transform))
        {
            yield break;
        }
        rigidBody.isKinematic = false;
        interactionSystem.ResumeAll();
        yield return null;
        transform.SetParent(null);
    }

    /// <summary>
    /// The held interaction is resumed, so the hand lets go, and both hands' IK weights go back
    /// to 0.
    /// </summary>
    public IEnumerator RemovePose()
    {
        interactionSystem.ResumeAll();
        ik.solver.leftHandEffector.positionWeight = 0;
        ik.solver.rightHandEffector.positionWeight = 0;
        yield return null;
    }
}
