using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// The hen house. A click walks the player over to open or shut its door; the door starts shut.
/// Opening it by day lets the hens out, and with eggs inside the collect-eggs bubble shows until
/// the player walks off.
/// </summary>
public class ChickenHouse : MonoBehaviour
{
    public bool hasEggs;

    static bool open;

    HelperText helperText;
    Transform playerTransform;
    NavMeshAgent playerAgent;
    Animator animator;
    AudioSource audioSource;
    CollectEggsMouseOverIcon collectEggsMouseOverIcon;
    ChickenSpawner chickenSpawner;
    Transform standTransform;

    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        playerAgent = playerTransform.GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        collectEggsMouseOverIcon = GetComponent<CollectEggsMouseOverIcon>();
        chickenSpawner = GameObject.Find("Chicken Spawner").GetComponent<ChickenSpawner>();
        // The spot where the player stands at the door.
        standTransform = GetComponentInChildren<LocationTargetIdentifier>().transform;
        open = false;
        animator.SetBool("Open", open);
    }

    /// <summary>
    /// Reset in Start, so it reflects only the current scene instance.
    /// </summary>
    public static bool GetOpen()
    {
        return open;
    }

    /// <summary>
    /// A click on the way gives up the walk.
    /// </summary>
    public IEnumerator ChickenHouseInteract()
    {
        playerAgent.SetDestination(standTransform.position);
        while (Vector3.Distance(playerTransform.position, standTransform.position) > 0.5f)
        {
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }
        }
        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, standTransform));

        open = !open;
        animator.SetBool("Open", open);
        audioSource.Play();

        if (!open)
        {
            StartCoroutine(collectEggsMouseOverIcon.IconOff());
            yield break;
        }

        // Hens kept in past the morning come out when the door opens by day.
        if (!NightTimeSetter.GetGoatBedTime())
        {
            StartCoroutine(chickenSpawner.ChickenWakeUpTrigger());
        }

        if (!hasEggs)
        {
            StartCoroutine(helperText.ShowHelpText("No eggs today...", 3f));
            yield break;
        }

        collectEggsMouseOverIcon.Speach();
        yield return null;
        while (collectEggsMouseOverIcon.speachBubbleRenderer.enabled)
        {
            if (Vector3.Distance(playerTransform.position, standTransform.position) > 2f)
            {
                StartCoroutine(collectEggsMouseOverIcon.IconOff());
            }
            yield return null;
        }
    }

    /// <summary>
    /// EggButtonIcon checks for the basket and the eggs before calling this.
    /// </summary>
    public IEnumerator CollectEggs()
    {
        GameObject.Find("Egg basket").GetComponent<EggBasket>().CollectEggs();
        hasEggs = false;
        GameObject.Find("Pickup item").GetComponent<AudioSource>().Play();
        yield return null;
    }
}
