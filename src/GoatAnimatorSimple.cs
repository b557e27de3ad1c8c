/*
 * Drives a goat's animator from its NavMeshAgent, and its head look-at IK from its distance to the
 * player. Update turns agent velocity into a two-level Speed value. LateUpdate runs after movement
 * and switches between grazing and watching the player. Start must find a Player-tagged object,
 * plus an Animator and a LookAtIK in the children, or the per-frame code fails.
 */
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;

public class GoatAnimatorSimple : MonoBehaviour
{
    [SerializeField]
    private NavMeshAgent goatAgent;

    [SerializeField]
    private float pivotOffset;

    [SerializeField]
    private AnimationCurve moveSpeed;

    public float Speedthreshold;
    public float lerpSpeed = 3f;
    private Animator animator;
    private Transform player;
    public float lerpValue;
    public float distance;
    private LookAtIK lookAt;


    void Start()
    {
        // The serialized goatAgent is replaced here by the agent on this object.
        goatAgent = GetComponent<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        lookAt = GetComponentInChildren<LookAtIK>();
    }

    // Get the speed from the navmeshagent and apply it on the animator
    void Update()
    {
        // Speed is either Speedthreshold or 0: a velocity of 1.5 sends Speedthreshold, while 1.0
        // or less sends 0.
        float speed = goatAgent.velocity.magnitude;
        if (speed > 1) {
        animator.SetFloat("Speed", Speedthreshold);

        }
        else{
        animator.SetFloat("Speed", 0f);

        }

    }

    private void LateUpdate()
    {
        distance = Vector3.Distance(transform.position, player.position);

         // Inside 5 units the goat stops grazing and looks fully at the player; otherwise grazing
         // resumes and the IK weight drops to 0, with no blend between the two.
         if (Vector3.Distance(transform.position, player.position) < 5){
             animator.SetBool("Graze", false);
             lookAt.solver.IKPositionWeight = 1f;
        }
         else{
             animator.SetBool("Graze", true);
             lookAt.solver.IKPositionWeight = 0f;
         }


    }



}
