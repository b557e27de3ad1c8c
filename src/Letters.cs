/*
 * Shows one collected letter at a time from nine letter objects, in a panel that fades in and out
 * through its CanvasGroup. Start loads the collected letter indices from PlayerPrefs. ShowLetters
 * sets gameManager.interacting and opens on the last entry. The left and right buttons move the
 * selector through collectedLetters, and each button is made non-interactable at its end of the
 * list. Every value in collectedLetters indexes letters, so it must be 0 to 8, and at least one
 * letter must be collected before the panel opens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent(typeof(startAlpha))]
public class Letters : MonoBehaviour
{

    public GameObject letter1, letter2, letter3, letter4, letter5, letter6, letter7, letter8, letter9;
    private GameManager gameManager;
    public GameObject[] letters;
    private startAlpha startAlpha;
    private CanvasGroup canvasGroup;
    public int[] collectedLetters;
    private int selector;
    public float transitionSpeed = 1f;
    public bool fadeIn;
    public bool fadeOut;
    private float lerp;
    public bool hasBeenTriggered;
    private string blank = " ";
    private Text UiText;
    private bool block;
    private bool timedLerp = false;
    private Button leftButton;
    private Button rightButton;
    // Use this for initialization
    void Start()
    {
        selector = 0;
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        startAlpha = GetComponent<startAlpha>();
        canvasGroup = GetComponent<CanvasGroup>();
        leftButton = GameObject.Find("Left Button").GetComponent<Button>();
        rightButton = GameObject.Find("Right Button").GetComponent<Button>();
        lerp = startAlpha.startingAlpha;
        fadeIn = false;
        hasBeenTriggered = false;
        // Built from the nine inspector fields; an unassigned one makes Clear throw on SetActive.
        letters = new GameObject[9];
        letters[0] = letter1;
        letters[1] = letter2;
        letters[2] = letter3;
        letters[3] = letter4;
        letters[4] = letter5;
        letters[5] = letter6;
        letters[6] = letter7;
        letters[7] = letter8;
        letters[8] = letter9;
        Clear();
        // The length is the saved lettersCount, read as 0 when the key is missing, and the loop
        // fills it in lettersArray key order, so the count must match the number of letter keys
        // present.
        collectedLetters = new int[PlayerPrefs.GetInt(PlayerPrefsController.lettersCount)];
        int j = 0;
        for (int i = 0; i < PlayerPrefsController.lettersArray.Length; i++)
        {

            if (PlayerPrefs.HasKey(PlayerPrefsController.lettersArray[i]))
            {
                // Each stored value is a letter index; with keys for letters 1 and 4 holding 0 and
                // 3, the array becomes [0, 3].
                collectedLetters[j] = PlayerPrefs.GetInt(PlayerPrefsController.lettersArray[i]);
                j++;
            }
        }


    }


    public IEnumerator ShowLetters()
    {
        gameManager.interacting = true;
        LetterChooser();
        fadeIn = true;
        hasBeenTriggered = true;
        lerp = 0f;
        while (lerp < 1)
        {
            lerp += transitionSpeed * Time.deltaTime;
            canvasGroup.alpha = lerp;
            yield return null;
        }
        fadeIn = false;
    }

    public IEnumerator HideLetters()
    {
        fadeOut = true;
        gameManager.interacting = false;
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

    public void AddLetterToCollection(int letterToCollect)
    {
        // Grows the array by one, keeps the old order, and puts the new index last, so [2, 5] plus
        // 7 gives [2, 5, 7] and ShowLetters then opens on letter 7; duplicates are not checked.
        int[] CollectedLettersTemp = collectedLetters;
        collectedLetters = new int[collectedLetters.Length + 1];
        for (int i = 0; i < CollectedLettersTemp.Length; i++)
        {
            collectedLetters[i] = CollectedLettersTemp[i];
        }
        collectedLetters[collectedLetters.Length - 1] = letterToCollect;
    }

    private void LetterChooser()
    {

        Clear();
        // Opens on the last collected letter; with none collected selector would be -1 and the
        // indexing below would throw.
        selector = collectedLetters.Length - 1;
        letters[collectedLetters[selector]].SetActive(true);
        // Index 0 also covers a single collected letter, since selector is then 0.
        if (selector <= 0)
        {
            leftButton.interactable = false;
        }
        else if (collectedLetters.Length == 1)
        {
            leftButton.interactable = false;
        }
        else
        {
            leftButton.interactable = true;
        }
        // selector was just set to the last index, so the right button is always disabled on
        // opening.
        if (selector >= (collectedLetters.Length - 1))
        {
            rightButton.interactable = false;
        }
        else
        {
            rightButton.interactable = true;
        }
    }

    private void Clear()
    {
        for (int i = 0; i < letters.Length; i++)
        {
            letters[i].SetActive(false);
        }
    }
    public void LeftLetterClick()
    {
        Clear();
        // At index 0 the selector stays put and the same letter is shown again.
        if (selector > 0)
        {
            selector--;
            for (int i = 0; i < letters.Length; i++)
            {
                if (selector >= (collectedLetters.Length - 1))
                {
                    selector--;
                }

            }
        }
        // Example with three letters and selector 2: it drops to 1, and since 1 is neither 0 nor
        // 2, both buttons end up enabled.
        letters[collectedLetters[selector]].SetActive(true);
        if (selector <= 0)
        {
            // Each button changes only when its state differs from the one wanted.
            if (leftButton.interactable)
                StartCoroutine(LeftButtonDisable());

        }
        else
        {
            if (!leftButton.interactable)
                StartCoroutine(LeftButtonEnable());
        }
        if (selector == (collectedLetters.Length - 1))
        {
            if (rightButton.interactable)
                StartCoroutine(RightButtonDisable());
        }
        else
        {
            if (!rightButton.interactable)
                StartCoroutine(RightButtonEnable());
        }
    }
    public void RightLetterClick()
    {
        Clear();
        // At the last index the selector stays put and the same letter is shown again.
        if (selector < (collectedLetters.Length - 1))
        {
            selector++;
        }
        letters[collectedLetters[selector]].SetActive(true);
        if (selector <= 0)
        {
            if (leftButton.interactable)
                StartCoroutine(LeftButtonDisable());

        }
        else
        {
            if (!leftButton.interactable)
                StartCoroutine(LeftButtonEnable());
        }
        if (selector == (collectedLetters.Length - 1))
        {
            if (rightButton.interactable)
                StartCoroutine(RightButtonDisable());
        }
        else
        {
            if (!rightButton.interactable)
                StartCoroutine(RightButtonEnable());
        }
    }

    public void QuitLetters()
    {
        // Hides only while shown and with no fade running, so repeated quit clicks do not stack
        // fade-outs.
        if (hasBeenTriggered && !fadeOut && !fadeIn)
        {
            StartCoroutine(HideLetters());
        }
    }

    private IEnumerator LeftButtonDisable()
    {
        leftButton.interactable = false;

        yield return null;
    }
    private IEnumerator LeftButtonEnable()
    {
        leftButton.interactable = true;
        // Tells the re-enabled button the pointer has left, so it does not come back in its
        // highlighted state.
        leftButton.OnPointerExit(null);
        yield return null;
    }
    private IEnumerator RightButtonDisable()
    {
        rightButton.interactable = false;

        yield return null;
    }
    private IEnumerator RightButtonEnable()
    {
        rightButton.interactable = true;
        rightButton.OnPointerExit(null);
        yield return null;
    }
}
