using System.Collections;
using UnityEngine;
using RootMotion.FinalIK;

/// <summary>
/// Picking up the stick: once in hand it points at its target with a trail, and Tikvah giggles.
/// </summary>
public class StickInteract : MonoBehaviour {
	private GameObject player;
	private GameManager gameManager;
	private InteractionSystem interactionSystem;
	private InteractionObject iKInteractionObject;
	private Stick stick;
	private TikvahGiggle tikvahGiggle;

	// Use this for initialization
	void Start () {

		player = GameObject.FindGameObjectWithTag ("Player");
		gameManager = GameObject.Find("God").GetComponent<GameManager>();
		interactionSystem = player.GetComponent<InteractionSystem> ();
		stick = GetComponent<Stick> ();
		tikvahGiggle = GetComponent<TikvahGiggle> ();
	}


	/// <summary>
	/// Runs until the player is within 1 unit of the stick; a left click while waiting cancels the
	/// pickup entirely.
	/// </summary>
	public IEnumerator PickUpStick(GameObject interactObject){

		iKInteractionObject = interactObject.GetComponent<InteractionObject> ();

		while (Vector3.Distance (player.transform.position, interactObject.transform.position) > 1) {
			yield return null;
			if (Input.GetMouseButtonDown (0)) {
				yield break;
			}
		}

		// interacting stays true for 0.5 s while the right hand reaches for the stick.
		gameManager.interacting = true;
		interactionSystem.StartInteraction (FullBodyBipedEffector.RightHand, iKInteractionObject, false);
		GameObject.Find ("Pickup item").GetComponent<AudioSource> ().Play ();

		gameManager.hasStick = true;
		// looking is set first, or StickLookAt's loop would end at once. Drop clears it.
		stick.looking = true;
		StartCoroutine (stick.StickLookAt ());
		StartCoroutine (tikvahGiggle.Giggle ());
		yield return new WaitForSeconds (0.5f);

		gameManager.interacting = false;
	}
}
