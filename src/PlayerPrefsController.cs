using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The save keys, and Save(), which PostProcessTransition calls each morning to write the running
/// game into PlayerPrefs. GameManager, GoatSpawner, GraveDigger, HaySpawner, SpawnCheese and Letters
/// read the keys back at start, so a new start resumes the saved day.
/// </summary>
public static class PlayerPrefsController
{
    public const string dayCount = "dayCount";
    public const string playerMoveSpeed = "playerMoveSpeed";
    public const string lettersCount = "lettersCount";
    public const string goatCount = "goatCount";
    public const string graveCount = "graveCount";
    public const string hayCount = "hayCount";
    public const string cheeseCount = "cheeseCount";

    // One key per letter slot, holding the index of the letter collected in that place.
    public static readonly string[] lettersArray = { "letter1", "letter2", "letter3", "letter4", "letter5", "letter6", "letter7", "letter8", "letter9" };

    public static void Save()
    {
        GameManager gameManager = GameObject.Find("God").GetComponent<GameManager>();

        // AliveGoatCounter has just counted the goats, except from day 10, where it leaves
        // aliveGoats alone. The stored day is still yesterday's here, as it is for the counter.
        if (PlayerPrefs.GetInt(dayCount) < 10)
        {
            PlayerPrefs.SetInt(goatCount, GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>().aliveGoats);
        }
        PlayerPrefs.SetInt(graveCount, GameObject.Find("Graves").GetComponent<GraveDigger>().graveCount);
        PlayerPrefs.SetInt(hayCount, GameObject.FindGameObjectsWithTag("Hay").Length);
        PlayerPrefs.SetInt(cheeseCount, GameObject.FindGameObjectsWithTag("Cheese").Length);

        int[] collectedLetters = GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>().collectedLetters;
        PlayerPrefs.SetInt(lettersCount, collectedLetters.Length);
        for (int i = 0; i < collectedLetters.Length; i++)
        {
            PlayerPrefs.SetInt(lettersArray[i], collectedLetters[i]);
        }

        PlayerPrefs.SetInt(dayCount, gameManager.dayCount);
        PlayerPrefs.SetFloat(playerMoveSpeed, GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshAgent>().speed);
        PlayerPrefs.Save();
    }
}
