using UnityEngine;

/// <summary>
/// Hands lookAtTargetPosition, which LocomotionSimpleAgent sets ahead of the walk, to the Animator's
/// head look-at.
/// </summary>
[RequireComponent(typeof(Animator))]
public class LookAt : MonoBehaviour
{
    public Vector3 lookAtTargetPosition;
    public float lookAtWeight = 1f;
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
        lookAtTargetPosition = transform.position + transform.forward;
    }

    void OnAnimatorIK(int layerIndex)
    {
        animator.SetLookAtPosition(lookAtTargetPosition);
        animator.SetLookAtWeight(lookAtWeight);
    }
}
