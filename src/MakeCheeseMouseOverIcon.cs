/*
 * Shows a speech bubble, together with the MakeCheeseButtonIcon on IconObject, while the
 * Player-tagged object stays within 2 units, and hides both afterwards. Speach starts the button's
 * ShowButtons and then IconOn, which shows the bubble, plays a sound if it was hidden, and polls
 * the player's distance each frame. The iconOn flag links IconOn and IconOff: IconOff clears it
 * and waits 0.1 s, then hides everything only if no new IconOn has set it again. LateUpdate keeps
 * the bubble facing world +Z.
 */
using UnityEngine;
using System.Collections;


public class MakeCheeseMouseOverIcon : MonoBehaviour
{
    GameManager gameManager;
    Transform player;

    public GameObject speachBubbleSprite;
    public GameObject IconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;

    public float waitTime;

    HelperText helperText;

    Vector3 lookDir;
    public BoxCollider iconCollider;

    bool iconOn;

    // Use this for initialization
    void Start ()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        lookDir = new Vector3(0, 0, 1);
        // Any renderer assigned in the inspector is replaced by the one on speachBubbleSprite, and
        // the bubble starts hidden.
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
        speachBubbleRenderer.enabled = false;
        if(iconCollider)
        iconCollider.enabled = false;
        iconOn = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    private void LateUpdate()
    {
        // Running in LateUpdate resets the world rotation after any parent movement that frame.
        if(speachBubbleSprite)
        speachBubbleSprite.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public void Speach()
    {
        StartCoroutine(IconObject.GetComponent<MakeCheeseButtonIcon>().ShowButtons());
        StopCoroutine("IconOff");
        StartCoroutine("IconOn");
    }

    IEnumerator IconOn()
    {
        iconOn = true;
        if (iconCollider)
            iconCollider.enabled = true;
        // The sound plays only on the switch from hidden to shown, so repeated Speach calls while
        // the bubble is visible stay silent.
        if (speachBubbleRenderer.enabled == false)
        {
            soundEffect.Play();
        }
        speachBubbleRenderer.enabled = true;
        yield return null;

        // For example, a player 2.5 units away starts IconOff and ends this loop, and IconOff
        // clearing iconOn ends it as well.
        while(iconOn)
        {
            if(Vector3.Distance(player.position, this.transform.position) > 2f)
            {
                StartCoroutine(IconOff());
                yield break;
            }
                
            if (!iconOn)
            {
                StopCoroutine("SpeachTimer");
                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator IconOff()
    {
        iconOn = false;
        yield return new WaitForSeconds(0.1f);
        // A Speach within the wait has shown the bubble again, so it stays.
        if (iconOn)
            yield break;
        StartCoroutine(helperText.HideHelpText(false));
        speachBubbleRenderer.enabled = false;
        // The button is hidden directly here too, because ShowButtons only notices the bubble
        // turning off on a later frame.
        IconObject.GetComponent<MakeCheeseButtonIcon>().spriteRenderer.enabled = false;
        IconObject.GetComponent<BoxCollider>().enabled = false;
        if (iconCollider)
               iconCollider.enabled = false;
    }
}
