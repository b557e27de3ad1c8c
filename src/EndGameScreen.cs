using UnityEngine.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Ending sequence: brightens the sun, lets the herd leave the house by day and come back, then
/// shows credits and quits on a key or click.
/// </summary>
public class EndGameScreen : MonoBehaviour 
{
    public float timer;
    public float endGameTime = 120;
    private GameManager gameManager;
    private bool countdown= false;
    private CanvasGroup canvasGroup;
    PostProcessTransition postProcessTransition;
    bool outOfHouse = false;

    Text text;

    // Use this for initialization
    void Start () 
    {       
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        postProcessTransition = Camera.main.gameObject.GetComponent<PostProcessTransition>();
        text = GetComponentInChildren<Text>();
        text.text = string.Empty;
        canvasGroup = GetComponent<CanvasGroup>();
        GetComponent<CanvasGroup>().alpha = 0;
    }   

    public IEnumerator Title()
    {
        yield return null;
        // The sun cap rises from 0.4 to 0.6 at 0.1 per second, which takes about 2 seconds.
        float lerp = 0.4f;

        //slowly brighten
        while (lerp < 0.6f)
        {
            lerp += 0.1f * Time.deltaTime;
            GameObject.Find("Sun (1)").GetComponent<LightIntensity>().intensityCap = lerp;
            yield return null;
        }
        //moves father goat to goatcarpet
        StartCoroutine(GameObject.Find("God").GetComponent<Plague>().PlagueDay11());

        while (endGameTime > 0)
        {
          
            //sets out of house when day starts and goats arent in the house
            if (!gameManager.inHouse && postProcessTransition.Timeofday > 0.9f && !outOfHouse)
            {
                outOfHouse = true;
            }
            //can use this as a hard cap for the endless game
            endGameTime -= Time.deltaTime;
            yield return null;

            //stops if you leave after you dont get back in yet
            if ((outOfHouse) && gameManager.inHouse)
            {
                // This only fires after outOfHouse is set, so starting inside the house does not
                // end the wait early. endGameTime still ends it on its own.
                endGameTime = 0;
            }
        }
     
        //stop day night clock and delete playerprefabs
        yield return new WaitForSeconds(7);

        // PlayerPrefs is cleared here and again on quit, so the next launch finds no saved prefs.
        PlayerPrefs.DeleteAll();
        GameObject.Find("Sun Pivot").GetComponent<sunRotate>().timeStopped = true;
        canvasGroup.alpha = 1;
        Cursor.visible = false;
        

        yield return new WaitForSeconds(7);
        text.text = "Where the goats are\n\n\ncreated by Northwind Studio\nmusic by Alex Example\nletters written by Sam Sample\n\n\n\npress any key to exit application";

        // Runs until a key or mouse button is pressed. Application.Quit does nothing in the
        // editor, so the loop keeps running there.
        while (true)
        {
            if (Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                PlayerPrefs.DeleteAll();
                Application.Quit();
            }
            yield return null;
        }     
    }




}
