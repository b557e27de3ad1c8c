/*
 * Toggles an instructions panel with the H key by fading its CanvasGroup alpha between 0 and 1 at
 * transitionSpeed per second. hasBeenTriggered records whether the panel counts as shown.
 * ShowInstructions sets it when its fade starts, and HideInstructions clears it only when its fade
 * ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(startAlpha))]
public class Instructions : MonoBehaviour
{
    private startAlpha startAlpha;
    private CanvasGroup canvasGroup;
    public float transitionSpeed = 1f;
    public bool fadeIn;
    public bool fadeOut;
    private float lerp;
    public bool hasBeenTriggered;
    private string blank = " "; 
    private Text UiText;
    private bool block;

    private bool timedLerp = false;
    // Use this for initialization
    void Start()
    {
        startAlpha = GetComponent<startAlpha>();
        // Needs a CanvasGroup on the same object; only startAlpha is required by the attribute.
        canvasGroup = GetComponent<CanvasGroup>();
         lerp = startAlpha.startingAlpha;
        fadeIn = false;
        hasBeenTriggered = false;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            // Because the flag changes at the start of showing and at the end of hiding, H during
            // either fade starts a hide that runs alongside and writes the same lerp field.
            if (hasBeenTriggered)
            {
            StartCoroutine(HideInstructions());
            }
            else
            {
            StartCoroutine(ShowInstructions());
			}
        }
    }
    public IEnumerator ShowInstructions()
    {
        fadeIn = true;
        hasBeenTriggered = true;
        lerp = 0f;
        while (lerp < 1)
        {
            // At transitionSpeed 1 and 60 fps alpha rises about 0.017 per frame, taking about one
            // second.
            lerp += transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
        }
        fadeIn = false;
    }
    public IEnumerator HideInstructions()
    {
        fadeOut = true;
        lerp = 1f;
        while (lerp > 0)
        {
            lerp -= transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
        }
        fadeOut = false;
        hasBeenTriggered = false;
    }


}
