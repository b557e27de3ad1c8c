using UnityEngine;

/// <summary>
/// The alpha that the CanvasGroup beside it starts at. HelperText, FadeIn, Instructions and Letters
/// start their fades from startingAlpha.
/// </summary>
public class startAlpha : MonoBehaviour
{
    public float startingAlpha;

    void Start()
    {
        GetComponent<CanvasGroup>().alpha = startingAlpha;
    }
}
