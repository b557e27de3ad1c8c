/*
 * Fades a UI text panel in and out through its CanvasGroup alpha, moving alpha by transitionSpeed
 * times the frame time. ShowHelpText(text) fades the text in and leaves it up. ShowHelpText(text,
 * waittime) fades in, holds for waittime seconds, then fades out, but stops early if
 * hasBeenTriggered is cleared. HideHelpText fades out and gives way when a fade-in starts. The
 * shared fadeIn, fadeOut, hasBeenTriggered and timedLerp flags, together with the shared lerp
 * field, are how overlapping coroutines on this panel react to each other.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(startAlpha))]
public class HelperText : MonoBehaviour
{

private startAlpha startAlpha;
private CanvasGroup canvasGroup;

public float transitionSpeed = 1f;
public bool fadeIn;
public bool fadeOut;
private float lerp;
public bool hasBeenTriggered;
private Text UiText;
/// <summary>
/// Hidden text is set to this single space.
/// </summary>
private string blank = " ";
private bool block;
public bool timedLerp;




void Start ()
	{
    UiText = GetComponentInChildren<Text>();
	startAlpha = GetComponent<startAlpha>();
    canvasGroup = GetComponent<CanvasGroup>();
    lerp = startAlpha.startingAlpha;
    fadeIn = false;
    hasBeenTriggered = false;
    block = false;
    timedLerp = false;
    }

public IEnumerator ShowHelpText(string text)
    {
    UiText.text = text;
    fadeIn = true;
    hasBeenTriggered = true;
    lerp = 0f;
        while (lerp < 1)
        {
        // With transitionSpeed 1 at 60 fps each frame adds about 0.017, so a fade takes about one
        // second; a speed of 2 halves that.
        lerp += transitionSpeed * Time.deltaTime;
        canvasGroup.alpha = lerp;
        yield return null;
        }
    fadeIn = false;
}
public IEnumerator ShowHelpText(string text, float waittime)
    {
        // If a timed show is already running, this call only clears timedLerp and exits, and the
        // running show keeps the panel.
        if (timedLerp)
        {
            timedLerp = false;
        yield break;
        }
        if (fadeOut)
            {
                // A timed show waits for any fade-out in progress to end before it sets its text.
                while (fadeOut)
                {
                yield return null;
                }
            }
        timedLerp = true;
        UiText.text = text;
        fadeIn = true;
        hasBeenTriggered = true;
        lerp = 0f;
        while (lerp < 1)
        {
            if (fadeOut)
            {
            yield return null;
            }
        lerp += transitionSpeed * Time.deltaTime;
        canvasGroup.alpha = lerp;
        yield return null;
        }
    fadeIn = false;
    while(waittime > 0)
        {
        // HideHelpText clears hasBeenTriggered, which ends the hold here and leaves the fade-out
        // to HideHelpText.
        if (!hasBeenTriggered)
        {
            yield break;
        }
        waittime -= Time.deltaTime;
        yield return null;
        }

    hasBeenTriggered = false;
    fadeOut = true;
        lerp = 1f;
        while (lerp > 0)
        {
            lerp -= transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
        }
    UiText.text = blank;
    fadeOut = false;
    block = false;
    timedLerp = false;

    }

public IEnumerator HideHelpText(bool interrupt)
    {
        if (block)
        {
            Debug.Log("is blick true??");
        	yield break;
        }
    timedLerp = false;
    hasBeenTriggered = false;
    fadeOut = true;
    lerp = 1f;
        while (lerp > 0)
        {
            lerp -= transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
		    // Checked after each frame: when a show has started meanwhile, this fade-out stops and
		    // sets the shared lerp and alpha to 0, so that show's fade-in climbs again from zero.
		    if (fadeIn)
		    {
		    fadeOut = false;
            lerp = 0f;
            canvasGroup.alpha = lerp;
		    yield break;
		    }
		
        }
    UiText.text = blank;
    fadeOut = false;
    }

}
