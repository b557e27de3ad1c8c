/*
 * Drives an Animator from a NavMeshAgent whose position updates are switched off, so the agent
 * plans and steers while the transform is moved here. Each frame, Update measures the gap between
 * agent.nextPosition and the transform in local right and forward terms, smooths it and divides it
 * by deltaTime to get a velocity. That velocity sets the move, velx and vely animator parameters.
 * OnAnimatorMove then snaps the transform onto the agent, and Update also aims an optional LookAt
 * just ahead of the steering target.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
public class LocomotionSimpleAgent : MonoBehaviour {
    Animator anim;
    NavMeshAgent agent;
    LookAt lookAt;
    Vector2 smoothDeltaPosition = Vector2.zero;
    Vector2 velocity = Vector2.zero;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // With updatePosition off, nextPosition keeps advancing while the transform stays put, and
        // that gap is what Update measures.
        agent.updatePosition = false;
        lookAt = GetComponent<LookAt>();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (!agent.enabled)
            return;
        Vector3 worldDeltaPosition = agent.nextPosition - transform.position;

        // Map 'worldDeltaPosition' to local space
        float dx = Vector3.Dot(transform.right, worldDeltaPosition);
        float dy = Vector3.Dot(transform.forward, worldDeltaPosition);
        Vector2 deltaPosition = new Vector2(dx, dy);

        // Low-pass filter the deltaMove
        float smooth = Mathf.Min(1.0f, Time.deltaTime/0.15f);
        smoothDeltaPosition = Vector2.Lerp(smoothDeltaPosition, deltaPosition, smooth);

        // Update velocity if delta time is safe
        if (Time.deltaTime > 1e-5f)
            velocity = smoothDeltaPosition / Time.deltaTime;

        // With a radius of 0.5, the agent must be more than 0.125 away and faster than 0.1.
        bool shouldMove = velocity.magnitude > 0.1f && agent.remainingDistance > agent.radius/4;

        // Update animation parameters
        anim.SetBool("move", shouldMove);
        anim.SetFloat("velx", velocity.x);
        anim.SetFloat("vely", velocity.y);

        if (GetComponent<LookAt>() != null)
        {
            GetComponent<LookAt>().lookAtTargetPosition = agent.steeringTarget + transform.forward;

            if (lookAt)
                lookAt.lookAtTargetPosition = agent.steeringTarget + transform.forward;
        }
    }

    void OnAnimatorMove()
    {
        // Update position to agent position
        if (agent == null)
            return;
        // Defining OnAnimatorMove stops Unity from applying root motion itself, so this copy is
        // the only thing moving the transform.
        transform.position = agent.nextPosition;
        
    }
}
