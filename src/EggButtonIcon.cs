/*
 * Shows a clickable egg-collection button while a speech bubble is up. ShowButtons enables the
 * sprite and its collider until the parent CollectEggsMouseOverIcon's bubble renderer is disabled.
 * Hovering swaps the sprite to onSprite. Releasing the click over it either starts egg collection
 * on the Chicken House, or plays a failure sound and shows a hint. Update keeps the sprite facing
 * world +Z every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EggButtonIcon : MonoBehaviour {

	[System.NonSerialized] public SpriteRenderer spriteRenderer;
	private CollectEggsMouseOverIcon mouseOverIcon;
	private BoxCollider boxcollider;
	private float waitTime;
	private GameManager gameManager;
	private Goat goat;
	private HelperText helperText;
	private ChickenHouse chickenHouse;

	public Sprite onSprite, offSprite;

	private bool buttonOn;

	public Vector3 offset;
	private Vector3 lookDir;

	// Use this for initialization
	void Start () {

		helperText = GameObject.Find ("Helper Text").GetComponent <HelperText> ();
		gameManager = GameObject.Find ("God").GetComponent<GameManager> ();
		chickenHouse = GameObject.Find ("Chicken House").GetComponent<ChickenHouse> ();

		goat = GetComponentInParent<Goat> ();
		lookDir = new Vector3 (0, 0, 1);

		boxcollider = GetComponent <BoxCollider> ();

		spriteRenderer = GetComponent<SpriteRenderer> ();
		mouseOverIcon = GetComponentInParent<CollectEggsMouseOverIcon> ();
		spriteRenderer.enabled = false;
		spriteRenderer.sprite = offSprite;

		transform.localPosition = offset;
		waitTime = mouseOverIcon.waitTime;

		boxcollider.enabled = false;
		buttonOn = false;

	}
	
	// Update is called once per frame
	void Update () {

		transform.rotation = Quaternion.LookRotation (lookDir, Vector3.up);

	}


	public IEnumerator ShowButtons(){

		boxcollider.enabled = true;

		spriteRenderer.enabled = true;

		// Yields one frame, then hides the button as soon as the bubble renderer is found
		// disabled.
		yield return null;

		//wait for speach to finish
		while (mouseOverIcon.speachBubbleRenderer.enabled == true) {
			yield return null;
		}

		spriteRenderer.enabled = false;
		boxcollider.enabled = false;
	
	}


	void OnMouseOver(){

		if (!buttonOn) {
			spriteRenderer.sprite = onSprite;
			buttonOn = true;
		}


	}

	void OnMouseExit(){

		spriteRenderer.sprite = offSprite;
		buttonOn = false;


	}

	private void OnMouseDown () {

	}

	private void OnMouseUpAsButton () {

		// The click counts only while the hover sprite is showing; OnMouseOver sets it and
		// OnMouseExit resets it.
		if (spriteRenderer.sprite == onSprite) {

			if (gameManager.hasBasket && chickenHouse.hasEggs) {

				GameObject.Find("Successful click").GetComponent<AudioSource>().Play();

				StartCoroutine(chickenHouse.CollectEggs());
				StartCoroutine (mouseOverIcon.IconOff ());
				

			}

			else {
				GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();
				// If eggs are present but no basket is held, the hint asks for the basket. If
				// there are no eggs, it says so whether or not a basket is held.
				StartCoroutine(helperText.ShowHelpText(chickenHouse.hasEggs ? "Need something to carry the eggs in..." : "No eggs to collect"));
			}
		}

	}

}
