using UnityEngine;
using System.Collections;

/// <summary>
/// Collect-eggs speech bubble on the hen house, holding the egg button. ChickenHouse opens it and
/// closes it when the player walks off.
/// </summary>
public class CollectEggsMouseOverIcon : MonoBehaviour
{
    public GameObject speachBubbleSprite;
    public GameObject IconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;
    public float waitTime;
    private HelperText helperText;
    private Vector3 lookDir;
    public BoxCollider iconCollider;


    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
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
        StartCoroutine(IconObject.GetComponent<EggButtonIcon>().ShowButtons());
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
    /// Also hides the egg button's refusal text, which stays up until hidden.
    /// </summary>
    public IEnumerator IconOff()
    {
        StartCoroutine(helperText.HideHelpText(false));

        speachBubbleRenderer.enabled = false;
        IconObject.GetComponent<EggButtonIcon>().spriteRenderer.enabled = false;
        IconObject.GetComponent<BoxCollider>().enabled = false;

        yield return null;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }
}
