using UnityEngine;
using System.Collections;

/// <summary>
/// Pay button on the merchant's price bubbles (BuyHay, BuyGoat): completes the purchase that the hay
/// or goat button chose, for one cheese from the farm.
/// </summary>
public class SellCheeseButtonIcons : MonoBehaviour
{
    HaySpawner haySpawner;

    GoatSpawner goatSpawner;

    SpawnCheese spawnCheese;

    Shopkeeper shopkeeper;

    public Sprite onSprite;
    public Sprite offSprite;

    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;

    bool buttonOn;
    MouseOverIcon EntertainerMouseOverIcon;

    BoxCollider collider;

    HelperText helperText;

    Vector3 lookDir;

    public Vector3 offset;

    void Start()
    {
        haySpawner = GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>();
        goatSpawner = GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>();
        spawnCheese = GameObject.FindGameObjectWithTag("Cheese Maker").GetComponentInChildren<SpawnCheese>();
        shopkeeper = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<Shopkeeper>();

        lookDir = new Vector3(0, 0, 1);

        collider = GetComponent<BoxCollider>();

        spriteRenderer = GetComponent<SpriteRenderer>();

        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();

        EntertainerMouseOverIcon = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<MouseOverIcon>();

        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;
        collider.enabled = false;
        buttonOn = false;
    }

    void Update()
    {
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    /// <summary>
    /// Shows the button for as long as the merchant's trade bubble is up. Its price bubble's IconOff
    /// hides it sooner, when the other purchase is chosen.
    /// </summary>
    public IEnumerator ShowButtons()
    {
        collider.enabled = true;

        spriteRenderer.enabled = true;

        yield return null;

        while (EntertainerMouseOverIcon.speachBubbleRenderer.enabled)
        {
            yield return null;
        }

        spriteRenderer.enabled = false;

        collider.enabled = false;
    }

    void OnMouseOver()
    {
        if (!buttonOn)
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
        if (spriteRenderer.sprite == onSprite)
        {
            GameObject cheese = GameObject.FindGameObjectWithTag("Cheese");

            // From day 10 on the merchant trades nothing, as with the sell-goat button.
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 10)
            {
                GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();

                StartCoroutine(helperText.ShowHelpText("Merchant has nothing to trade...", 3));
            }

            else if (cheese == null)
            {
                GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();

                StartCoroutine(helperText.ShowHelpText("No cheese to trade", 3));
            }

            else
            {
                GameObject.Find("Successful click").GetComponent<AudioSource>().Play();

                // The price is one cheese, whichever the tag lookup returns first.
                Destroy(cheese);

                StartCoroutine(UpdateCheeses());

                if (shopkeeper.buyingHay)
                {
                    haySpawner.SpawnHay();
                }
                else if (shopkeeper.buyingGoat)
                {
                    goatSpawner.SpawnGoatFromHouse();
                }
            }
        }
    }

    IEnumerator UpdateCheeses()
    {
        // Destroy takes effect at the end of the frame, so the cheese array is rebuilt a frame
        // later.
        yield return null;

        spawnCheese.UpdateArray();
    }
}
