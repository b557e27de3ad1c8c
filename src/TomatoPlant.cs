using UnityEngine;
using System.Collections;

/// <summary>
/// The tomato plant in its bucket. The animator's Phase shows the growth stage: PostProcessTransition
/// adds a phase each morning after a watering, and from day 10 sets 10 (grown) or 0 (withered).
/// </summary>
public class TomatoPlant : MonoBehaviour
{
    public int phase;

    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
        StartCoroutine(tomatoPlantSetter());
    }

    /// <summary>
    /// Waits a frame so every change to phase made this morning is in before it is shown.
    /// </summary>
    public IEnumerator tomatoPlantSetter()
    {
        yield return null;
        animator.SetInteger("Phase", phase);
    }
}
