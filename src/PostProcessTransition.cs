/*
 * Drives the day and night look of the scene and the events tied to each day. Update watches the
 * sun's rotation and starts NightDayTransition or DayNightTransition, which move Timeofday between
 * about 0 and 1 a little each frame. While the shared called flag is clear they keep starting
 * MasterTransition, which claims called and runs eight effect coroutines that blend a runtime copy
 * of the post-processing profile from the night settings toward the day or end-game settings by
 * Timeofday. The morning fade first calls IncrementDayCounter, once per cycle, which clears the
 * per-day state, advances the day, saves and fires that day's event. The flags called, lerping,
 * incremented, intro, pauseLerping and stopCoroutine are shared by these coroutines, so the order
 * in which each one is set and cleared matters.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using Debug = UnityEngine.Debug;


/// <summary>
/// OnEnable reads this behaviour's profile without checking that the component exists, so the
/// attribute keeps it present.
/// </summary>
[RequireComponent(typeof(PostProcessingBehaviour))]
public class PostProcessTransition : MonoBehaviour
{
    /// <summary>
    /// Prefab placed at the "Crow Perch Position" object when the saved day is 2, both when the
    /// scene starts and on the morning that reaches day 2.
    /// </summary>
    public GameObject singleCrow;
    /// <summary>
    /// Prefab placed at the "Dead Song Bird Spawn Point" object on saved day 3, in Start and on the
    /// morning that reaches day 3.
    /// </summary>
    public GameObject deadBird;

    public Light sun; //The sun
    public Light moon; //The moon
    /// <summary>
    /// Its rotation is read every frame in Update to choose a fade, its speed sets transitionSpeed
    /// in Start, and its day flag is set by the two fades.
    /// </summary>
    public sunRotate sunRotate; //Sunrotate script attached to the sun - adjusts the speed of the rotation
    public Transform sunTransform;

    //Post processing references
    private PostProcessingProfile m_Profile;
    /// <summary>
    /// The three profiles are only read. Night is the blend's start, at Timeofday 0, and day or
    /// endGame is its end, at Timeofday 1.
    /// </summary>
    public PostProcessingProfile day;
    public PostProcessingProfile endGame;
    public PostProcessingProfile night;

    /// <summary>
    /// Found on the same "God" object as the GameManager; its PlagueDay10 coroutine is started
    /// once, guarded by plagueCalled.
    /// </summary>
    private Plague plague;

    private GameObject player;
    private GoatSpawner goatSpawner;
    /// <summary>
    /// Every AudioSource on the "Rooster Sounds" object. Only their clips are used: one is copied
    /// into this object's own audioSource before it plays.
    /// </summary>
    private AudioSource[] roosterSounds;
    private bool day10Wait;
    /// <summary>
    /// Blocks NightDayTransition while the first morning fade started from Start is still running;
    /// that fade clears it when it finishes.
    /// </summary>
    public bool intro;
    /// <summary>
    /// Shared by Update and IncrementDayCounter so the day 10 plague music and PlagueDay10 start
    /// once, whichever of the two reaches day 10 first.
    /// </summary>
    public bool plagueCalled;

    private ChickenHouse chickenHouse;
    public MusicControl musicControl;
    private AudioSource audioSource;

    private GameManager gameManager;

    /// <summary>
    /// Raised toward 0.99 by the morning fade and lowered toward 0.01 by the evening fade. Every
    /// effect coroutine uses it as the lerp factor, and on saved day 10 a value above 0.6 keeps
    /// MasterTransition from starting.
    /// </summary>
    public float Timeofday = 0.0f; //Float between 0 and 1 - being the "current time of day"
    /// <summary>
    /// Change in Timeofday per second. Start sets it to sunRotate.speed / 25, so a speed of 1 gives
    /// 0.04 per second.
    /// </summary>
    private float transitionSpeed; //The speed of the transitioning between day and night

    //Boolean controls
    public bool called = false;
    /// <summary>
    /// Lets IncrementDayCounter run once per cycle: it is set when the day advances and cleared
    /// when an evening fade starts.
    /// </summary>
    public bool incremented = false;
    /// <summary>
    /// True while a fade is moving Timeofday. Update starts no fade while it is set, and
    /// MasterTransition waits on it before it releases called.
    /// </summary>
    public bool lerping = false;
    /// <summary>
    /// Once set, each MasterTransition that starts effects blends toward the endGame profile
    /// instead of the day profile.
    /// </summary>
    public bool endGameCalled;

    /// <summary>
    /// Seconds to wait before the next rooster sound. It is 0 in Start, so the first sound plays at
    /// once; after each play it is drawn from 10 to 20.
    /// </summary>
    private float randomTime;
    /// <summary>
    /// Index into roosterSounds for the next sound, drawn again after each play.
    /// </summary>
    private int randomSound;
    /// <summary>
    /// Sounds left in the current rooster chain. It counts down from 3 and is set back to 3 when
    /// the chain ends.
    /// </summary>
    private int repeats;

    /// <summary>
    /// Set by the Y key. A MasterTransition waiting on lerping sees it and stops its effects; each
    /// new MasterTransition clears it.
    /// </summary>
    public bool stopCoroutine;
    /// <summary>
    /// Set when a fade's effects are stopped by Y. While it is set, MasterTransition starts no
    /// effects and only holds called until the fade ends.
    /// </summary>
    public bool pauseLerping;

    /// <summary>
    /// Looks up the scene objects by name or tag, starts the first morning fade, then fires the
    /// event tied to the day stored in PlayerPrefs, so a scene loaded on that day shows it too.
    /// </summary>
    void Start()
    {

        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        plague = gameManager.GetComponent<Plague>();

        audioSource = GetComponent<AudioSource>();

        // creates an array of the gameobject sounds there are (see next line)
        roosterSounds = GameObject.Find("Rooster Sounds").GetComponents<AudioSource>();

        // just setting a different audio source in the array
        randomSound = UnityEngine.Random.Range(0, roosterSounds.Length);
        // no sound between the intial time gap
        randomTime = 0;
        // Three plays per chain, as traced in RandomSound.
        repeats = 3;

        player = GameObject.FindGameObjectWithTag("Player");
        goatSpawner = GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>();

        // StartCoroutine runs NightDayTransition at once, up to its first yield. Its called and
        // intro checks and its IncrementDayCounter call therefore happen here, before intro is set
        // below, and transitionSpeed is first read after that yield, by which time the next line
        // has set it.
        StartCoroutine(NightDayTransition());
        // With a speed of 1 this is 0.04, so a full fade across about 0.98 units of Timeofday
        // takes about 24.5 seconds.
        transitionSpeed = sunRotate.speed / 25;

        chickenHouse = GameObject.Find("Chicken House").GetComponent<ChickenHouse>();

        // Set only after the first morning fade has passed its intro check, so every further
        // NightDayTransition exits until that fade finishes and clears intro.
        intro = true;
        endGameCalled = false;
        plagueCalled = false;

        stopCoroutine = false;
        pauseLerping = false;

        // Each of these checks reads the saved day count again; at most one of them matches.
        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 2)
        {
            Transform spawn = GameObject.Find("Crow Perch Position").GetComponent<Transform>();
            Instantiate(singleCrow, spawn.transform.position, spawn.transform.rotation);
        }

        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 3)
        {
            Transform spawn = GameObject.Find("Dead Song Bird Spawn Point").GetComponent<Transform>();
            Instantiate(deadBird, spawn.transform.position, spawn.transform.rotation);
        }
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 4)
        {
            // Day 4 on load starts the ghost goats without the "Bang bang" sound that the day
            // change plays.
            StartCoroutine(GameObject.Find("Ghost Goat Spawner").GetComponent<GhostGoatSpawner>().SpawnGoats());
        }

        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 8)
        {
            StartCoroutine(GameObject.Find("Raven Spawner").GetComponent<SpawnRavens>().Spawn3Ravens());
        }
        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9)
        {
            StartCoroutine(GameObject.Find("Raven Spawner").GetComponent<SpawnRavens>().SpawnAllRavens());
        }
        // On load at day 10 this spawns all ravens; the plague itself is started by Update once
        // gameManager.dayCount is 10.
        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10)
        {
            StartCoroutine(GameObject.Find("Raven Spawner").GetComponent<SpawnRavens>().SpawnAllRavens());

        }
        // Day 11 is the end: endGameCalled sends later MasterTransitions to their end-game branch,
        // the end title and end music start, and the player's NavMeshAgent is slowed.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 11 && !endGameCalled)
        {
            endGameCalled = true;
            StartCoroutine(GameObject.Find("End Game Screen").GetComponent<EndGameScreen>().Title());
            StartCoroutine(musicControl.EndGame());
            // The cap only lowers the speed; an agent already at or below 0.15 keeps its own
            // speed.
            if (player.GetComponent<NavMeshAgent>().speed > .15f)
            {
                player.GetComponent<NavMeshAgent>().speed = .15f;
            }
        }
    }

    //On enable - check for an empty profile, and then create a new container object for the profile
    //of the post processing stack
    void OnEnable()
    {
        // Grab the current profile assigned to this stack, if it isn't supplied, then disable the component because then we have nothing to use, otherwise store its profile on a new object
        var m_StackPP = GetComponent<PostProcessingBehaviour>();

        // OnEnable runs before Start. With no profile there is nothing to copy or to write to, so
        // the component turns itself off and Update does not run while it is off.
        if (m_StackPP.profile == null)
        {
            enabled = false;
            return;
        }
        // Instantiate copies the profile asset, and the behaviour is pointed at the copy, so the
        // effect coroutines change the copy through m_Profile while the asset keeps its own
        // values.
        m_Profile = Instantiate(m_StackPP.profile);
        m_StackPP.profile = m_Profile;
    }

    void Update()
    {
        // Has an effect only while a MasterTransition is waiting on lerping; the next
        // MasterTransition clears the flag again.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            stopCoroutine = true;
            Debug.Log("Coroutine manually stopped");
        }

        // With cheats on, O and P force a morning or an evening fade; both still go through the
        // fades' own called and intro checks.
        if (gameManager.cheatsOn)
        {
            if (Input.GetKeyDown(KeyCode.O))
            {
                StartCoroutine(NightDayTransition());
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                StartCoroutine(DayNightTransition());
            }
        }
        
            // Both checks run on every frame the rotation stays in range. The transitions' own
            // called and intro guards, plus lerping, keep a fade in progress from being restarted.
            // NightDayTransition sets lerping before its one-frame wait.
            if (sunRotate.rotation > 0 && sunRotate.rotation < .1f && !lerping)
        {
            StartCoroutine(NightDayTransition());
        }
            // Above 0.7 the evening fade starts. From 0.1 up to 0.7, and at exactly 0, neither
            // check fires; for example 0.05 starts the morning fade and 0.75 the evening fade.
            if (sunRotate.rotation > .7 && !lerping)
            {
                StartCoroutine(DayNightTransition());

            }
            

        // Update's half of the plagueCalled guard. It reads gameManager.dayCount, not the saved
        // day, so it also catches a scene that starts on day 10.
        if(gameManager.dayCount == 10 && !plagueCalled)
        {
            StartCoroutine(musicControl.Plague());
            StartCoroutine(plague.PlagueDay10());
            plagueCalled = true;
        }
    }

    /// <summary>
    /// Plays a short chain of rooster sounds by restarting itself after each play. From repeats 3:
    /// wait randomTime, play, repeats 2; wait 10 to 20 s, play, repeats 1; wait, play, repeats 0;
    /// the next run sees 0, sets repeats back to 3 and ends.
    /// </summary>
    private IEnumerator RandomSound()
    {
        // End of a chain: resetting to 3 readies the next morning's chain.
        if (repeats == 0)
        {
            repeats = 3;
            yield break;
        }

        // Counts randomTime down by each frame's deltaTime. With randomTime 0, as Start sets it,
        // the loop is skipped and the sound plays in the same frame; on later mornings it holds
        // the last value drawn, 10 to 20 s.
        float countDown = randomTime;
        while (countDown > 0)
        {
            countDown -= Time.deltaTime;
            yield return null;
        }
        audioSource.clip = roosterSounds[randomSound].clip;
        // From saved day 7 the chain stops here without playing and without counting down repeats,
        // so repeats keeps its current value for the next start.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 7)
        {
            yield break;
        }
        else
        {
            audioSource.Play();
        }
        // The next sound and its delay are drawn only after a play; Random.Range with ints
        // excludes the upper bound, so the index stays inside the array.
        randomSound = UnityEngine.Random.Range(0, roosterSounds.Length);
        randomTime = UnityEngine.Random.Range(10f, 20f);
        repeats--;
        // A new coroutine instance carries the chain on, and this one ends.
        StartCoroutine(RandomSound());

    }

    //The main task of this script

    //Different types of transition, Night to Day, Day to Night and the two types of Day Transitions.

    //Day/Night Transitions

    public IEnumerator DayNightTransition()
    {
        // Evening fade: lowers Timeofday toward 0.01 so the effects blend back toward the night
        // profile, and re-arms the day counter for the next morning. It does nothing while called
        // is set.
        if (called)
        {
            yield break; //break out of the coroutine - we don't wanna start this if its already happened.
        }

        // Cleared here so the next morning fade advances the day once.
        incremented = false;
        // Tells the sun script that night has begun.
        sunRotate.day = false;

        // Each frame lowers Timeofday by transitionSpeed times the frame time; the last step can
        // land a little under 0.01, and the lerps clamp their factor to 0..1, so the night values
        // are not overshot.
        while (Timeofday > 0.01f) //Basically, lerp between these two ends
        {
            // Set again each frame because a Y stop clears lerping; keeping it set stops Update
            // from starting another fade while this one runs.
            lerping = true;
            Timeofday -= transitionSpeed * Time.deltaTime;
            // MasterTransition sets called after its one-frame wait and clears it when the fade
            // ends or is stopped. While called is false, this starts the effect fades and the sea
            // music again, except on day 10 above 0.6, where MasterTransition starts nothing.
            if (called == false && !(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10 && Timeofday > .6f))
            {
                StartCoroutine(MasterTransition());
                StartCoroutine(musicControl.SeaMaster());
            }
            yield return null;
        }
        // Clearing lerping lets the MasterTransition waiting on it finish; clearing called here as
        // well lets the next fade start even before that MasterTransition has run its last step.
        lerping = false;
        called = false;
    }
    //Twiddled around with to return false when the lerp is fully done - the set up to make it work was complex
    //but the end result is pretty cool, and somewhat easier to just call one transition.

    public IEnumerator NightDayTransition()
    {
        // Morning fade: advances the day once, sets the chicken house's eggs, then raises
        // Timeofday toward 0.99 while starting MasterTransition and the Draft music until called
        // is claimed. It exits at once if called or intro is set.
        if (called)
        {
            yield break; //break out of the coroutine - we don't wanna start this if its already happened.
        }

        // Set by Start after the first morning fade has begun, so only that first fade gets past
        // this check until it finishes.
        if (intro == true)
        {
            yield break;
        }

        // Everything up to the yield runs in the caller's frame; when Start makes the call, the
        // day change happens inside Start itself.
        sunRotate.day = true;
        IncrementDayCounter();
        // Set before the yield so that on the next frame Update, seeing lerping, does not start
        // another morning fade while the rotation is still under 0.1.
        lerping = true;
        yield return null;

        // From saved day 7 the chicken house has no eggs; before that it is refilled every
        // morning.
        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 7)
        {
            chickenHouse.hasEggs = false;
        }
        else if(chickenHouse.hasEggs == false)
        {
            chickenHouse.hasEggs = true;
        }

        while (Timeofday < 0.99f) //Basically, lerp between these two ends
        {
            lerping = true;
            // Mirrors the evening loop: at 0.04 per second, going from 0.01 to 0.99 takes about
            // 24.5 s, and any overshoot past 1 is clamped by the lerps.
            Timeofday += transitionSpeed * Time.deltaTime;
            if (called == false)
            {
                StartCoroutine(MasterTransition());
                StartCoroutine(musicControl.Draft());
            }
            yield return null;
        }
        lerping = false;
        // Ends the intro block set in Start. Unlike the evening fade this does not clear called;
        // the MasterTransition waiting on lerping clears it on its next frame.
        intro = false;
    }
    //Twiddled around with to return false when the lerp is fully done - the set up to make it work was complex
    //but the end result is pretty cool, and somewhat easier to just call one transition.

    private void IncrementDayCounter()
    {
        // Runs at most once per day and night cycle: both branches below set incremented, and
        // DayNightTransition clears it. The per-day resets come first, then the day number
        // advances, the plant, goats, sun speed and eggs are updated, and the game is saved.
        if (incremented == false)
        {
            gameManager.hasWaterInCan = false;

            // The watering can's water is hidden only before saved day 10.
            if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 10)
            {
                GameObject.FindGameObjectWithTag("Watering Can").GetComponent<WateringCan>().HideWater();
            }
            gameManager.milkCollected = 0;
            // The milk bucket is looked up by name and emptied only when it exists in the scene.
            if(GameObject.Find("Milk Bucket") != null)
            {
                GameObject.Find("Milk Bucket").GetComponent<MilkBucket>().EmptyBucket();
            }
            // Rooster sounds play only before saved day 7.
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 7)
            {
                StartCoroutine(RandomSound());
            }
            // Slows a player who did not eat, but not on the very first morning, when dayCount is
            // 0. Example: 0.25 becomes 0.23. The step runs only while the speed is above 0.17, so
            // this step alone cannot take it to 0.15 or below.
            if (gameManager.hasEaten == false && gameManager.dayCount > 0 && player.GetComponent<NavMeshAgent>().speed > .17f)
            {
                player.GetComponent<NavMeshAgent>().speed -= .02f;
            }

            //This is what happens on the INITIAL NIGHT-TO-DAY transition only - like game setup initially.
            if (gameManager.dayCount == 0)
            {
                // First morning: counts day 1, makes the same plant, goat, sun and egg updates as
                // later mornings and saves, then returns before the day events below.
                gameManager.dayCount++;
                incremented = true;
                if (gameManager.hasWatered == true)
                {
                    // A plant watered the day before moves on one phase.
                    GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase += 1;
                }
                if (gameManager.dayCount >= 10)
                {
                    if(GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase > 6)
                    {
                        Debug.Log("pahse greater than 6??");

                        GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase = 10;
                    }
                    else
                    {
                        GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase = 0;
                    }
                }
                gameManager.hasWatered = false;
                // Started only after phase and hasWatered are settled for this morning.
                StartCoroutine(GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().tomatoPlantSetter());
                if (gameManager.goatHasDiedToday == true)
                {
                    gameManager.goatHasDiedToday = false;
                }
                // Counts the living goats, then tidies them up, in that order, both times.
                goatSpawner.AliveGoatCounter();
                goatSpawner.CleanUpGoats();
                GameObject.Find("Sun Pivot").GetComponent<sunRotate>().setSunSpeed();
                GameObject.Find("Egg basket").GetComponent<EggBasket>().EmptyEggs();
                PlayerPrefsController.Save();
                return;
            }

            else
            {
                // Later mornings: the same updates as the first morning, then the event for the
                // new day.
                gameManager.dayCount++;
                if (gameManager.hasWatered == true)
                {
                    GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase += 1;
                }
                // From day 10 the plant is either moved to phase 10 or reset to 0. Example: a
                // watered plant at phase 6 reaches 7 and becomes 10; one at phase 5 reaches 6 and
                // becomes 0.
                if (gameManager.dayCount >= 10)
                {
                    if (GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase > 6)
                    {
                        Debug.Log("pahse greater than 6??");
                        GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase = 10;
                    }
                    else
                    {
                        GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().phase = 0;
                    }
                }
                gameManager.hasWatered = false;
                StartCoroutine(GameObject.FindGameObjectWithTag("Bucket1").GetComponent<TomatoPlant>().tomatoPlantSetter());
                if(gameManager.goatHasDiedToday == true)
                {
                    gameManager.goatHasDiedToday = false;
                }
                goatSpawner.AliveGoatCounter();
                goatSpawner.CleanUpGoats();
                GameObject.Find("Sun Pivot").GetComponent<sunRotate>().setSunSpeed();
                GameObject.Find("Egg basket").GetComponent<EggBasket>().EmptyEggs();
                // Saving comes before the checks below, which read the day from PlayerPrefs rather
                // than from gameManager.
                PlayerPrefsController.Save();
                incremented = true;

                // Day 2 places the crow at its perch.
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 2)
                {
                    Transform spawn = GameObject.Find("Crow Perch Position").GetComponent<Transform>();
                    Instantiate(singleCrow, spawn.transform.position, spawn.transform.rotation);
                }

                // Day 3 places the dead song bird.
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 3)
                {
                    Transform spawn = GameObject.Find("Dead Song Bird Spawn Point").GetComponent<Transform>();
                    Instantiate(deadBird, spawn.transform.position, spawn.transform.rotation);
                }

                // Day 4 plays the "Bang bang" audio and starts the ghost goats.
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 4)
                {
                    GameObject.Find("Bang bang").GetComponent<AudioSource>().Play();
                    StartCoroutine(GameObject.Find("Ghost Goat Spawner").GetComponent<GhostGoatSpawner>().SpawnGoats());

                }

                // Day 8 sends three ravens and day 9 all of them.
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 8)
                {
                    StartCoroutine(GameObject.Find("Raven Spawner").GetComponent<SpawnRavens>().Spawn3Ravens());
                }
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9)
                {
                    StartCoroutine(GameObject.Find("Raven Spawner").GetComponent<SpawnRavens>().SpawnAllRavens());
                }
                // plagueCalled is shared with Update, which also starts the plague when
                // gameManager.dayCount reaches 10. Whichever runs first starts PlagueDay10 and the
                // plague music, and the other skips them.
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10)
                {
                    if (!plagueCalled)
                    {
                        StartCoroutine(musicControl.Plague());
                        StartCoroutine(plague.PlagueDay10());
                        plagueCalled = true;
                    }

                }
                // Day 11 is read from gameManager.dayCount. endGameCalled keeps this from firing
                // twice and sends later MasterTransitions to their end-game branch; the speed cap
                // only ever lowers the speed.
                if (gameManager.dayCount == 11 && !endGameCalled)
                {
                    endGameCalled = true;
                    StartCoroutine(GameObject.Find("End Game Screen").GetComponent<EndGameScreen>().Title());
                    StartCoroutine(musicControl.EndGame());
                    if (player.GetComponent<NavMeshAgent>().speed > .15f)
                    {
                        player.GetComponent<NavMeshAgent>().speed = .15f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the effects for one fade. After a one-frame wait it takes one of three branches: day
    /// and night effects, end-game effects, or, while pauseLerping is set, none. In the first two
    /// it claims called, starts eight effect coroutines and waits while lerping holds; clearing
    /// called at the end also ends the effect loops, which run only while called is true.
    /// </summary>
    private IEnumerator MasterTransition()
    {
        yield return null; //Wait a frame then try the transition. Chances it will be true after day switch
        // On saved day 10, a MasterTransition that finds Timeofday above 0.6 after its wait starts
        // nothing and leaves called clear, unless pauseLerping is set.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10 && Timeofday > .6f && !pauseLerping)
        {
            yield break;
        }
        // Drops a Y press made before this fade, so only a press during the fade stops it.
        stopCoroutine = false;

        if (!endGameCalled && !pauseLerping)
        {
            // Claiming called keeps the fades from starting more MasterTransitions and keeps the
            // effect loops below running.
            called = true;
            //Load up all of the transitions
            IEnumerator AmbientOcclusionTransitionCoroutine = AmbientOcclusionTransition();
            IEnumerator MotionBlurTransitionCoroutine = MotionBlurTransition();
            IEnumerator EyeAdaptionTransitionCoroutine = EyeAdaptionTransition();
            IEnumerator BloomTransitionCoroutine = BloomTransition();
            IEnumerator ColourGradingTransitionCoroutine = ColourGradingTransition();
            IEnumerator ChromaticAbberationTransitionCoroutine = ChromaticAbberationTransition();
            IEnumerator GrainTransitionCoroutine = GrainTransition();
            IEnumerator VignetteTransitionCoroutine = VignetteTransition();
            // Started from stored enumerators so that StopCoroutine below can stop exactly these
            // eight instances.
            StartCoroutine(AmbientOcclusionTransitionCoroutine);
            StartCoroutine(MotionBlurTransitionCoroutine);
            StartCoroutine(EyeAdaptionTransitionCoroutine);
            StartCoroutine(BloomTransitionCoroutine);
            StartCoroutine(ColourGradingTransitionCoroutine);
            StartCoroutine(ChromaticAbberationTransitionCoroutine);
            StartCoroutine(GrainTransitionCoroutine);
            StartCoroutine(VignetteTransitionCoroutine);
            // Waits while the fade that started it is running; the effect coroutines update the
            // profile on each of these frames.
            while (lerping)
            {
                // A Y press stops all eight effects where they are, leaving the profile at its
                // current blend. It clears lerping and called and sets pauseLerping, so later
                // MasterTransitions take the paused branch while that flag stays set. The fade
                // loop itself goes on and sets lerping again on its next frame.
                if (stopCoroutine)
                {
                    StopCoroutine(AmbientOcclusionTransitionCoroutine);
                    StopCoroutine(MotionBlurTransitionCoroutine);
                    StopCoroutine(EyeAdaptionTransitionCoroutine);
                    StopCoroutine(BloomTransitionCoroutine);
                    StopCoroutine(ColourGradingTransitionCoroutine);
                    StopCoroutine(ChromaticAbberationTransitionCoroutine);
                    StopCoroutine(GrainTransitionCoroutine);
                    StopCoroutine(VignetteTransitionCoroutine);
                    lerping = false;
                    called = false;
                    pauseLerping = true;
                    yield break;
                }
                else
                {
                    yield return null;
                }
            }
            // Each effect loop ends at its next check of called, and a new fade may start.
            called = false;
        }
        else if (endGameCalled && !pauseLerping)
        {
            // Same shape as the branch above, but every effect blends from night toward the
            // endGame profile.
            stopCoroutine = false;
            called = true;

            //Load up all of the transitions
            IEnumerator endGameAmbientOcclusionTransitionCoroutine = endGameAmbientOcclusionTransition();
            IEnumerator endGameMotionBlurTransitionCoroutine = endGameMotionBlurTransition();
            IEnumerator endGameEyeAdaptionTransitionCoroutine = endGameEyeAdaptionTransition();
            IEnumerator endGameBloomTransitionCoroutine = endGameBloomTransition();
            IEnumerator endGameColourGradingTransitionCoroutine = endGameColourGradingTransition();
            IEnumerator endGameChromaticAbberationTransitionCoroutine = endGameChromaticAbberationTransition();
            IEnumerator endGameGrainTransitionCoroutine = endGameGrainTransition();
            IEnumerator endGameVignetteTransitionCoroutine = endGameVignetteTransition();
            StartCoroutine(endGameAmbientOcclusionTransitionCoroutine);
            StartCoroutine(endGameMotionBlurTransitionCoroutine);
            StartCoroutine(endGameEyeAdaptionTransitionCoroutine);
            StartCoroutine(endGameBloomTransitionCoroutine);
            StartCoroutine(endGameColourGradingTransitionCoroutine);
            StartCoroutine(endGameChromaticAbberationTransitionCoroutine);
            StartCoroutine(endGameGrainTransitionCoroutine);
            StartCoroutine(endGameVignetteTransitionCoroutine);
            while (lerping)
            {
                if (stopCoroutine)
                {
                    // Same stop as in the day and night branch: the profile keeps its current
                    // blend and pauseLerping is set.
                    StopCoroutine(endGameAmbientOcclusionTransitionCoroutine);
                    StopCoroutine(endGameMotionBlurTransitionCoroutine);
                    StopCoroutine(endGameEyeAdaptionTransitionCoroutine);
                    StopCoroutine(endGameBloomTransitionCoroutine);
                    StopCoroutine(endGameColourGradingTransitionCoroutine);
                    StopCoroutine(endGameChromaticAbberationTransitionCoroutine);
                    StopCoroutine(endGameGrainTransitionCoroutine);
                    StopCoroutine(endGameVignetteTransitionCoroutine);
                    pauseLerping = true;
                    lerping = false;
                    called = false;
                    yield break;
                }
                else
                {
                    yield return null;
                }
            }
            // Ends the end-game effect loops on their next check.
            called = false;
        }
        else
        {
            // Paused: no effects start, but called is held until the fade ends, so the transition
            // loops start no other MasterTransition and no other music.
            called = true;
            while (lerping)
            {
                yield return null;
            }
            called = false;
        }
    }

    //--------------------------------------------------- Day/Night Transitions ---------------------------------------//

    //Ambient Occlusion Transition
    private IEnumerator AmbientOcclusionTransition()
    {
        // Copies the night settings struct, overwrites the blended fields each frame and writes
        // the whole struct back to m_Profile, because Settings is a value type; fields not blended
        // keep their night values. Example: a night intensity of 0.2 and a day intensity of 1.0
        // give 0.6 at Timeofday 0.5.
        AmbientOcclusionModel.Settings ambient = night.ambientOcclusion.settings;
        while (called)
        {

            ambient.intensity = Mathf.Lerp(night.ambientOcclusion.settings.intensity, day.ambientOcclusion.settings.intensity, Timeofday);
            ambient.radius = Mathf.Lerp(night.ambientOcclusion.settings.radius, day.ambientOcclusion.settings.radius, Timeofday);
            m_Profile.ambientOcclusion.settings = ambient;
            yield return null;
        }
    }

    private IEnumerator MotionBlurTransition()
    {
        // Only the shutter angle and frame blending are blended; the rest of the motion blur
        // settings keep their night values.
        MotionBlurModel.Settings blur = night.motionBlur.settings;
        while (called)
        {

            blur.shutterAngle = Mathf.Lerp(night.motionBlur.settings.shutterAngle, day.motionBlur.settings.shutterAngle, Timeofday);
            blur.frameBlending = Mathf.Lerp(night.motionBlur.settings.frameBlending, day.motionBlur.settings.frameBlending, Timeofday);
            m_Profile.motionBlur.settings = blur;
            yield return null;
        }
    }

    private IEnumerator EyeAdaptionTransition()
    {
        // Blends the minimum and maximum luminance and the key value; the other eye adaptation
        // settings stay as in the night profile.
        EyeAdaptationModel.Settings eye = night.eyeAdaptation.settings;
        while (called)
        {

            eye.minLuminance = Mathf.Lerp(night.eyeAdaptation.settings.minLuminance, day.eyeAdaptation.settings.minLuminance, Timeofday);
            eye.maxLuminance = Mathf.Lerp(night.eyeAdaptation.settings.maxLuminance, day.eyeAdaptation.settings.maxLuminance, Timeofday);
            eye.keyValue = Mathf.Lerp(night.eyeAdaptation.settings.keyValue, day.eyeAdaptation.settings.keyValue, Timeofday);
            m_Profile.eyeAdaptation.settings = eye;
            yield return null;
        }
    }

    private IEnumerator BloomTransition()
    {
        // Only the four values in the bloom block are blended; the other bloom settings keep their
        // night values.
        BloomModel.Settings Bloom = night.bloom.settings;

        while (called)
        {

            Bloom.bloom.intensity = Mathf.Lerp(night.bloom.settings.bloom.intensity, day.bloom.settings.bloom.intensity, Timeofday);
            Bloom.bloom.threshold = Mathf.Lerp(night.bloom.settings.bloom.threshold, day.bloom.settings.bloom.threshold, Timeofday);
            Bloom.bloom.softKnee = Mathf.Lerp(night.bloom.settings.bloom.softKnee, day.bloom.settings.bloom.softKnee, Timeofday);
            Bloom.bloom.radius = Mathf.Lerp(night.bloom.settings.bloom.radius, day.bloom.settings.bloom.radius, Timeofday);
            m_Profile.bloom.settings = Bloom;

            yield return null;
        }
    }

    private IEnumerator ColourGradingTransition()
    {
        // Blends the basic block, each channel mixer row and each component of the linear and log
        // colour wheels. Settings that are not blended, such as the tonemapper, the curves and the
        // wheel mode, stay as in the night profile.
        ColorGradingModel.Settings grade = night.colorGrading.settings;
        while (called)
        {
            grade.basic.postExposure = Mathf.Lerp(night.colorGrading.settings.basic.postExposure, day.colorGrading.settings.basic.postExposure, Timeofday);
            grade.basic.temperature = Mathf.Lerp(night.colorGrading.settings.basic.temperature, day.colorGrading.settings.basic.temperature, Timeofday);
            grade.basic.tint = Mathf.Lerp(night.colorGrading.settings.basic.tint, day.colorGrading.settings.basic.tint, Timeofday);
            grade.basic.hueShift = Mathf.Lerp(night.colorGrading.settings.basic.hueShift, day.colorGrading.settings.basic.hueShift, Timeofday);
            grade.basic.saturation = Mathf.Lerp(night.colorGrading.settings.basic.saturation, day.colorGrading.settings.basic.saturation, Timeofday);
            grade.basic.contrast = Mathf.Lerp(night.colorGrading.settings.basic.contrast, day.colorGrading.settings.basic.contrast, Timeofday);
            //Change the Red Channel
            grade.channelMixer.red.x = Mathf.Lerp(night.colorGrading.settings.channelMixer.red.x, day.colorGrading.settings.channelMixer.red.x, Timeofday);
            grade.channelMixer.red.y = Mathf.Lerp(night.colorGrading.settings.channelMixer.red.y, day.colorGrading.settings.channelMixer.red.y, Timeofday);
            grade.channelMixer.red.z = Mathf.Lerp(night.colorGrading.settings.channelMixer.red.z, day.colorGrading.settings.channelMixer.red.z, Timeofday);
            //Change the Green Channel
            grade.channelMixer.green.x = Mathf.Lerp(night.colorGrading.settings.channelMixer.green.x, day.colorGrading.settings.channelMixer.green.x, Timeofday);
            grade.channelMixer.green.y = Mathf.Lerp(night.colorGrading.settings.channelMixer.green.y, day.colorGrading.settings.channelMixer.green.y, Timeofday);
            grade.channelMixer.green.z = Mathf.Lerp(night.colorGrading.settings.channelMixer.green.z, day.colorGrading.settings.channelMixer.green.z, Timeofday);
            //Change the Blue Channel
            grade.channelMixer.blue.x = Mathf.Lerp(night.colorGrading.settings.channelMixer.blue.x, day.colorGrading.settings.channelMixer.blue.x, Timeofday);
            grade.channelMixer.blue.y = Mathf.Lerp(night.colorGrading.settings.channelMixer.blue.y, day.colorGrading.settings.channelMixer.blue.y, Timeofday);
            grade.channelMixer.blue.z = Mathf.Lerp(night.colorGrading.settings.channelMixer.blue.z, day.colorGrading.settings.channelMixer.blue.z, Timeofday);
            //Lift
            grade.colorWheels.linear.lift.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.a, day.colorGrading.settings.colorWheels.linear.lift.a, Timeofday);
            grade.colorWheels.linear.lift.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.b, day.colorGrading.settings.colorWheels.linear.lift.b, Timeofday);
            grade.colorWheels.linear.lift.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.r, day.colorGrading.settings.colorWheels.linear.lift.r, Timeofday);
            grade.colorWheels.linear.lift.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.g, day.colorGrading.settings.colorWheels.linear.lift.g, Timeofday);
            //Gamma
            grade.colorWheels.linear.gamma.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.a, day.colorGrading.settings.colorWheels.linear.gamma.a, Timeofday);
            grade.colorWheels.linear.gamma.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.b, day.colorGrading.settings.colorWheels.linear.gamma.b, Timeofday);
            grade.colorWheels.linear.gamma.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.r, day.colorGrading.settings.colorWheels.linear.gamma.r, Timeofday);
            grade.colorWheels.linear.gamma.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.g, day.colorGrading.settings.colorWheels.linear.gamma.g, Timeofday);
            //Gain
            grade.colorWheels.linear.gain.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.a, day.colorGrading.settings.colorWheels.linear.gain.a, Timeofday);
            grade.colorWheels.linear.gain.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.b, day.colorGrading.settings.colorWheels.linear.gain.b, Timeofday);
            grade.colorWheels.linear.gain.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.r, day.colorGrading.settings.colorWheels.linear.gain.r, Timeofday);
            grade.colorWheels.linear.gain.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.g, day.colorGrading.settings.colorWheels.linear.gain.g, Timeofday);
            //Slope
            grade.colorWheels.log.slope.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.a, day.colorGrading.settings.colorWheels.log.slope.a, Timeofday);
            grade.colorWheels.log.slope.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.b, day.colorGrading.settings.colorWheels.log.slope.b, Timeofday);
            grade.colorWheels.log.slope.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.r, day.colorGrading.settings.colorWheels.log.slope.r, Timeofday);
            grade.colorWheels.log.slope.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.g, day.colorGrading.settings.colorWheels.log.slope.g, Timeofday);
            //Power
            grade.colorWheels.log.power.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.a, day.colorGrading.settings.colorWheels.log.power.a, Timeofday);
            grade.colorWheels.log.power.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.b, day.colorGrading.settings.colorWheels.log.power.b, Timeofday);
            grade.colorWheels.log.power.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.r, day.colorGrading.settings.colorWheels.log.power.r, Timeofday);
            grade.colorWheels.log.power.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.g, day.colorGrading.settings.colorWheels.log.power.g, Timeofday);
            //Offset
            grade.colorWheels.log.offset.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.a, day.colorGrading.settings.colorWheels.log.offset.a, Timeofday);
            grade.colorWheels.log.offset.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.b, day.colorGrading.settings.colorWheels.log.offset.b, Timeofday);
            grade.colorWheels.log.offset.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.r, day.colorGrading.settings.colorWheels.log.offset.r, Timeofday);
            grade.colorWheels.log.offset.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.g, day.colorGrading.settings.colorWheels.log.offset.g, Timeofday);
            // Assigned once, after all fields are set, so a frame shows either the whole new grade
            // or the old one.
            m_Profile.colorGrading.settings = grade;

            yield return null;
        }
    }

    private IEnumerator ChromaticAbberationTransition()
    {
        // Only the aberration intensity is blended.
        ChromaticAberrationModel.Settings chroma = night.chromaticAberration.settings;
        while (called)
        {

            chroma.intensity = Mathf.Lerp(night.chromaticAberration.settings.intensity, day.chromaticAberration.settings.intensity, Timeofday);
            m_Profile.chromaticAberration.settings = chroma;
            yield return null;
        }
    }

    private IEnumerator GrainTransition()
    {
        // Only the grain intensity is blended; the other grain settings stay as in the night
        // profile.
        GrainModel.Settings grain = night.grain.settings;
        while (called)

        {

            grain.intensity = Mathf.Lerp(night.grain.settings.intensity, day.grain.settings.intensity, Timeofday);
            m_Profile.grain.settings = grain;

            yield return null;
        }
    }

    private IEnumerator VignetteTransition()
    {
        // Color.Lerp blends the vignette colour channel by channel with the same clamped factor as
        // the other fields.
        VignetteModel.Settings vignette = night.vignette.settings;
        while (called)
        {

            vignette.color = Color.Lerp(night.vignette.settings.color, day.vignette.settings.color, Timeofday);
            vignette.intensity = Mathf.Lerp(night.vignette.settings.intensity, day.vignette.settings.intensity, Timeofday);
            vignette.smoothness = Mathf.Lerp(night.vignette.settings.smoothness, day.vignette.settings.smoothness, Timeofday);
            vignette.roundness = Mathf.Lerp(night.vignette.settings.roundness, day.vignette.settings.roundness, Timeofday);
            m_Profile.vignette.settings = vignette;

            yield return null;
        }
    }

    private IEnumerator endGameAmbientOcclusionTransition()
    {
        // End-game twin of AmbientOcclusionTransition: it also starts from night, but its target
        // is the endGame profile, so Timeofday 1 gives the end-game look.
        AmbientOcclusionModel.Settings ambient = night.ambientOcclusion.settings;
        while (called)
        {

            ambient.intensity = Mathf.Lerp(night.ambientOcclusion.settings.intensity, endGame.ambientOcclusion.settings.intensity, Timeofday);
            ambient.radius = Mathf.Lerp(night.ambientOcclusion.settings.radius, endGame.ambientOcclusion.settings.radius, Timeofday);
            m_Profile.ambientOcclusion.settings = ambient;
            yield return null;
        }
    }

    private IEnumerator endGameMotionBlurTransition()
    {
        // Same motion blur blend as the day version, aimed at the endGame profile.
        MotionBlurModel.Settings blur = night.motionBlur.settings;
        while (called)
        {

            blur.shutterAngle = Mathf.Lerp(night.motionBlur.settings.shutterAngle, endGame.motionBlur.settings.shutterAngle, Timeofday);
            blur.frameBlending = Mathf.Lerp(night.motionBlur.settings.frameBlending, endGame.motionBlur.settings.frameBlending, Timeofday);
            m_Profile.motionBlur.settings = blur;
            yield return null;
        }
    }

    private IEnumerator endGameEyeAdaptionTransition()
    {
        // Same eye adaptation blend as the day version, aimed at the endGame profile.
        EyeAdaptationModel.Settings eye = night.eyeAdaptation.settings;
        while (called)
        {

            eye.minLuminance = Mathf.Lerp(night.eyeAdaptation.settings.minLuminance, endGame.eyeAdaptation.settings.minLuminance, Timeofday);
            eye.maxLuminance = Mathf.Lerp(night.eyeAdaptation.settings.maxLuminance, endGame.eyeAdaptation.settings.maxLuminance, Timeofday);
            eye.keyValue = Mathf.Lerp(night.eyeAdaptation.settings.keyValue, endGame.eyeAdaptation.settings.keyValue, Timeofday);
            m_Profile.eyeAdaptation.settings = eye;
            yield return null;
        }
    }

    private IEnumerator endGameBloomTransition()
    {
        // Same bloom blend as the day version, aimed at the endGame profile.
        BloomModel.Settings Bloom = night.bloom.settings;

        while (called)
        {

            Bloom.bloom.intensity = Mathf.Lerp(night.bloom.settings.bloom.intensity, endGame.bloom.settings.bloom.intensity, Timeofday);
            Bloom.bloom.threshold = Mathf.Lerp(night.bloom.settings.bloom.threshold, endGame.bloom.settings.bloom.threshold, Timeofday);
            Bloom.bloom.softKnee = Mathf.Lerp(night.bloom.settings.bloom.softKnee, endGame.bloom.settings.bloom.softKnee, Timeofday);
            Bloom.bloom.radius = Mathf.Lerp(night.bloom.settings.bloom.radius, endGame.bloom.settings.bloom.radius, Timeofday);
            m_Profile.bloom.settings = Bloom;

            yield return null;
        }
    }

    private IEnumerator endGameColourGradingTransition()
    {
        // Same colour grading blend as the day version, field for field, aimed at the endGame
        // profile.
        ColorGradingModel.Settings grade = night.colorGrading.settings;
        while (called)
        {
            grade.basic.postExposure = Mathf.Lerp(night.colorGrading.settings.basic.postExposure, endGame.colorGrading.settings.basic.postExposure, Timeofday);
            grade.basic.temperature = Mathf.Lerp(night.colorGrading.settings.basic.temperature, endGame.colorGrading.settings.basic.temperature, Timeofday);
            grade.basic.tint = Mathf.Lerp(night.colorGrading.settings.basic.tint, endGame.colorGrading.settings.basic.tint, Timeofday);
            grade.basic.hueShift = Mathf.Lerp(night.colorGrading.settings.basic.hueShift, endGame.colorGrading.settings.basic.hueShift, Timeofday);
            grade.basic.saturation = Mathf.Lerp(night.colorGrading.settings.basic.saturation, endGame.colorGrading.settings.basic.saturation, Timeofday);
            grade.basic.contrast = Mathf.Lerp(night.colorGrading.settings.basic.contrast, endGame.colorGrading.settings.basic.contrast, Timeofday);
            //Change the Red Channel
            grade.channelMixer.red.x = Mathf.Lerp(night.colorGrading.settings.channelMixer.red.x, endGame.colorGrading.settings.channelMixer.red.x, Timeofday);
            grade.channelMixer.red.y = Mathf.Lerp(night.colorGrading.settings.channelMixer.red.y, endGame.colorGrading.settings.channelMixer.red.y, Timeofday);
            grade.channelMixer.red.z = Mathf.Lerp(night.colorGrading.settings.channelMixer.red.z, endGame.colorGrading.settings.channelMixer.red.z, Timeofday);
            //Change the Green Channel
            grade.channelMixer.green.x = Mathf.Lerp(night.colorGrading.settings.channelMixer.green.x, endGame.colorGrading.settings.channelMixer.green.x, Timeofday);
            grade.channelMixer.green.y = Mathf.Lerp(night.colorGrading.settings.channelMixer.green.y, endGame.colorGrading.settings.channelMixer.green.y, Timeofday);
            grade.channelMixer.green.z = Mathf.Lerp(night.colorGrading.settings.channelMixer.green.z, endGame.colorGrading.settings.channelMixer.green.z, Timeofday);
            //Change the Blue Channel
            grade.channelMixer.blue.x = Mathf.Lerp(night.colorGrading.settings.channelMixer.blue.x, endGame.colorGrading.settings.channelMixer.blue.x, Timeofday);
            grade.channelMixer.blue.y = Mathf.Lerp(night.colorGrading.settings.channelMixer.blue.y, endGame.colorGrading.settings.channelMixer.blue.y, Timeofday);
            grade.channelMixer.blue.z = Mathf.Lerp(night.colorGrading.settings.channelMixer.blue.z, endGame.colorGrading.settings.channelMixer.blue.z, Timeofday);
            //Lift
            grade.colorWheels.linear.lift.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.a, endGame.colorGrading.settings.colorWheels.linear.lift.a, Timeofday);
            grade.colorWheels.linear.lift.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.b, endGame.colorGrading.settings.colorWheels.linear.lift.b, Timeofday);
            grade.colorWheels.linear.lift.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.r, endGame.colorGrading.settings.colorWheels.linear.lift.r, Timeofday);
            grade.colorWheels.linear.lift.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.lift.g, endGame.colorGrading.settings.colorWheels.linear.lift.g, Timeofday);
            //Gamma
            grade.colorWheels.linear.gamma.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.a, endGame.colorGrading.settings.colorWheels.linear.gamma.a, Timeofday);
            grade.colorWheels.linear.gamma.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.b, endGame.colorGrading.settings.colorWheels.linear.gamma.b, Timeofday);
            grade.colorWheels.linear.gamma.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.r, endGame.colorGrading.settings.colorWheels.linear.gamma.r, Timeofday);
            grade.colorWheels.linear.gamma.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gamma.g, endGame.colorGrading.settings.colorWheels.linear.gamma.g, Timeofday);
            //Gain
            grade.colorWheels.linear.gain.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.a, endGame.colorGrading.settings.colorWheels.linear.gain.a, Timeofday);
            grade.colorWheels.linear.gain.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.b, endGame.colorGrading.settings.colorWheels.linear.gain.b, Timeofday);
            grade.colorWheels.linear.gain.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.r, endGame.colorGrading.settings.colorWheels.linear.gain.r, Timeofday);
            grade.colorWheels.linear.gain.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.linear.gain.g, endGame.colorGrading.settings.colorWheels.linear.gain.g, Timeofday);
            //Slope
            grade.colorWheels.log.slope.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.a, endGame.colorGrading.settings.colorWheels.log.slope.a, Timeofday);
            grade.colorWheels.log.slope.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.b, endGame.colorGrading.settings.colorWheels.log.slope.b, Timeofday);
            grade.colorWheels.log.slope.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.r, endGame.colorGrading.settings.colorWheels.log.slope.r, Timeofday);
            grade.colorWheels.log.slope.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.slope.g, endGame.colorGrading.settings.colorWheels.log.slope.g, Timeofday);
            //Power
            grade.colorWheels.log.power.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.a, endGame.colorGrading.settings.colorWheels.log.power.a, Timeofday);
            grade.colorWheels.log.power.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.b, endGame.colorGrading.settings.colorWheels.log.power.b, Timeofday);
            grade.colorWheels.log.power.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.r, endGame.colorGrading.settings.colorWheels.log.power.r, Timeofday);
            grade.colorWheels.log.power.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.power.g, endGame.colorGrading.settings.colorWheels.log.power.g, Timeofday);
            //Offset
            grade.colorWheels.log.offset.a = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.a, endGame.colorGrading.settings.colorWheels.log.offset.a, Timeofday);
            grade.colorWheels.log.offset.b = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.b, endGame.colorGrading.settings.colorWheels.log.offset.b, Timeofday);
            grade.colorWheels.log.offset.r = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.r, endGame.colorGrading.settings.colorWheels.log.offset.r, Timeofday);
            grade.colorWheels.log.offset.g = Mathf.Lerp(night.colorGrading.settings.colorWheels.log.offset.g, endGame.colorGrading.settings.colorWheels.log.offset.g, Timeofday);
            m_Profile.colorGrading.settings = grade;

            yield return null;
        }
    }

    private IEnumerator endGameChromaticAbberationTransition()
    {
        // Same chromatic aberration blend, aimed at the endGame profile.
        ChromaticAberrationModel.Settings chroma = night.chromaticAberration.settings;
        while (called)
        {

            chroma.intensity = Mathf.Lerp(night.chromaticAberration.settings.intensity, endGame.chromaticAberration.settings.intensity, Timeofday);
            m_Profile.chromaticAberration.settings = chroma;
            yield return null;
        }
    }

    private IEnumerator endGameGrainTransition()
    {
        // Same grain blend, aimed at the endGame profile.
        GrainModel.Settings grain = night.grain.settings;
        while (called)

        {

            grain.intensity = Mathf.Lerp(night.grain.settings.intensity, endGame.grain.settings.intensity, Timeofday);
            m_Profile.grain.settings = grain;

            yield return null;
        }
    }

    private IEnumerator endGameVignetteTransition()
    {
        // Same vignette blend, aimed at the endGame profile; it runs until MasterTransition clears
        // called.
        VignetteModel.Settings vignette = night.vignette.settings;
        while (called)
        {

            vignette.color = Color.Lerp(night.vignette.settings.color, endGame.vignette.settings.color, Timeofday);
            vignette.intensity = Mathf.Lerp(night.vignette.settings.intensity, endGame.vignette.settings.intensity, Timeofday);
            vignette.smoothness = Mathf.Lerp(night.vignette.settings.smoothness, endGame.vignette.settings.smoothness, Timeofday);
            vignette.roundness = Mathf.Lerp(night.vignette.settings.roundness, endGame.vignette.settings.roundness, Timeofday);
            m_Profile.vignette.settings = vignette;
            yield return null;
        }
    }
}
