/*
 * A clickable sprite button that shows while a parent MakeCheeseMouseOverIcon's speech bubble is
 * visible. ShowButtons enables the sprite and collider, then hides them once the bubble renderer
 * turns off. Hovering swaps in onSprite and leaving swaps back to offSprite. Releasing a click
 * while onSprite is shown plays a sound, then starts CheeseInteract.MakeCheese(true) and the
 * parent's IconOff. Start caches every component the other methods use, so it must run before
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeCheeseButtonIcon : MonoBehaviour
{

    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    MakeCheeseMouseOverIcon mouseOverIcon;
    BoxCollider boxcollider;
    float waitTime;
    CheeseInteract cheeseInteract;
    GameManager gameManager;
    HelperText helperText;
    public Sprite onSprite;
    public Sprite offSprite;

    bool buttonOn;

    public Vector3 offset;
    Vector3 lookDir;
  // Use this for initialization
  void Start ()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        cheeseInteract = GetComponentInParent<CheeseInteract>();
        lookDir = new Vector3(0, 0, 1);
        boxcollider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<MakeCheeseMouseOverIcon>();
        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        // offset is applied as a local position, so it is relative to the parent.
        transform.localPosition = offset;
        waitTime = mouseOverIcon.waitTime;
        boxcollider.enabled = false;
        buttonOn = false;

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Resetting the rotation every frame keeps the button facing world +Z whatever the
        // parent's rotation.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public IEnumerator ShowButtons()
    {
        boxcollider.enabled = true;
        spriteRenderer.enabled = true;
        // The one-frame yield gives the bubble renderer time to be enabled by IconOn, which Speach
        // starts right after this coroutine, before the wait condition is checked.
        yield return null;
        yield return new WaitWhile(() => mouseOverIcon.speachBubbleRenderer.enabled == true);
        spriteRenderer.enabled = false;
        boxcollider.enabled = false;
    }

    private void OnMouseOver()
    {
            // buttonOn makes the sprite swap happen once per hover rather than on every
            // OnMouseOver frame.
            if(!buttonOn)
            {
                spriteRenderer.sprite = onSprite;
                buttonOn = true;
            }
    }

    private void OnMouseExit()
    {
            spriteRenderer.sprite = offSprite;
            buttonOn = false;
    }

    private void OnMouseDown()
    {
    }

    void OnMouseUpAsButton()
    {
        // Unity calls OnMouseUpAsButton only when the release lands on the collider that was
        // pressed, and this check also requires the hover sprite to be showing.
        if(spriteRenderer.sprite == onSprite)
        {
            GameObject.Find("Successful click").GetComponent<AudioSource>().Play();
            StartCoroutine(cheeseInteract.MakeCheese(true));
            StartCoroutine(mouseOverIcon.IconOff());
        }
    }
}
