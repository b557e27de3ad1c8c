/*
 * Walks the player to the plant's stand point, turns them toward it, then waters the plant or
 * shows a helper text saying why not. Watering needs the can both held and filled, which
 * WellController sets; it then marks the plant watered, empties the can and hides the can's water,
 * with interacting held true for the 2 s.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// Watering the tomato plant: the player walks over, and with water in the can held, waters it.
/// </summary>
public class TomatoPlantInteract : MonoBehaviour
{
    GameManager gameManager;
    HelperText helperText;
    Transform playerTransform;
    NavMeshAgent playerAgent;
    AudioSource audioSource;

    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        playerAgent = playerTransform.GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A click on the way gives up the walk. Watering takes 2 s and empties the can.
    /// </summary>
    public IEnumerator Interact(GameObject interactObject)
    {
        // The stand point is the first LocationTargetIdentifier found among the clicked object's
        // children.
        Transform standTransform = interactObject.GetComponentInChildren<LocationTargetIdentifier>().transform;
        playerAgent.SetDestination(standTransform.position);
        while (Vector3.Distance(playerTransform.position, standTransform.position) > 0.5f)
        {
            yield return null;
            // The click is read only after the first yield, so a click in the frame the walk
            // starts does not end it.
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }
        }
        // The turn runs as its own coroutine and is not waited for, so the checks below start at
        // once.
        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, standTransform));

        if (gameManager.hasWateringCan && gameManager.hasWaterInCan)
        {
            gameManager.interacting = true;
            audioSource.Play();
            yield return new WaitForSeconds(2f);
            gameManager.hasWatered = true;
            gameManager.hasWaterInCan = false;
            GameObject.FindGameObjectWithTag("Watering Can").GetComponent<WateringCan>().HideWater();
            gameManager.interacting = false;
        }
        else if (gameManager.hasWatered)
        {
            // This text shows only when the can is missing or empty, as a full held can takes the
            // branch above.
            StartCoroutine(helperText.ShowHelpText("The plant has had its water today...", 3f));
        }
        else
        {
            StartCoroutine(helperText.ShowHelpText("The plant needs water...", 3f));
        }
    }
}
