/*
 * Runs a speech bubble that offers a sell-cheese icon. Speach starts the icon's ShowButtons and
 * enables the bubble and the optional collider. IconOff fades out the helper text and at once
 * hides the bubble, the icon sprite, the icon's BoxCollider and the optional collider. LateUpdate
 * turns the bubble to face world +Z.
 */
using System.Collections;
using UnityEngine;

public class Letter : MonoBehaviour
{

    public GameObject speachBubbleSprite;
    public GameObject cheeseIconObject;
    public AudioSource soundEffect;
    public SpriteRenderer speachBubbleRenderer;
    public float waitTime;
    private HelperText helperText;
    private Vector3 lookDir;
    public BoxCollider iconCollider;
    // Use this for initialization
    void Start()
    {
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        lookDir = new Vector3(0, 0, 1);
        speachBubbleRenderer = speachBubbleSprite.GetComponent<SpriteRenderer>();
        // The bubble starts hidden, and the optional collider starts off until IconOn enables it.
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
        StartCoroutine(cheeseIconObject.GetComponent<SellCheeseButtonIcons>().ShowButtons());
        // Stops only an IconOff started by name, so one begun by a caller through an IEnumerator
        // keeps running.
        StopCoroutine("IconOff");
        StartCoroutine("IconOn");


    }
    IEnumerator IconOn()
    {

        // The collider is on only while the bubble is shown, so it takes clicks just then.
        if (iconCollider)
        {
            iconCollider.enabled = true;
        }
        speachBubbleRenderer.enabled = true;
        yield return null;

    }

    public IEnumerator IconOff()
    {
        StartCoroutine(helperText.HideHelpText(true));
        speachBubbleRenderer.enabled = false;
        cheeseIconObject.GetComponent<SellCheeseButtonIcons>().spriteRenderer.enabled = false;
        // Needs a BoxCollider on the cheese icon object.
        cheeseIconObject.GetComponent<BoxCollider>().enabled = false;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
        yield return null;
    }




}
