using UnityEngine;
using System.Collections;

/// <summary>
/// Letter button in the letter bubble. On the merchant a click takes the day's letter into the
/// collection; on the player it opens the letters browser. Either way the bubble closes.
/// </summary>
public class ReadLetterButtonIcon : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    private ReadLetterMouseOverIcon mouseOverIcon;
    private BoxCollider boxcollider;
    private GameManager gameManager;
    private Letters lettersManager;
    // Set only on the merchant's button.
    private Shopkeeper shopkeeper;
    public Sprite onSprite;
    public Sprite offSprite;
    private bool buttonOn;
    public Vector3 offset;
    private Vector3 lookDir;

    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        lettersManager = GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>();
        shopkeeper = GetComponentInParent<Shopkeeper>();
        lookDir = new Vector3(0, 0, 1);
        boxcollider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<ReadLetterMouseOverIcon>();
        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;
        boxcollider.enabled = false;
        buttonOn = false;
    }

    void Update()
    {
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public IEnumerator ShowButtons()
    {
        boxcollider.enabled = true;
        spriteRenderer.enabled = true;

        yield return null;
        // The button stays visible only while the letter bubble is open.
        while (mouseOverIcon.speachBubbleRenderer.enabled == true)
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

    void OnMouseUpAsButton()
    {
        if (spriteRenderer.sprite == onSprite)
        {
            GameObject.Find("Successful click").GetComponent<AudioSource>().Play();
            if (shopkeeper != null)
            {
                // The merchant hands over this visit's letter; from now on the player's own
                // letter bubble offers the letters.
                lettersManager.AddLetterToCollection(shopkeeper.letterToDeliver);
                shopkeeper.deliveredLetter = true;
                gameManager.letters++;
                gameManager.hasLetter = true;
            }
            else
            {
                StartCoroutine(lettersManager.ShowLetters());
            }
            StartCoroutine(mouseOverIcon.IconOff());
        }
    }
}
