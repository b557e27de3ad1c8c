using System.Collections;
using UnityEngine;
using RootMotion.FinalIK;

/// <summary>
/// The watering can. Its water child shows only while the can holds water from the well.
/// </summary>
public class WateringCan : MonoBehaviour {
	private GameObject player;
	private GameManager gameManager;
	private InteractionSystem interactionSystem;
	private InteractionObject iKInteractionObject;

	public GameObject water;

	// Use this for initialization
	void Start () {

		player = GameObject.FindGameObjectWithTag ("Player");
		gameManager = GameObject.Find("God").GetComponent<GameManager>();
		interactionSystem = player.GetComponent<InteractionSystem> ();

		HideWater ();
	}


	/// <summary>
	/// Runs until the player is within 1 unit of the can; a left click while waiting cancels the
	/// pickup entirely.
	/// </summary>
	public IEnumerator pickUpCan(GameObject interactObject){

		iKInteractionObject = interactObject.GetComponent<InteractionObject> ();

		while (Vector3.Distance (player.transform.position, interactObject.transform.position) > 1) {
			yield return null;
			if (Input.GetMouseButtonDown (0)) {
				yield break;
			}
		}

		// interacting stays true for 0.5 s while the right hand reaches for the can.
		gameManager.interacting = true;
		interactionSystem.StartInteraction (FullBodyBipedEffector.RightHand, iKInteractionObject, false);
		GameObject.Find ("Pickup item").GetComponent<AudioSource> ().Play ();

		gameManager.hasWateringCan = true;
		gameManager.holding = true;
		yield return new WaitForSeconds (0.5f);

		gameManager.interacting = false;
	}

	public void ShowWater(){
		water.SetActive (true);
	}

	public void HideWater(){
		water.SetActive (false);
	}
}
