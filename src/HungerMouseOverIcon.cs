/*
 * Runs a goat's hunger speech bubble. Speach starts the HungerIcon's ShowButtons and shows the
 * bubble, playing the sound only if the bubble was hidden. IconOff waits 0.1 s, fades out the
 * helper text, and hides the bubble, the icon sprite and the optional collider. LateUpdate turns
 * the bubble to face world +Z after the Update calls of the frame.
 */
using System.Collections;
using UnityEngine;


public class HungerMouseOverIcon : MonoBehaviour
{

    public GameObject speachBubbleSprite;
    public GameObject IconObject;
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
        speachBubbleRenderer.enabled = false;
        // iconCollider is optional; the Unity object test skips it when unassigned.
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
            speachBubbleSprite.transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
        }
    }

    public void Speach()
    {
        StartCoroutine(IconObject.GetComponent<HungerIcon>().ShowButtons());
        // Stops an IconOff that was started by name, so it does not hide a bubble that is being
        // shown again.
        StopCoroutine("IconOff");
        StartCoroutine("IconOn");
    }
    IEnumerator IconOn()
    {
        if (!speachBubbleRenderer.enabled)
        {
            // The sound plays only when the bubble goes from hidden to shown; repeat calls while
            // it is up stay silent.
            soundEffect.Play();
        }
        speachBubbleRenderer.enabled = true;
        yield return null;
    }
    public IEnumerator IconOff()
    {
        // The 0.1 s delay is the window in which a new Speach can cancel a named IconOff.
        yield return new WaitForSeconds(.1f);
        StartCoroutine(helperText.HideHelpText(false));
        speachBubbleRenderer.enabled = false;
        IconObject.GetComponent<HungerIcon>().spriteRenderer.enabled = false;
        if (iconCollider)
        {
            iconCollider.enabled = false;
        }
    }


}
