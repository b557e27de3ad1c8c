using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On "ProgressBar": a bar filled to value/max under a label; Goat.Milk maps the milk left while
/// milking. Hidden until Map, and again after StopProgressBar.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    CanvasGroup canvasGroup;

    public Image fill;
    public Text label;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
        fill.fillAmount = 0;
    }

    public void Map(string name, float value, float max)
    {
        canvasGroup.alpha = 1;
        label.text = name;
        fill.fillAmount = value / max;
    }

    public void StopProgressBar()
    {
        canvasGroup.alpha = 0;
    }
}
