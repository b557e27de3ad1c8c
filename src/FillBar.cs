/*
 * Shows a bar whose fill follows the parent CheeseInteract's milkPoured, scaled so that 200 fills
 * it. FillBarStart animates the fill up to that level, FillBarEmpty drains it to zero, and
 * ShowFillBar and HideFillBar toggle visibility through the CanvasGroup alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class FillBar : MonoBehaviour
{

    CanvasGroup canvasGroup;

    [SerializeField]
    private Image Background;
    [SerializeField]
    private Image fill;
    [SerializeField]
    private float fillAmount;

    CheeseInteract cheeseInteract;
    bool called = false;
    bool breakOut = false;

    float lerpSpeed;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        cheeseInteract = GetComponentInParent<CheeseInteract>();

        canvasGroup.alpha = 0;
        fillAmount = 0;
        fill.fillAmount = fillAmount;
        called = false;

        lerpSpeed = 1;
    }

    void Update()
    {
    }


    public IEnumerator FillBarStart()
    {
        float max = 200;
        // Starts from the current fill, so repeated calls keep climbing from the last level.
        float lerpedValue = fillAmount;



        // For example, milkPoured of 100 gives a target of 0.5, and at lerpSpeed 1 the fill climbs
        // from 0 to it in about half a second.
        float targetLerpValue = cheeseInteract.milkPoured / max;

        while (lerpedValue < targetLerpValue)
        {

            lerpedValue += lerpSpeed * Time.deltaTime;
            fillAmount = lerpedValue;
            fill.fillAmount = fillAmount;

            yield return null;
        }
    }

    public IEnumerator FillBarEmpty()
    {        
        // Drains at the same rate as filling.
        while (fillAmount > 0)
        {
            fillAmount -= lerpSpeed * Time.deltaTime;
            fill.fillAmount = fillAmount;
            yield return null;
        }
 
    }

    public void ShowFillBar()
    {
        canvasGroup.alpha = 1;
    }

    public void HideFillBar()
    {
        canvasGroup.alpha = 0;
        called = false;
    }



}
