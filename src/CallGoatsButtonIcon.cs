/*
 * Shows a clickable button sprite while the parent speech bubble is visible, and turns a click on
 * it into a goat call. ShowButtons, started by the parent's Speach, enables the sprite and
 * collider and keeps them on until the bubble hides. Hovering swaps to onSprite, which is also
 * what makes a release count as a click. A click plays a sound, makes the player wave, starts
 * CallGoats on each object tagged Goat and turns off the parent icon.
 */
using UnityEngine;
using System.Collections;

public class CallGoatsButtonIcon : MonoBehaviour {

    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    CallGoatsMouseOverIcon mouseOverIcon;
    BoxCollider boxcollider;
    float waitTime;

    GameManager gameManager;
    HelperText helperText;

    public Sprite onSprite, offSprite;

    Animator playerAnimator;
    bool buttonOn;
    public Vector3 offset;

    public GameObject[] goatArray;

    private Vector3 lookDir;


    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();

        gameManager = GameObject.Find("God").GetComponent<GameManager>();

        playerAnimator = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        goatArray = new GameObject[1];

        lookDir = new Vector3(0, 0, 1);

        boxcollider = GetComponent<BoxCollider>();

        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<CallGoatsMouseOverIcon>();

        // The button stays hidden and unclickable until ShowButtons is started.
        spriteRenderer.enabled = false;

        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;

        waitTime = mouseOverIcon.waitTime;

        boxcollider.enabled = false;

        buttonOn = false;

    }

    void Update()
    {
        // Resets the world rotation every frame, so the sprite keeps facing +Z whatever the
        // parent's rotation is.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public IEnumerator ShowButtons()
    {
        boxcollider.enabled = true;

        spriteRenderer.enabled = true;

        // Speach starts this coroutine before IconOn enables the bubble, so without this one-frame
        // wait the loop below would see the bubble still off and hide the button at once.
        yield return null;


        while (mouseOverIcon.speachBubbleRenderer.enabled)
        {
            yield return null;
        }

        spriteRenderer.enabled = false;


        boxcollider.enabled = false;

    }


    void OnMouseOver()
    {

        if (buttonOn == false)
        {
            spriteRenderer.sprite = onSprite;
            buttonOn = true;
        }

    }


    void OnMouseExit()
    {
        spriteRenderer.sprite = offSprite;
        buttonOn = false;
    }



    void OnMouseDown()
    {

    }



    void OnMouseUpAsButton()
    {

        // A release counts only while the hover sprite is shown, that is, after OnMouseOver and
        // before OnMouseExit.
        if (spriteRenderer.sprite == onSprite)
        {

            GameObject.Find("Successful click").GetComponent<AudioSource>().Play();

            StartCoroutine(WaveAnimation());

            goatArray = GameObject.FindGameObjectsWithTag("Goat");

            for (int i = 0; i < goatArray.Length; i++)
            {
                // IconOff and the flag reset run inside the loop, so they happen once per goat
                // found, and not at all when no goat is tagged.
                StartCoroutine(goatArray[i].GetComponent<Goat>().CallGoats());

                StartCoroutine(mouseOverIcon.IconOff());
                gameManager.speachBubble = false;
            }
        }
    }

 

    IEnumerator WaveAnimation()
    {

        playerAnimator.gameObject.GetComponent<AudioSource>().Stop();
        // Stopping first makes the player's sound restart from its beginning if it is already
        // playing.
        playerAnimator.gameObject.GetComponent<AudioSource>().Play();

        playerAnimator.SetBool("Wave", true);
        playerAnimator.SetLayerWeight(1, 0.8f);

        yield return null;

        // Wave is held true for a single frame, so it works as a one-shot signal to the animator.
        playerAnimator.SetBool("Wave", false);

        yield return new WaitForSeconds(2f);

        // Layer 1 stays at weight 0.8 for two seconds, then drops back to 0.
        playerAnimator.SetLayerWeight(1, 0);

    }


}
