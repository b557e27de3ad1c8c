using UnityEngine;
using System.Collections;

/// <summary>
/// Letter speech bubble, on the player and on the merchant. It holds the ReadLetterButtonIcon: on
/// the merchant the button takes the day's letter, on the player it opens the letters.
/// </summary>
public class ReadLetterMouseOverIcon : MonoBehaviour
{
    public GameObject speachBubbleSprite;
    public GameObject IconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;
    private Vector3 lookDir;
    public BoxCollider iconCollider;

    void Start()
    {
        lookDir = new Vector3(0, 0, 1);
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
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
        StartCoroutine(IconObject.GetComponent<ReadLetterButtonIcon>().ShowButtons());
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
    /// Unlike the milk bubble, this does not hide the helper text.
    /// </summary>
    public IEnumerator IconOff()
    {
        speachBubbleRenderer.enabled = false;
        IconObject.GetComponent<ReadLetterButtonIcon>().spriteRenderer.enabled = false;
        IconObject.GetComponent<BoxCollider>().enabled = false;

        yield return null;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }
}
