/*
 * Shows the bury button in a dead goat's dig-grave speech bubble and marks the goat buried when it
 * is clicked. ShowButtons keeps the button visible and clickable only while the parent
 * DigGraveMouseOverIcon's bubble is enabled. A click sets buried on the parent Goat and starts
 * that icon's IconOff, which ends the loop and hides the button.
 */
using UnityEngine;
using System.Collections;

public class GraveButtonIcon : MonoBehaviour
{
    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;
    private DigGraveMouseOverIcon mouseOverIcon;
    private BoxCollider boxcollider;
    private float waitTime;
    private GameManager gameManager;
    private Goat goat;
    private HelperText helperText;
    public Sprite onSprite;
    public Sprite offSprite;
    private bool buttonOn;
    public Vector3 offset;
    private Vector3 lookDir;

    // Use this for initialization
    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        goat = GetComponentInParent<Goat>();
        lookDir = new Vector3(0, 0, 1);
        boxcollider = GetComponent<BoxCollider>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        mouseOverIcon = GetComponentInParent<DigGraveMouseOverIcon>();
        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;
        waitTime = mouseOverIcon.waitTime;
        // Off until ShowButtons runs, so clicks can't reach a hidden button.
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
        // There is no selected state here, so leaving always restores the off sprite.
        spriteRenderer.sprite = offSprite;
        buttonOn = false;

    }

    void OnMouseDown()
    {

    }

    void OnMouseUpAsButton()
    {
        // Accepted only while the on sprite shows, that is, while the pointer is over the button.
        if (spriteRenderer.sprite == onSprite)
        {
            goat.buried = true;
            StartCoroutine(mouseOverIcon.IconOff());
        }
    }

}
