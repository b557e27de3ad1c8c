/*
 * ShowButtons turns the button and its collider on and keeps them on while the petting bubble's
 * renderer is enabled. Once that renderer goes off, it hides both. Hovering swaps in onSprite, and
 * leaving puts offSprite back. A click counts only while onSprite shows. It plays the click sound,
 * starts Goat.PetGoat on the parent goat, and asks the bubble to close.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pet button in the goat's petting bubble. Clicking it starts the petting and closes the
/// bubble.
/// </summary>
public class PetButtonIcon : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    private GoatPetMouseOverIcon mouseOverIcon;
    private BoxCollider boxcollider;
    private Goat goat;
    public Sprite onSprite;
    public Sprite offSprite;
    private bool buttonOn;
    public Vector3 offset;
    private Vector3 lookDir;

    void Start()
    {
        goat = GetComponentInParent<Goat>();
        lookDir = new Vector3(0, 0, 1);
        boxcollider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<GoatPetMouseOverIcon>();
        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        // The offset is applied once here, placing the button relative to the bubble.
        transform.localPosition = offset;
        boxcollider.enabled = false;
        buttonOn = false;
    }

    void Update()
    {
        // The button keeps the same fixed world +Z facing as the bubble, every frame.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public IEnumerator ShowButtons()
    {
        boxcollider.enabled = true;
        spriteRenderer.enabled = true;

        // Waiting a frame first means the loop reads the bubble's state one frame later. If the
        // renderer is still off then, the button hides at once.
        yield return null;
        // The button stays visible only while the petting bubble is open.
        while (mouseOverIcon.speachBubbleRenderer.enabled == true)
        {
            yield return null;
        }
        spriteRenderer.enabled = false;
        boxcollider.enabled = false;
    }

    void OnMouseOver()
    {
        // buttonOn makes the sprite swap happen once per hover, not on every frame OnMouseOver
        // fires.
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

    void OnMouseUpAsButton()
    {
        // A click counts only while the hover sprite shows.
        if (spriteRenderer.sprite == onSprite)
        {
            GameObject.Find("Successful click").GetComponent<AudioSource>().Play();
            StartCoroutine(goat.PetGoat());
            StartCoroutine(mouseOverIcon.IconOff());
        }
    }
}
