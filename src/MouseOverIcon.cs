using UnityEngine;
using System.Collections;

/// <summary>
/// The merchant's trade bubble, with the buy-hay, buy-goat and sell-goat buttons under it. The
/// buttons stay up while this bubble's renderer is on; Shopkeeper closes it when the player walks
/// off.
/// </summary>
public class MouseOverIcon : MonoBehaviour
{
    public GameObject speachBubbleSprite;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;
    public float waitTime;
    private HelperText helperText;
    private Vector3 lookDir;
    public BoxCollider iconCollider;
    private HayButtonIcons hayButton;
    private GoatButtonIcons goatButton;
    private SellGoatButtonIcons sellGoatButton;

    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        lookDir = new Vector3(0, 0, 1);
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
        speachBubbleRenderer.enabled = false;
        hayButton = GetComponentInChildren<HayButtonIcons>();
        goatButton = GetComponentInChildren<GoatButtonIcons>();
        sellGoatButton = GetComponentInChildren<SellGoatButtonIcons>();
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }

    void LateUpdate()
    {
        if (speachBubbleSprite)
        {
            speachBubbleSprite.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
        }
    }

    public void Speach()
    {
        StartCoroutine(hayButton.ShowButtons());
        StartCoroutine(goatButton.ShowButtons());
        StartCoroutine(sellGoatButton.ShowButtons());
        StopCoroutine("IconOff");

        StartCoroutine("IconOn");
    }

    private IEnumerator IconOn()
    {
        if (iconCollider)
        {
            iconCollider.enabled = true;
        }
        // The sound plays only when the bubble goes from hidden to shown.
        if (speachBubbleRenderer.enabled == false)
        {
            soundEffect.Play();
        }
        speachBubbleRenderer.enabled = true;
        yield return null;
    }

    /// <summary>
    /// The buttons hide themselves, and clear their selection, a frame after the bubble hides.
    /// </summary>
    public IEnumerator IconOff()
    {
        StartCoroutine(helperText.HideHelpText(false));

        speachBubbleRenderer.enabled = false;

        yield return null;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }
}
