/*
 * Shows and hides the speech bubble that carries the goat-call button. Speach starts the button's
 * ShowButtons, restarts IconOn and cancels any pending timer. IconOn shows the bubble and starts
 * SpeachTimer, which calls IconOff after three seconds. IconOff hides the bubble, the button, its
 * collider and the read-letter icon, and clears the game manager's speachBubble flag. The shared
 * iconOn flag lets a Speach call made during IconOff's short wait keep the bubble visible.
 */
using UnityEngine;
using System.Collections;

public class CallGoatsMouseOverIcon : MonoBehaviour {

    GameManager gameManager;
    public GameObject speachBubbleSprite;
    public GameObject IconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;

    ReadLetterMouseOverIcon readLetterMouseOver;

    public float waitTime;

    HelperText helperText;

    private Vector3 lookDir;

    public BoxCollider iconCollider;

    bool iconOn;

    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();

        lookDir = new Vector3(0, 0, 1);
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
        speachBubbleRenderer.enabled = false;

        readLetterMouseOver = GetComponent<ReadLetterMouseOverIcon>();

        // iconCollider is optional, so every use of it is null-checked.
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }

        iconOn = false;




    }

    void Update()
    {
    }

    void LateUpdate()
    {

        if (speachBubbleSprite)
        {
            // Done in LateUpdate so the bubble faces +Z after other scripts have moved it this
            // frame.
            speachBubbleSprite.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
        }
    }

    public void Speach()
    {

        StartCoroutine(IconObject.GetComponent<CallGoatsButtonIcon>().ShowButtons());

        // The string form of StopCoroutine only stops coroutines started by name. An IconOff
        // started from SpeachTimer's IEnumerator call keeps running, and its iconOn check handles
        // that case.
        StopCoroutine("IconOff");
        StopCoroutine("SpeachTimer");
        StartCoroutine("IconOn");


    }

    IEnumerator IconOn()
    {
        iconOn = true;

        if (iconCollider)
        {
            iconCollider.enabled = true;
        }

        // The sound plays only when the bubble was hidden, so repeated Speach calls do not replay
        // it.
        if (!speachBubbleRenderer.enabled)
        {
            soundEffect.Play();
        }

        speachBubbleRenderer.enabled = true;

        yield return null;

        StartCoroutine("SpeachTimer");

        // Keeps the coroutine alive until IconOff clears iconOn.
        while (iconOn)
        {
            if (iconOn == false)
            {
                StopCoroutine("SpeachTimer");
                yield break;
            }

            yield return null;
        }

    }

    IEnumerator SpeachTimer()
    {
        yield return new WaitForSeconds(3f);

        StartCoroutine(IconOff());

    }

    public IEnumerator IconOff()
    {
        // Clearing the flag first makes the IconOn loop end.
        iconOn = false;
     yield return new WaitForSeconds(0.1f);
        // A Speach within the wait has shown the bubble again, so it stays.
        if (iconOn)
            yield break;

       StartCoroutine( helperText.HideHelpText(false));
        speachBubbleRenderer.enabled = false;
        IconObject.GetComponent<CallGoatsButtonIcon>().spriteRenderer.enabled = false;

            StartCoroutine(readLetterMouseOver.IconOff());

            IconObject.GetComponent<BoxCollider>().enabled = false;

            if (iconCollider)
            {
                iconCollider.enabled = false;
            }

            gameManager.speachBubble = false;




    }

}
