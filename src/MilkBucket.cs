using System.Collections;
using UnityEngine;
using RootMotion.FinalIK;

/// <summary>
/// The milk bucket: picked up like the egg basket, and shows the milk collected in it.
/// </summary>
public class MilkBucket : MonoBehaviour
{
    private GameObject player;
    private GameManager gameManager;
    private InteractionSystem interactionSystem;
    private InteractionObject iKInteractionObject;
    // The milk surface inside the bucket, placed at its full height in the scene.
    public Transform milk;
    // Local height of the milk surface in an empty bucket.
    public float emptyHeight;
    private float fullHeight;
    private MeshRenderer milkRenderer;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        interactionSystem = player.GetComponent<InteractionSystem>();
        fullHeight = milk.localPosition.y;
        milkRenderer = milk.GetComponent<MeshRenderer>();
        EmptyBucket();
    }

    /// <summary>
    /// Runs until the player is within 1 unit of the bucket; a left click while waiting cancels the
    /// pickup entirely.
    /// </summary>
    public IEnumerator pickUpBucket(GameObject interactObject)
    {
        iKInteractionObject = interactObject.GetComponent<InteractionObject>();

        while (Vector3.Distance(player.transform.position, interactObject.transform.position) > 1)
        {
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }
        }

        // interacting stays true for 0.5 s while the right hand reaches for the bucket.
        gameManager.interacting = true;
        interactionSystem.StartInteraction(FullBodyBipedEffector.RightHand, iKInteractionObject, false);
        GameObject.Find("Pickup item").GetComponent<AudioSource>().Play();

        gameManager.hasBucket = true;
        gameManager.holding = true;
        yield return new WaitForSeconds(0.5f);

        gameManager.interacting = false;
    }

    /// <summary>
    /// Raises the milk surface with GameManager.milkCollected; the bucket shows full from bucketMax.
    /// </summary>
    public void FillBucket()
    {
        float fill = Mathf.Min(gameManager.milkCollected, gameManager.bucketMax) / gameManager.bucketMax;
        milkRenderer.enabled = fill > 0;
        milk.localPosition = new Vector3(milk.localPosition.x, Mathf.Lerp(emptyHeight, fullHeight, fill), milk.localPosition.z);
    }

    public void EmptyBucket()
    {
        milkRenderer.enabled = false;
        milk.localPosition = new Vector3(milk.localPosition.x, emptyHeight, milk.localPosition.z);
    }
}
