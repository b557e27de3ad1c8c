using UnityEngine;
using UnityEngine.AI;
using System.Collections;

/// <summary>
/// The well fills the watering can, but only while the player holds it.
/// </summary>
public class WellController : MonoBehaviour
{
    GameManager gameManager;
    HelperText helperText;
    Transform playerTransform;
    NavMeshAgent playerAgent;
    AudioSource audioSource;
    Transform standTransform;

    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        playerAgent = playerTransform.GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        // The spot where the player stands to draw water.
        standTransform = GetComponentInChildren<LocationTargetIdentifier>().transform;
    }

    public void Interact()
    {
        if (gameManager.hasWateringCan)
        {
            StartCoroutine(FillCan());
        }
        else
        {
            StartCoroutine(helperText.ShowHelpText("Need something to carry the water in...", 3f));
        }
    }

    /// <summary>
    /// A click on the way gives up the walk. Drawing the water takes 2 s.
    /// </summary>
    IEnumerator FillCan()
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

        gameManager.interacting = true;
        audioSource.Play();
        yield return new WaitForSeconds(2f);
        gameManager.hasWaterInCan = true;
        GameObject.FindGameObjectWithTag("Watering Can").GetComponent<WateringCan>().ShowWater();
        gameManager.interacting = false;
    }
}
