/*
 * Drives the player's pickups through Final IK's InteractionSystem and records what is held in
 * GameManager flags. Interact triggers the closest in-range trigger, or only turns the player
 * toward the object when none is in range. WalkInteract checks each frame for a trigger to come in
 * range and then hands off to Interact. Drop plays a sound, clears poses and every held flag, runs
 * the Drop coroutines of the bucket, watering can and egg basket, and pushes the released object
 * forward. DropGoat only resumes interactions and clears holding and interactObject.
 */
using System.Collections;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;

public class InteractionControl : MonoBehaviour
{
    public InteractionSystem interactionSystem;
    public Rigidbody bucketRigidBody;
    public GameObject milkBucket;
    private Transform playerTransform;
    private AgentRotateTowards agentRotateTowards;
    private GameManager gameManager;
    private NavMeshAgent navMeshAgent;
    private GameObject wateringCan;
    private GameObject eggBasket;
    public float throwPower = 1f;
    [SerializeField]
    private bool disableInputInInteraction = true;
    public float enableInputAtProgress = 0.8f;

    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        agentRotateTowards = GameObject.FindGameObjectWithTag("Player").GetComponent<AgentRotateTowards>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        wateringCan = GameObject.FindGameObjectWithTag("Watering Can");
        // Start needs objects tagged "Player", "Watering Can" and "Egg Basket"; Drop later uses
        // the last two unchecked.
        eggBasket = GameObject.FindGameObjectWithTag("Egg Basket");
    }
    void OnGUI()
    {
        int triggerIndex = interactionSystem.GetClosestTriggerIndex();
        if (triggerIndex == -1)
        {
            return;
        }
    }
    public IEnumerator Interact(GameObject interactObject)
    {
        int closestTriggerIndex = interactionSystem.GetClosestTriggerIndex();
        // When out of range the player only turns toward the object; nothing is picked up.
        if (closestTriggerIndex == -1)
        {
            Debug.Log(string.Empty);
            StartCoroutine(agentRotateTowards.RotateTowards(interactObject.transform));
            yield return null;
            yield break;
        }
        interactionSystem.TriggerInteraction(closestTriggerIndex, false);
        // holding is set as soon as the interaction is triggered, before the pickup animation
        // plays out.
        gameManager.holding = true;
        // hasBucket is set only when the object is the milkBucket assigned in the inspector.
        if (interactObject.Equals(milkBucket))
        {
            gameManager.hasBucket = true;
        }
    }

    public IEnumerator WalkInteract(GameObject interactObject)
    {
        interactObject.GetComponentInChildren<InteractionTrigger>();
        int closestTriggerIndex = interactionSystem.GetClosestTriggerIndex();
        // Polls every frame until a trigger comes in range; a left click on the way gives it up.
        while (closestTriggerIndex == -1)
        {
            closestTriggerIndex = interactionSystem.GetClosestTriggerIndex();
            yield return null;
            // The click is tested after the yield, so the click that started the walk in an
            // earlier frame does not cancel it; a later left click does.
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }
        }
        StartCoroutine(Interact(interactObject));
    }


    public void Drop(GameObject interactObject)
    {
        GameObject.Find("Drop item").GetComponent<AudioSource>().Play();
        if (gameManager.hasBucket)
        {
            // DropBucket runs while hasBucket is still true; the flag is cleared further down.
            gameManager.DropBucket();
        }
        if (interactObject.GetComponent<PickUp>() != null)
        {
            interactObject.GetComponent<PickUp>().RemovePose();
        }
        // When hasStick is set, the dropped object must carry a Stick component and an object
        // named "Stick" must have a TikvahGiggle.
        if (gameManager.hasStick)
        {
            interactObject.GetComponent<Stick>().looking = false;
            StartCoroutine(GameObject.Find("Stick").GetComponent<TikvahGiggle>().GiggleStop());
        }

        // All three PickUp drops run on every Drop, whichever item was held.
        StartCoroutine(milkBucket.GetComponent<PickUp>().Drop());
        StartCoroutine(wateringCan.GetComponent<PickUp>().Drop());
        StartCoroutine(eggBasket.GetComponent<PickUp>().Drop());
        // The body is made non-kinematic first, because a kinematic Rigidbody ignores AddForce;
        // the push is the player's forward times throwPower.
        interactObject.GetComponent<Rigidbody>().isKinematic = false;
        interactObject.GetComponent<Rigidbody>().AddForce(playerTransform.forward * throwPower);
        gameManager.holding = false;
        gameManager.hasBucket = false;
        gameManager.hasBasket = false;
        gameManager.hasStick = false;
        gameManager.hasWateringCan = false;
            gameManager.interactObject = null;
        // Unparenting stops the released object from following the player.
        interactObject.transform.parent = null;
    }
    public void DropGoat(GameObject interactObject)
    {
        interactionSystem.ResumeAll();
        gameManager.holding = false;
        gameManager.interactObject = null;
    }
}
