/*
 * Shows the buy-goat button beside the shopkeeper's speech bubble and turns a click on it into
 * goat-buying mode. ShowButtons keeps the button visible and clickable for as long as the
 * shopkeeper's bubble stays enabled, then resets it. Hovering swaps the sprite. A click counts
 * only while the on sprite shows; it then clears the hay button, switches the shopkeeper from hay
 * to goat and runs the goat purchase speech.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class GoatButtonIcons : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    private MouseOverIcon mouseOverIcon;
    private MouseOverIcon EntertainerMouseOverIcon;
    private BoxCollider collider;
    private float waitTime;
    private GoatSpawner goatSpawner;
    public Sprite onSprite;
    public Sprite offSprite;
    public BuyHay buyHay;
    public BuyGoat buyGoat;
    private bool buttonOn;
    public bool selected;
    public HayButtonIcons hayButton;
    private Shopkeeper shopkeeper;
    public Vector3 offset;
    private Vector3 lookDir;

    // Use this for initialization
    void Start()
    {
        shopkeeper = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<Shopkeeper>();
        goatSpawner = GameObject.FindGameObjectWithTag("Goat Spawner").GetComponent<GoatSpawner>();
        lookDir = new Vector3(0, 0, 1);
        collider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<MouseOverIcon>();
        EntertainerMouseOverIcon = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<MouseOverIcon>();
        // Hidden and unclickable until ShowButtons runs; with the collider off, no mouse events
        // reach the button.
        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;
        waitTime = EntertainerMouseOverIcon.waitTime;
        collider.enabled = false;
        buttonOn = false;
        selected = false;
    }

    void Update()
    {
        // Faces a fixed world direction every frame, so the sprite keeps the same facing whatever
        // the parent's rotation.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public IEnumerator ShowButtons()
    {

        collider.enabled = true;
        spriteRenderer.enabled = true;

        // Waits one frame before polling the bubble.
        yield return null;

        // Polled each frame, so the button stays up exactly as long as the shopkeeper's bubble
        // renderer is enabled.
        while (EntertainerMouseOverIcon.speachBubbleRenderer.enabled == true)
        {

            yield return null;
        }

        TurnOffSelection();

        spriteRenderer.enabled = false;
        collider.enabled = false;



    }

    void OnMouseOver()
    {
        // buttonOn makes the sprite swap once per hover rather than every frame.
        if (buttonOn == false)
        {
            spriteRenderer.sprite = onSprite;
            buttonOn = true;
        }

    }

    void OnMouseExit()
    {


        // A selected button keeps its on sprite after the pointer leaves, marking the current
        // choice.
        if (selected == false)
        {
            spriteRenderer.sprite = offSprite;

        }
        buttonOn = false;

    }



    void OnMouseDown()
    {

    }

    void OnMouseUpAsButton()
    {

        // The on sprite shows only while the button is hovered or selected, so this check acts as
        // the hit test.
        if (spriteRenderer.sprite == onSprite)
        {
            selected = true;
            hayButton.TurnOffSelection();
            GameObject.Find("Successful click").GetComponent<AudioSource>().Play();

            shopkeeper.buyingHay = false;
            shopkeeper.buyingGoat = true;
            StartCoroutine(buyHay.IconOff());
            buyGoat.Speach();

        }
    }


    public void TurnOffSelection()
    {
        selected = false;
        spriteRenderer.sprite = offSprite;
        buttonOn = false;

    }



}
