/*
 * Runs the day and night cycle from the sunRotate on the same object, checking its day flag and
 * rotation value each frame. Flags make each change fire once per cycle. Waking resets those
 * flags, starts morning music and wakes the goats, and also the chickens if the chicken house is
 * open. Nightfall either starts TriggerHouse when the player is inside, or, below count 10, walks
 * the player home, drops the milk bucket and hides the letters. A separate threshold puts the
 * animals to bed and starts night music. bedTime and goatbedTime are static and can be read
 * through GetBedTime and GetGoatBedTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NightTimeSetter : MonoBehaviour {
    GameManager gameManager;
    GameObject player;
    InteractionControl interactionControl;
    sunRotate sunRotate;
    GameObject milkBucket;
    public Transform houseEntryTransform;

    MusicControl musicControl;

    public static bool bedTime;
    public bool wakeUp;

    // different system than the chickens and player and others, because those change based on where sun is vs night location, but not goats.
    public static bool goatbedTime;

    FadeIn fadeIn;

    GoatSpawner goatSpawner;
    ChickenSpawner chickenSpawner;
    Letters lettersManager;

    // Use this for initialization
    void Start ()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        player = GameObject.FindGameObjectWithTag("Player");
        musicControl = GameObject.Find("Music").GetComponent<MusicControl>();
        interactionControl = player.GetComponent<InteractionControl>();
        milkBucket = GameObject.FindGameObjectWithTag("Milk Bucket");
        sunRotate = GetComponent<sunRotate>();
        // Static fields keep their values across scene reloads, so they are reset here on every
        // Start.
        bedTime = false;
        wakeUp = true;
        goatbedTime = false;
        goatSpawner = GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>();
        chickenSpawner = GameObject.FindGameObjectWithTag("Chicken Spawner").GetComponent<ChickenSpawner>();
        lettersManager = GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>();
        fadeIn = GameObject.Find("Cover Image").GetComponent<FadeIn>();
    }

    public static bool GetGoatBedTime()
    {
        return goatbedTime;
    }
    public static bool GetBedTime()
    {
        return bedTime;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (sunRotate.day)
        {
            // wakeUp is set false only in the nightfall branch, so waking runs once after each
            // night.
            if (!wakeUp && sunRotate.rotation > 0)
            {
                gameManager.interacting = false;
                wakeUp = true;
                StartCoroutine(musicControl.Morning());
                gameManager.hasEaten = false;
                bedTime = false;
                goatbedTime = false;
                StartCoroutine(goatSpawner.GoatWakeUpTrigger());
                if (ChickenHouse.GetOpen())
                {
                    StartCoroutine(chickenSpawner.ChickenWakeUpTrigger());
                }
                
            }

        } else if (!bedTime && sunRotate.rotation < 0.5f)
        {
            // Flipping bedTime and clearing wakeUp together makes this branch run once and lets
            // the next waking branch fire.
            bedTime = true;
            wakeUp = false;
            if (gameManager.inHouse)
            {
                StartCoroutine(TriggerHouse());
            }
            else if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 10)
            {
                StartCoroutine(gameManager.WalkToHouse(houseEntryTransform, 2));
                interactionControl.Drop(milkBucket);
                if(lettersManager.hasBeenTriggered)
                {
                    StartCoroutine(lettersManager.HideLetters());
                }
            }
                
        }

        // This check is independent of the player's bedtime: at night, a rotation of 0.6 triggers
        // the animals and night music, while player bedtime waits for a value below 0.5.
        if (!sunRotate.day && !goatbedTime && sunRotate.rotation < 0.7f)
        {
            Camera.main.GetComponent<PostProcessTransition>().pauseLerping = false;
            // set Goats to sleeping.
            goatbedTime = true;
            StartCoroutine(goatSpawner.GoatBedTimeTrigger());
            StartCoroutine(chickenSpawner.ChickenBedTimeTrigger());
            StartCoroutine(musicControl.Night());

        }
    }

    private void LateUpdate()
    {
        if (bedTime)
        {
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 10)
            {
                return;
            }
            // LateUpdate runs after every Update, so interacting is held true each frame until
            // waking clears bedTime and sets it false in the same Update.
            gameManager.interacting = true;

           
        }
    }

    IEnumerator TriggerHouse()
    {
        // After 5 s it starts the fade, waits for fadeIn.fadeIn to turn false, disables the goats
        // and chickens, and then jumps the sun to morning.
        yield return new WaitForSeconds(5);
        StartCoroutine(fadeIn.FadeInCoroutine(false));
        yield return new WaitWhile(() => fadeIn.fadeIn == true);
        GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>().DisableGoats();
        GameObject.Find("Chicken Spawner").GetComponent<ChickenSpawner>().DisableChickens();
        sunRotate.Morning();
    }

}
