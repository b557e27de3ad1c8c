/*
 * Pet-bubble counterpart of GoatMilkMouseOverIcon on the same goat. Speach shows the pet button
 * and opens this bubble, while IconOn closes the milk bubble, so opening one closes the other.
 * Unlike the milk version, IconOff leaves the helper text alone.
 */
using UnityEngine;
using System.Collections;

public class GoatPetMouseOverIcon : MonoBehaviour
{
    public GameObject speachBubbleSprite;
    public GameObject IconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;
    public float waitTime;
    private HelperText helperText;
    GoatMilkMouseOverIcon goatMilkMouseOverIcon;
    private Vector3 lookDir;
    public BoxCollider iconCollider;


    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        lookDir = new Vector3(0, 0, 1);
        goatMilkMouseOverIcon = GetComponent<GoatMilkMouseOverIcon>();
        // speachBubbleSprite must be assigned in the inspector; its renderer starts hidden.
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
        speachBubbleRenderer.enabled = false;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }


    void Update()
    {


    }

    void LateUpdate()
    {
        if (speachBubbleSprite)
        {
            // Re-aimed in LateUpdate, after the goat has moved and turned, so the bubble faces the
            // fixed world direction in each rendered frame.
            speachBubbleSprite.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
        }
    }
    public void Speach()
    {
        StartCoroutine(IconObject.GetComponent<PetButtonIcon>().ShowButtons());
        StopCoroutine("IconOff");

        StartCoroutine("IconOn");
    }

    private IEnumerator IconOn()
    {
        if (iconCollider)
        {
            iconCollider.enabled = true;
        }
        // Checked before the bubble is enabled below, so the sound marks only the change from
        // hidden to shown.
        if (speachBubbleRenderer.enabled == false)
        {
            soundEffect.Play();
        }
        StartCoroutine(goatMilkMouseOverIcon.IconOff());
        speachBubbleRenderer.enabled = true;
        yield return null;
    }

    public IEnumerator IconOff()
    {
        speachBubbleRenderer.enabled = false;
        IconObject.GetComponent<PetButtonIcon>().spriteRenderer.enabled = false;
        IconObject.GetComponent<BoxCollider>().enabled = false;

        yield return null;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }
}
