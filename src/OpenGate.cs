using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// The farm gate. The player walks to its nearer side and opens or shuts it; it also opens for the
/// merchant's visit.
/// </summary>
public class OpenGate : MonoBehaviour
{
    /// <summary>
    /// Set while the player walks to the gate. GameManager clears it on a click anywhere else,
    /// which gives up the walk.
    /// </summary>
    public bool walkingtowards;

    Animator animator;
    AudioSource audioSource;
    Transform playerTransform;
    NavMeshAgent playerAgent;
    LocationTargetIdentifier[] standTargets;

    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        playerAgent = playerTransform.GetComponent<NavMeshAgent>();
        // One stand point on each side of the gate, facing it.
        standTargets = GetComponentsInChildren<LocationTargetIdentifier>();
        walkingtowards = false;
    }

    /// <summary>
    /// A second click on the gate during the walk is ignored.
    /// </summary>
    public IEnumerator OpenGateInteract()
    {
        if (walkingtowards)
        {
            yield break;
        }

        Transform standTarget = standTargets[0].transform;
        for (int i = 1; i < standTargets.Length; i++)
        {
            if (Vector3.Distance(playerTransform.position, standTargets[i].transform.position) < Vector3.Distance(playerTransform.position, standTarget.position))
            {
                standTarget = standTargets[i].transform;
            }
        }

        walkingtowards = true;
        playerAgent.SetDestination(standTarget.position);
        while (Vector3.Distance(playerTransform.position, standTarget.position) > 0.5f)
        {
            if (!walkingtowards)
            {
                yield break;
            }
            yield return null;
        }
        walkingtowards = false;

        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, standTarget));
        animator.SetBool("Open", !animator.GetBool("Open"));
        audioSource.Play();
    }

    /// <summary>
    /// Opens the gate if it is shut; the merchant's visit leaves it open.
    /// </summary>
    public IEnumerator shopKeeperOpen()
    {
        if (!animator.GetBool("Open"))
        {
            animator.SetBool("Open", true);
            audioSource.Play();
        }
        yield return null;
    }
}
