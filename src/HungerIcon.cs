/*
 * Shows an icon on a goat while the goat's hunger speech bubble is visible, and highlights the
 * icon when hovered. HungerMouseOverIcon.Speach starts ShowButtons, which enables the sprite and
 * collider, then hides both once the bubble renderer turns off. Clicking does nothing.
 */
using System.Collections;
using UnityEngine;

public class HungerIcon : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    private HungerMouseOverIcon mouseOverIcon;
    private BoxCollider boxcollider;
    private float waitTime;
    private GameManager gameManager;
    private Goat goat;

    public Sprite onSprite;
    public Sprite offSprite;
    bool buttonOn;
    public Vector3 offset;
    private Vector3 lookDir;
    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        goat = GetComponentInParent<Goat>();
        lookDir = new Vector3(0, 0, 1);
        boxcollider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Needs a HungerMouseOverIcon on this object or a parent, or the waitTime read below
        // throws.
        mouseOverIcon = GetComponentInParent<HungerMouseOverIcon>();

        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;
        waitTime = mouseOverIcon.waitTime;
        boxcollider.enabled = false;
        buttonOn = false;
    }

    void Update()
    {
        // Faces world +Z every frame, whatever the goat's rotation.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }
    public IEnumerator ShowButtons()
    {
        boxcollider.enabled = true;
        spriteRenderer.enabled = true;
        // Speach starts this coroutine before IconOn enables the bubble, so without this one-frame
        // wait the loop would find the bubble still off and hide the icon at once.
        yield return null;
        while (mouseOverIcon.speachBubbleRenderer.enabled)
        {
            yield return null;
        }
        spriteRenderer.enabled = false;
        boxcollider.enabled = false;

    }
    private void OnMouseOver()
    {
        if (!buttonOn)
        {
            spriteRenderer.sprite = onSprite;
            buttonOn = true;
        }
    }
    private void OnMouseExit()
    {
        // With no selection state, leaving always restores the off sprite.
        spriteRenderer.sprite = offSprite;
        buttonOn = false;
    }

    void OnMouseDown()
    {


    }
    void OnMouseUpAsButton()
    {
    }
}
