/*
 * Opens and closes a goat's milk speech bubble and its button, in tandem with GoatPetMouseOverIcon
 * on the same object, so opening one bubble closes the other. Speach starts the button's display
 * and the IconOn coroutine. IconOff hides the bubble and button and clears the helper text.
 */
using UnityEngine;
using System.Collections;

public class GoatMilkMouseOverIcon : MonoBehaviour {

	public GameObject speachBubbleSprite;
	public GameObject IconObject;
	public AudioSource soundEffect;
	public SpriteRenderer speachBubbleRenderer;
	public float waitTime;
	private HelperText helperText;
	GoatPetMouseOverIcon goatPetMouseOverIcon;
	private Vector3 lookDir;
    public BoxCollider iconCollider;


    void Start () {
		helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
		goatPetMouseOverIcon = GetComponent<GoatPetMouseOverIcon>();
		lookDir = new Vector3(0, 0, 1);

		speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
		speachBubbleRenderer.enabled = false;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
	}

	void Update () {

	}

	void LateUpdate()
	{
		if( speachBubbleSprite )
		{
			speachBubbleSprite.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
		}
	}

	public void Speach()
	{
		StartCoroutine(IconObject.GetComponent<MilkButtonIcon>().ShowButtons());
		// IconOn and IconOff are started by name so that a by-name stop can cancel a pending close
		// here.
		StopCoroutine("IconOff");

		StartCoroutine("IconOn");
	}

	private IEnumerator IconOn()
	{
        if (iconCollider)
        {
            iconCollider.enabled = true;
        }
        // The sound plays only when the bubble was hidden, so repeated calls while it is open stay
        // silent.
        if ( speachBubbleRenderer.enabled == false )
		{
			soundEffect.Play();
		}
		speachBubbleRenderer.enabled = true;
		StartCoroutine( goatPetMouseOverIcon.IconOff() );
		yield return null;
	}

	public IEnumerator IconOff()
	{
		StartCoroutine(helperText.HideHelpText(false));

		speachBubbleRenderer.enabled = false;
		IconObject.GetComponent<MilkButtonIcon>().spriteRenderer.enabled = false;
		// The bubble and button hide at once, but iconCollider is switched off only after one
		// frame.
		IconObject.GetComponent<BoxCollider>().enabled = false;

		yield return null;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }
}
