/*
 * Fades a CanvasGroup up to full opacity and back down to transparent, starting from the alpha set
 * on the required startAlpha component. FadeInCoroutine drives the rise and then starts
 * FadeOutCoroutine, so one call runs the whole cycle. The fadeIn and fadeOut flags keep the two
 * phases from overlapping, and hasBeenTriggered stays true until the cycle ends.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(startAlpha))]
public class FadeIn : MonoBehaviour
{

    startAlpha startAlpha;

    CanvasGroup canvasGroup;
    public bool fadeIn = false;
    public bool fadeOut = false;
    public float transitionSpeed = 1;
    /// <summary>
    /// Current alpha shared by both coroutines, so each fade continues from wherever the last one
    /// stopped.
    /// </summary>
    float lerp;

    PostProcessTransition postProcessTransition;
        
    public float waitTime;


    public bool hasBeenTriggered = false;
    

    void Start()
    {
        postProcessTransition = Camera.main.gameObject.GetComponent<PostProcessTransition>();

        startAlpha = GetComponent<startAlpha>();
        canvasGroup = GetComponent<CanvasGroup>();

        lerp = startAlpha.startingAlpha;
        fadeIn = false;


        hasBeenTriggered = false;
    }

    public IEnumerator FadeInCoroutine(bool bury)
    {
        // A fade-out already in progress makes this call do nothing.
        if (fadeOut)yield break;

        fadeIn = true;
        hasBeenTriggered = true;

        while (lerp < 1)
        {
            lerp += transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
        }
       

        fadeIn = false;

        // if it isnt father goat burying sheep audio, wait for transition 
        if (!bury)
        {
        
            // Holds full alpha until the camera's PostProcessTransition reports incremented.
            while (!postProcessTransition.incremented)
            {
                yield return null;
            }
        }
        StartCoroutine(FadeOutCoroutine());
        yield return null;


    }


    IEnumerator FadeOutCoroutine()
    {
        yield return null;

        // If a new fade-in started during the frame just waited, this fade-out gives up.
        if (fadeIn)
            yield break;

        yield return new WaitForSeconds(waitTime);

        fadeOut = true;
        while (lerp > 0)
        {
            lerp -= transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
        }

        // Clears the GameManager's interacting flag once the group is transparent.
        if (GameObject.Find("God").GetComponent<GameManager>().interacting)
        {
            GameObject.Find("God").GetComponent<GameManager>().interacting = false;
        }

        fadeOut = false;

       
        hasBeenTriggered = false;
    }
}
