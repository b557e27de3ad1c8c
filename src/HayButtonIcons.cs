/*
 * Shows a world-space hay button while the entertainer's speech bubble is visible, highlights it
 * on hover, and on click sets the shopkeeper to buy hay instead of a goat. ShowButtons turns the
 * sprite and collider on, then checks every frame until the entertainer's bubble renderer is off,
 * and then clears the selection and hides the button again. Hovering swaps between onSprite and
 * offSprite. Once the button is selected, it keeps the on sprite after the pointer leaves. A click
 * also clears the paired goat button's selection.
 */
using System.Collections;
using UnityEngine;

public class HayButtonIcons : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    private MouseOverIcon mouseOverIcon;
    private MouseOverIcon EntertainerMouseOverIcon;
    private BoxCollider collider;
    private float waitTime;
    private HaySpawner haySpawner;

    public Sprite onSprite;
    public Sprite offSprite;
    public BuyHay buyHay;
    public BuyGoat buyGoat;
    bool buttonOn;
    private Shopkeeper shopkeeper;
    public bool selected;
    public GoatButtonIcons goatButton;
    public Vector3 offset;
    private Vector3 lookDir;
    // Use this for initialization
    void Start()
    {
        // Start needs objects tagged "The Entertainer" and "Hay Spawner" in the scene, or the
        // GetComponent calls throw.
        shopkeeper = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<Shopkeeper>();
        haySpawner = GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>();
        lookDir = new Vector3(0, 0, 1);
        collider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<MouseOverIcon>();
        EntertainerMouseOverIcon = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<MouseOverIcon>();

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
        // Resets the rotation every frame so the button always faces world +Z, whatever its parent
        // does.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }
    public IEnumerator ShowButtons()
    {
        collider.enabled = true;
        spriteRenderer.enabled = true;
        // Yields one frame before the first check, so a bubble enabled later in the same frame as
        // this call is already on when the loop tests it.
        yield return null;
        while (EntertainerMouseOverIcon.speachBubbleRenderer.enabled)
        {
            yield return null;
        }
        TurnOffSelection();
        spriteRenderer.enabled = false;
        collider.enabled = false;

    }
    private void OnMouseOver()
    {
        // buttonOn makes the sprite swap happen once per hover instead of every frame.
        if (!buttonOn)
        {
            spriteRenderer.sprite = onSprite;
            buttonOn = true;
        }
    }
    private void OnMouseExit()
    {
        // A selected button ignores the exit, so it stays lit until TurnOffSelection runs.
        if (!selected)
        {
            spriteRenderer.sprite = offSprite;
            buttonOn = false;
        }
    }

    void OnMouseDown()
    {
    }
    void OnMouseUpAsButton()
    {
        // The on sprite doubles as the hover state, so only a click on a highlighted button
        // counts.
        if (spriteRenderer.sprite == onSprite)
        {
            selected = true;
            goatButton.TurnOffSelection();
            // Needs an object named "Successful click" that has an AudioSource.
            GameObject.Find("Successful click").GetComponent<AudioSource>().Play();
            shopkeeper.buyingHay = true;
            shopkeeper.buyingGoat = false;
            spriteRenderer.sprite = onSprite;
            buyHay.Speach();
            StartCoroutine(buyGoat.IconOff());
        }
    }
    public void TurnOffSelection()
    {
        selected = false;
        spriteRenderer.sprite = offSprite;
        buttonOn = false;
    }
}
