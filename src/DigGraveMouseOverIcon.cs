/*
 * Speach shows the GraveButtonIcon, stops any IconOff still running that was started by name, and
 * starts IconOn by name, so the bubble turns on in the same frame. The bubble renderer's enabled
 * flag is the bubble's open state. IconOn reads it so the sound plays once. IconOff turns it off
 * together with the button's sprite and collider.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Dig-grave speech bubble on a dead goat. It holds the GraveButtonIcon; Goat.BuryGoat opens it
/// and closes it when the player walks off.
/// </summary>
public class DigGraveMouseOverIcon : MonoBehaviour
{
    public GameObject speachBubbleSprite;
    public GameObject IconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;
    public float waitTime;
    private HelperText helperText;
    /// <summary>
    /// A fixed world +Z direction, so LateUpdate gives the bubble the same world facing whatever
    /// way the goat lies.
    /// </summary>
    private Vector3 lookDir;
    public BoxCollider iconCollider;

    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        lookDir = new Vector3(0, 0, 1);
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
        // The bubble starts hidden, so the first IconOn plays its sound.
        speachBubbleRenderer.enabled = false;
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
        StartCoroutine(IconObject.GetComponent<GraveButtonIcon>().ShowButtons());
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

    public IEnumerator IconOff()
    {
        // This clears any helper text left up while the bubble was open.
        StartCoroutine(helperText.HideHelpText(false));

        speachBubbleRenderer.enabled = false;
        IconObject.GetComponent<GraveButtonIcon>().spriteRenderer.enabled = false;
        IconObject.GetComponent<BoxCollider>().enabled = false;

        // The bubble's own collider goes off a frame after the renderer and button, which all go
        // off at once.
        yield return null;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }
}
