/*
 * Tracks whether the player holds the basket and whether it carries eggs. pickUpBasket runs as a
 * coroutine: it waits for the player to come within reach, starts a left-hand IK interaction, and
 * sets the shared GameManager flags. CollectEggs and EmptyEggs keep hasEggs in step with the
 * visibility of the child egg mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

public class EggBasket : MonoBehaviour {
	private GameObject player;
	private GameManager gameManager;
	private InteractionSystem interactionSystem;
	private InteractionObject iKInteractionObject;
	private InteractionControl interactionControl;
	private MeshRenderer eggsRenderer;

	public bool hasEggs;


	// Use this for initialization
	void Start () {

		player = GameObject.FindGameObjectWithTag ("Player");
		gameManager = GameObject.Find("God").GetComponent<GameManager>();
		interactionSystem = player.GetComponent<InteractionSystem> ();
		interactionControl = player.GetComponent<InteractionControl> ();
		eggsRenderer = GetComponentInChildren<Eggs> ().GetComponent<MeshRenderer> ();

		eggsRenderer.enabled = false;


	}
	

	public IEnumerator pickUpBasket(GameObject interactObject){
		
		iKInteractionObject = interactObject.GetComponent<InteractionObject> ();

		// Polls once per frame until the player is within 1 unit. A left click during the walk
		// cancels the pickup without changing any flags.
		while (Vector3.Distance (player.transform.position, interactObject.transform.position) > 1) {
			yield return null;
			if (Input.GetMouseButtonDown (0)) {
				yield break;
			}
		}

		gameManager.interacting = true;
		interactionSystem.StartInteraction (FullBodyBipedEffector.LeftHand, iKInteractionObject, false);
		GameObject.Find ("Pickup item").GetComponent<AudioSource> ().Play ();

		gameManager.hasBasket = true;
		yield return new WaitForSeconds (0.5f);

		gameManager.interacting = false;

	


	}

	public void CollectEggs(){
		hasEggs = true;
		eggsRenderer.enabled = true;
	}

	public void EmptyEggs(){
		if(eggsRenderer != null){
			hasEggs = false;
			eggsRenderer.enabled = false;
		}
		
	}


}
