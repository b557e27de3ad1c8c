/*
 * Runs the farm scene's click-driven control loop. Each frame, Update raycasts a left click and
 * routes it, by the hit object's tag, to a handler. The handler steers the player's NavMeshAgent
 * and starts coroutines on the clicked object's own components. The shared interacting flag gates
 * input: while it is set, clicks can only break out of cheese stirring or milking, and the house,
 * door and IK coroutines set and clear it around their sequences. WalkToHouse, IkBlend and
 * WalkToDoor chain together to walk the player in or out through the door with a hand reaching for
 * the handle, and going in at goat bedtime runs the night through to morning. Carried items are
 * tracked by has* flags, DelayedDropObjects empties the player's hands before a new item is taken,
 * and day-specific rules read the saved day count from PlayerPrefs.
 */
using UnityEngine.AI;
using RootMotion.FinalIK;
using BehaviorDesigner.Runtime;
using UnityEngine;
using System.Collections;

/// <summary>
/// Start expects scene objects tagged Player, House, Gate, Cheese Maker, Watering Can, Chicken
/// House and Letter Canvas, and objects named Sun Pivot, Helper Text and Cover Image; it looks them
/// up once and caches their components.
/// </summary>
public class GameManager : MonoBehaviour {

    
    HelperText helperText;
    public bool cheatsOn;
    /// <summary>
    /// Seconds since Start, summed from Time.deltaTime in Update; timeinmins is the same clock
    /// divided by 60.
    /// </summary>
    public float time;
    public float timeinmins;
    /// <summary>
    /// Loaded once in Start; the day checks further down read PlayerPrefs directly rather than this
    /// field.
    /// </summary>
    public int dayCount;
    public float bucketMax;
    GameObject player;
    GameObject goat;
    GameObject house;
    GameObject gate;
    GameObject cheeseMaker;
    GameObject shopkeeper;
    GameObject wateringCan;
    /// <summary>
    /// The object from the most recent tagged click; DropBucket needs it to be set and to carry a
    /// Rigidbody, and clears it afterwards.
    /// </summary>
    public GameObject interactObject;
    /// <summary>
    /// While true, Update ignores ordinary clicks; the house, door and IK coroutines set it and
    /// clear it when their sequences end.
    /// </summary>
    public bool interacting;
    public bool milking;
    public GameObject windows;
    PickUp pickup;

    Letters lettersManager;

    NavMeshAgent playerAgent;
    Behavior playerBehaviour;
    Transform playerTransform;
    public InteractionSystem interactionSystem;
    FullBodyBipedEffector[] effectors;
    FullBodyBipedIK ik;
    public Transform doorHandle;

    Goat goatManager;
    Lady playerManager;
    Shopkeeper shopkeeperManager;

    NavMeshAgent goatAgent;
    Behavior goatBehaviour;
    Transform goatTransform;
    Transform houseTransform;
    Transform shopkeeperTransform;
    Animator gateAnimator;
    Animator cheeseMakerAnimator;
    Animator houseAnimator;
    Animator shopkeeperAnimator;
    FadeIn fadeIn;
    /// <summary>
    /// Filled from a clicked goat's LocationTargetIdentifier children; GoatClick reads indexes 0
    /// and 1, so each goat needs at least two markers.
    /// </summary>
    LocationTargetIdentifier[] goatLocationArray = new LocationTargetIdentifier[2];
    Transform targetLocation;
    CheeseInteract cheeseInteract;
    sunRotate sunRotate;
    ChickenHouse chickenHouse;
    EggBasket eggBasket;
    /// <summary>
    /// Set on every goat click and used by Update to break out of milking, so milking relies on the
    /// last clicked goat being the one milked.
    /// </summary>
    GameObject lastClickedGoat;
    /// <summary>
    /// While true, the blend-out in IkBlend leaves interacting set, so the bedtime sequence in
    /// WalkToHouse keeps input blocked until morning.
    /// </summary>
    bool iKInteractBlocker;
    public ParticleSystem houseSmoke;
    public Transform houseEntryTransform;
    public Transform houseInteriorTransform;
    public Transform houseOpenDoorTransform;
    public Transform houseExitTransform;
    AudioSource audioSource;
    public InteractionControl interactionControl;
    public AudioClip aha;
    public AudioClip pop;
    public AudioClip button;
    public AudioClip spurt;
    public AudioClip click;
    public AudioSource successfulClick;
    public AudioSource unsuccessfulClick;
    public Transform shoppingLocation;
    public bool hasLetter;
    public int letters;
    public float milkCollected;
    public float interestTime;
    public float timeSincelastclick;
    public bool clickedGoat;
    public float foodValue;
    public bool holding;
    public bool hasBucket;

    public bool inHouse;
    public bool hasBasket;
    /// <summary>
    /// Toggled by PlayerClick to show or hide the player's icons.
    /// </summary>
    public bool speachBubble;
    public GameObject milkBucket;
    public bool hasEaten;
    public bool hasStick;
    public bool hasWatered;
    public bool hasWateringCan;
    public bool walkingToHouse; 
    public bool hasWaterInCan;
    public bool goatHasDiedToday;

    /// <summary>
    /// Reads the saved day, move speed and letter count from PlayerPrefs, falling back to zero or
    /// the agent's current speed, then caches scene references and resets the per-day flags.
    /// </summary>
    void Start () {
        time = 0;
        timeinmins = 0;
        if (PlayerPrefs.HasKey(PlayerPrefsController.dayCount)) { dayCount = PlayerPrefs.GetInt(PlayerPrefsController.dayCount); }
        else { dayCount = 0; }
		player = GameObject.FindGameObjectWithTag ("Player");
		house = GameObject.FindGameObjectWithTag ("House");
		gate = GameObject.FindGameObjectWithTag ("Gate");
		cheeseMaker = GameObject.FindGameObjectWithTag ("Cheese Maker");
        wateringCan = GameObject.FindGameObjectWithTag("Watering Can");
        playerAgent = player.GetComponent<NavMeshAgent>();
        if (PlayerPrefs.HasKey(PlayerPrefsController.playerMoveSpeed)) { playerAgent.speed = PlayerPrefs.GetFloat(PlayerPrefsController.playerMoveSpeed); }
        else { playerAgent.speed = playerAgent.speed; }
        playerTransform = player.GetComponent<Transform>();
		playerBehaviour = player.GetComponent<Behavior>();
        playerManager = player.GetComponent<Lady> ();
		houseTransform = house.GetComponent<Transform> ();
		houseAnimator = house.GetComponent<Animator> ();
		gateAnimator = gate.GetComponent<Animator> ();
		cheeseMakerAnimator = cheeseMaker.GetComponent<Animator> ();
		// Set the animator to the pile so the cheese has disappeared at startup
		cheeseMakerAnimator.SetInteger ("Phase", 2);
		cheeseInteract = cheeseMaker.GetComponent<CheeseInteract> ();
		chickenHouse = GameObject.FindGameObjectWithTag ("Chicken House").GetComponent<ChickenHouse>();
        lastClickedGoat = null;
        audioSource = GetComponent<AudioSource>();
        sunRotate = GameObject.Find("Sun Pivot").GetComponent<sunRotate>();
        // The egg basket is only looked up before day 11, so from then on eggBasket stays null;
        // the reads of eggBasket below test hasBasket first, and && stops there when it is false.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 11) { eggBasket = GameObject.Find("Egg basket").GetComponent<EggBasket>(); }

        lettersManager = GameObject.FindGameObjectWithTag("Letter Canvas").GetComponent<Letters>();

        // Setup the letters
        if (PlayerPrefs.HasKey(PlayerPrefsController.lettersCount)) { letters = PlayerPrefs.GetInt(PlayerPrefsController.lettersCount); }
        else { letters = 0; }
        // A saved count above zero means a letter is waiting, which PlayerClick uses to decide
        // whether to show the read-letter icon.
        if (letters > 0) { hasLetter = true; }
        else { hasLetter = false; }

        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        milkCollected = 0;
        fadeIn = GameObject.Find("Cover Image").GetComponent<FadeIn>();
        interacting = false;
        ik = player.GetComponent<FullBodyBipedIK>();
        milking = false;
        bucketMax = 100f;
        hasEaten = false;
        // The emission module is a struct wrapper, but setting enabled on it changes the particle
        // system, so the chimney starts without smoke until the player eats.
        ParticleSystem.EmissionModule houseSmokeEmit = houseSmoke.emission;
        houseSmokeEmit.enabled = false;
        hasStick = false;
        hasWatered = false;
        hasWateringCan = false;
        walkingToHouse = false;
        iKInteractBlocker = false;
        hasWaterInCan = false;
        goatHasDiedToday = false;
    }

	/// <summary>
	/// Each frame confines the cursor, advances both clocks, and handles at most one left click.
	/// When not interacting, the click either leaves the house or routes the raycast hit by tag;
	/// when interacting, it may only break out of cheese stirring.
	/// </summary>
	void Update () {
        Cursor.lockState = CursorLockMode.Confined;
        timeinmins += Time.deltaTime / 60;
        time += Time.deltaTime;
        if (!interacting) {
            if (Input.GetMouseButtonDown(0)) {
                // Check for cursor hit
                if (inHouse) {
                    ExitHouse();
                }
                else {
                    // Clicking anywhere else cancels a pending walk to the house, so WalkToHouse
                    // stops before the door sequence. A click on the house gets the flag back below,
                    // for WalkToHouse's own cancel.
                    bool houseWalkPending = walkingToHouse;
                    if(walkingToHouse) { walkingToHouse = false; }                                                              // Force the boolean if the player changes their mind about going to the house
                                                                                                                                // Below is just a bunch of raycasting to identify what interactive object the player has clicked on!
                                                                                                                                // These are different interactions, there are lots!
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    // A click that hits no collider does nothing; only the first collider along
                    // the ray is routed.
                    if (Physics.Raycast(ray, out hit)) {
                        if (hit.transform.CompareTag("Player")) {
                            PlayerClick();
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Goat")) {
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Goat";
                            GoatClick(interactObject);
                            lastClickedGoat = hit.transform.gameObject;
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("House")) {
                            walkingToHouse = houseWalkPending;
                            HouseClick();
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Gate")) {
                            Gate();
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Cheese Maker")) {
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Bucket1")){
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Bucket1";
                            TomatoPlant(interactObject);
                            successfulClick.Play();
                            }
                        else if (hit.transform.CompareTag("Milk Bucket")){
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Milk Bucket";
                            MilkBucket(interactObject);
                            successfulClick.Play();
                            }
                        else if (hit.transform.CompareTag("Big Bucket")) {
                            interactObject = hit.transform.gameObject;
                            BigBucket(interactObject);
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("The Entertainer")) {
                            interactObject = hit.transform.gameObject;
                            TheEntertainer(interactObject);
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Chicken House")) {
                            ChickenHouse();
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Egg Basket")) {
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Egg Basket";
                            EggBasket(interactObject);
                            successfulClick.Play();
                        }
                        else if(hit.transform.CompareTag("Stick")) {
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Stick";
                            Stick(interactObject);
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Watering Can")) {
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Watering Can";
                            WateringCan(interactObject);
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Shrine")) {
                            interactObject = hit.transform.gameObject;
                            interactionSystem.targetTag = "Shrine";
                            Shrine(interactObject);
                            successfulClick.Play();
                        }
                        else if (hit.transform.CompareTag("Speach Bubble")) { return; }
                        else if (hit.transform.CompareTag("Well")) {
                            interactObject = hit.transform.gameObject;
                            Well(interactObject);
                            successfulClick.Play();
                        }
                        else {
                            // Any hit whose tag is not listed above counts as ground and becomes
                            // the player's walk target.
                            GroundClick(hit);
                        }
                        // Any click except one on the gate cancels a pending walk toward the gate
                        // by clearing OpenGate.walkingtowards; the gate is found by name on each
                        // click.
                        if (!hit.transform.CompareTag("Gate")) { if(GameObject.Find("Gate").GetComponent<OpenGate>().walkingtowards) { GameObject.Find("Gate").GetComponent<OpenGate>().walkingtowards = false; } }
                                
                    }   // End of raycast
                }
            }
        }
        else 
        {
            // Clicks are ignored while the letter overlay is fading in or out, so dismissing a
            // letter does not also end the stirring.
            if (cheeseInteract.stirringCheese && interacting && Input.GetMouseButtonDown(0) && lettersManager.fadeOut == false && lettersManager.fadeIn == false) {
                StartCoroutine(cheeseInteract.BreakOut());
            }
        }
        // This sits outside the interacting branch, so a click while milking breaks out whatever
        // interacting holds; it targets lastClickedGoat, which must still be the goat being
        // milked.
        if (milking && Input.GetMouseButtonDown(0) && lettersManager.fadeOut == false && lettersManager.fadeIn == false) {
            StartCoroutine(lastClickedGoat.GetComponent<Goat>().BreakOut());
        }
	}


    /// <summary>
    /// Toggles the player's icons. The first click shows call-goats, plus read-letter when a letter
    /// is waiting; the next click starts IconOff on both, whether or not the letter icon was shown.
    /// </summary>
    public void PlayerClick() {
        if (!speachBubble) {
            speachBubble = true;
            player.GetComponent<CallGoatsMouseOverIcon>().Speach();
            if (hasLetter == true) {player.GetComponent<ReadLetterMouseOverIcon>().Speach();}
        }
        else {
            speachBubble = false;
            StartCoroutine(player.GetComponent<CallGoatsMouseOverIcon>().IconOff());
            StartCoroutine(player.GetComponent<ReadLetterMouseOverIcon>().IconOff());
        }
    }

    /// <summary>
    /// Checks run in order: a dead goat is buried, a hungry goat only shows text, and outside goat
    /// bedtime the goat is stopped and then milked or walked. At goat bedtime a click on a live,
    /// fed goat does nothing.
    /// </summary>
    public void GoatClick(GameObject goat) {
        if (goat.GetComponent<Goat>().dead == true) {
            StartCoroutine(goat.GetComponent<Goat>().BuryGoat());
        }
        else if(goat.GetComponent<Goat>().hungry == true) {
            // From day 9 on, a hungry goat shows the spooked text instead of the eating hint.
            if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 9) { StartCoroutine(helperText.ShowHelpText("The goat looks spooked...", 3f)); }
            else { StartCoroutine(helperText.ShowHelpText("Should let the goat eat first...", 3f)); }
        }
        else if (NightTimeSetter.GetGoatBedTime() == false) {
            // Day 9 shows the spooked text and returns before the goat is stopped; day 10 shows
            // the weak text but carries on.
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9) { StartCoroutine(helperText.ShowHelpText("The goat looks spooked...", 3f)); return; }
            else if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10) { StartCoroutine(helperText.ShowHelpText("The goat looks weak...", 3f)); }
            StartCoroutine(goat.GetComponent<Goat>().Stop());
			if(hasBucket == true){
                // With a bucket on day 10 the goat is stopped but never milked. On other days,
                // milk must reach 100: at 80, for example, any shown help text is hidden and
                // replaced by the not-ready message.
                if  (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10) { } // Do nothing
                else if (goat.GetComponent<Goat>().milk < 100) {
                    StartCoroutine(helperText.HideHelpText(false));
                    StartCoroutine(helperText.ShowHelpText("Goat not ready to be milked yet", 3));
                }
                else {                                                                                                  // Goat is ready so it goes to the markers to be milked
                    if (helperText.timedLerp == true) { StartCoroutine(helperText.HideHelpText(false)); }
                    // Picks the nearer of the goat's first two markers. If marker 1 is 3 units
                    // from the player and marker 0 is 5, the player heads for marker 1.
                    goatLocationArray = goat.GetComponentsInChildren<LocationTargetIdentifier>();
                    Transform firstLocation = goatLocationArray[0].transform;
                    if (Vector3.Distance(playerTransform.position, goatLocationArray[1].transform.position) < Vector3.Distance(playerTransform.position, goatLocationArray[0].transform.position)) { firstLocation = goatLocationArray[1].transform; }
                    playerAgent.SetDestination (firstLocation.position);
                    // The goat coroutine gets the same marker the player walks to, so both meet at
                    // one side of the goat.
                    StartCoroutine (goat.GetComponent<Goat> ().WalkTowardsGoat (firstLocation));
                }
			}
			else {                                                                                                      // Basically the same except we walk the goat instead!
                goatLocationArray = goat.GetComponentsInChildren<LocationTargetIdentifier>();
                Transform firstLocation = goatLocationArray[0].transform;
                if (Vector3.Distance(playerTransform.position, goatLocationArray[1].transform.position) < Vector3.Distance(playerTransform.position, goatLocationArray[0].transform.position)) { firstLocation = goatLocationArray[1].transform; }
                playerAgent.SetDestination (firstLocation.position);
                StartCoroutine (goat.GetComponent<Goat> ().BeginPetGoat (firstLocation));                               // Walks the goat
			}
		}
	}

    public void HouseClick() {
        // Each house click starts a new WalkToHouse. Whether that starts or cancels the walk
        // depends on walkingToHouse, which Update has restored just before this call.
        StartCoroutine(WalkToHouse(houseEntryTransform, 2));
    }

    /// <summary>
    /// Works as a toggle. For example, a first house click sets the flag and starts walking; a
    /// second house click finds the flag restored by Update, clears it, and the first coroutine's
    /// wait loop then exits at its next frame.
    /// </summary>
    public IEnumerator WalkToHouse(Transform targetTransform, float speed) {

        if (walkingToHouse) { walkingToHouse = false; }                                                                 // If a second click cancels the walk to the house
        else {
            walkingToHouse = true;

            // Already inside, nothing happens apart from walkingToHouse staying set.
            if(inHouse) { }
            else {
                // If cheese is being stirred, the walk waits for stirring to end and then takes
                // over input by setting interacting.
                if(cheeseInteract.stirringCheese){
                    while (cheeseInteract.stirringCheese) { yield return null; }
                    interacting = true;
                }
                // Clearing the old path keeps the agent from finishing an earlier goat or ground
                // destination.
                playerAgent.ResetPath();
                playerAgent.SetDestination(houseEntryTransform.transform.position);
                // Without the basket, held items are dropped on the way; with it, nothing is
                // dropped here, so the eggs can be eaten inside.
                if(hasBasket == false) { StartCoroutine(DelayedDropObjects()); }
                // The player must come within 0.5 units of the entry point before the door
                // sequence starts. A click that clears walkingToHouse on the way ends the walk here;
                // at bedtime the night's own call clears it too, and the walk home goes on.
                while (Vector3.Distance(playerTransform.position, houseEntryTransform.position) > 0.5) {
                    if (!walkingToHouse && !NightTimeSetter.GetBedTime()) { yield break; }
                    yield return null;
                }
                // From the door onward, input stays blocked.
                if (interacting == false) { interacting = true; }
                // The player turns toward the entry marker while the left hand blends onto the
                // door handle; IkBlend sets interacting itself and later blends the hand back out.
                StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, houseEntryTransform));
                StartCoroutine(IkBlend(doorHandle, 2, ik.solver.leftHandEffector, ik.solver.leftArmChain, true, 2));
                houseAnimator.SetBool("Open Door", true);
                GameObject.Find("Door Open").GetComponent<AudioSource>().Play();
                // For 1.3 s the agent is halted and no longer moves the transform, so the
                // character stays put at the door while it swings open.
                playerAgent.isStopped = true;
                playerAgent.updatePosition = false;
                yield return new WaitForSeconds(1.3f);
                // The agent then walks inside; after 4 s the door closes and the player counts as
                // indoors.
                playerAgent.SetDestination(houseInteriorTransform.position);
                playerAgent.isStopped = false;
                playerAgent.updatePosition = true;
                yield return new WaitForSeconds(4f);
                houseAnimator.SetBool("Open Door", false);
                StartCoroutine(SoundPlay.Play("Door Close", 2));
                inHouse = true;
                walkingToHouse = false;
                // The lights come on 2.5 s later, unless the day rules in WindowLightsOn hold them
                // off.
                StartCoroutine(WindowLightsOn());
                // Eating needs a carried basket that holds eggs. After a 3 s wait the eating sound
                // plays and the chimney smokes, the eggs are emptied, the smoke stops after 5 s,
                // and hasEaten is set.
                if (hasBasket && eggBasket.hasEggs) {
                    interacting = true;
                    yield return new WaitForSeconds(3f);
                    GameObject.Find("Eating").GetComponent<AudioSource>().Play();
                    ParticleSystem.EmissionModule houseSmokeEmit = houseSmoke.emission;
                    houseSmokeEmit.enabled = true;
                    eggBasket.EmptyEggs();
                    interacting = true;
                    yield return new WaitForSeconds(5f);
                    houseSmokeEmit.enabled = false;
                    hasEaten = true; }
                // Going in at goat bedtime runs the night: undress, lights off, fade, skip to
                // morning, respawn, then release input.
                if (inHouse == true && NightTimeSetter.GetGoatBedTime() == true){
                    iKInteractBlocker = true;                                                                          // This is to make sure the ik interaction is not interuptted while getting undressed in the living room
                    GameObject.Find("Undressed").GetComponent<AudioSource>().Play();
                    yield return new WaitForSeconds (4.5f);
                    StartCoroutine (WindowLightsOff ());
                    StartCoroutine (fadeIn.FadeInCoroutine (false));
                    // Waits until the fade has covered the screen before moving the sun, so the
                    // jump to morning is hidden.
                    while (fadeIn.fadeIn) {
                        yield return null;
                    }
                    sunRotate.Morning();                                                                                // Skips the day

                    // We don't want to start any other goat things on certain days or from sending the player off the edge of the map
                    if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 9 && PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 10 && PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 11) {
                        GameObject.Find("Chicken Spawner").GetComponent<ChickenSpawner>().DisableChickens();                                        // Spawn the chickens
                    }
                    // Unlike the chickens, the goats are still reset on day 9; only days 10 and 11
                    // skip them.
                    if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 10 && PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 11) {
                        GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>().DisableGoats();                                                 // Spawn the goats
                    }

                    // Waits for the whole fade to finish before lifting the IK blocker and giving
                    // input back.
                    while (fadeIn.hasBeenTriggered) {
                        yield return null;
                    }
                    iKInteractBlocker = false;
                    interacting = false;
                }
                else {
                    // Outside bedtime, input returns once the player is indoors, after any meal
                    // above.
                    interacting = false;
                }
            }
        }
    }

    /// <summary>
    /// Ramps an effector's position weight toward or away from a target, holds for waitTime, then
    /// acts on the direction. A blend-in always starts a blend-out toward doorHandle at speed 2
    /// with a one-second hold. A blend-out zeroes the effector and the chain's pull, reach and
    /// push.
    /// </summary>
    public IEnumerator IkBlend(Transform target, float speed, IKEffector limb, FBIKChain chain, bool blendin,float waitTime) {
        interacting = true;
        // Both directions start the effector from zero weight and no target.
        limb.positionWeight = 0;
        limb.target = null;
        float targetLerp = 0;
        if (blendin) {targetLerp = 1;}                                                                                 // Depends on going to or coming out of the house
        float startLerp = 1 - targetLerp;
        float lerp = startLerp;
        float weight = startLerp;
        // The loop ends because lerp is clamped to exactly targetLerp, which makes the inequality
        // false.
        while (lerp != targetLerp) {
            if (blendin) {
                lerp += speed * Time.deltaTime;                                                                       // lerp door handle in
                if (lerp > targetLerp) { lerp = targetLerp; }
                // In both branches weight works out equal to lerp: it rises from 0 to 1 when
                // blending in and falls from 1 to 0 when blending out.
                weight = Mathf.Lerp(startLerp, targetLerp, lerp);
            }
            else {
                lerp -= speed * Time.deltaTime;                                                                       // lerp door handle out
                if (lerp < targetLerp) { lerp = targetLerp; }
                weight = Mathf.Lerp(targetLerp, startLerp, lerp);
            }
            // The target is set before one frame and the weight after the next, so each step spans
            // two frames. At speed 2 and 60 fps a step adds about 0.033, so a full blend takes
            // about 30 steps, roughly one second.
            limb.target = target;
            yield return null;
            limb.positionWeight = weight;
            yield return null;
        }
        yield return new WaitForSeconds(waitTime);
        if (!blendin) {
            // Reset once the animation has finished
            limb.positionWeight = 0;
            limb.target = null;
            chain.pull = 0;
            chain.reach = 0;
            chain.push = 0;
            blendin = true;
            // Input is released only when the bedtime blocker is off and no egg meal is due, since
            // WalkToHouse controls interacting in those cases.
            if (iKInteractBlocker == false) {
                if(hasBasket && eggBasket.hasEggs) { }
                else { interacting = false; }
            }
        }
        else { StartCoroutine(IkBlend(doorHandle, 2f, limb, chain, false, 1f)); }
    }

    /// <summary>
    /// Blocks input and starts the walk out through the door while the window lights switch off.
    /// </summary>
    public void ExitHouse() {
        interacting = true;
        StartCoroutine(WalkToDoor(houseOpenDoorTransform, 2, 2.5f));
        StartCoroutine(WindowLightsOff());
    }

    IEnumerator WalkToDoor(Transform targetTransform, float speed, float waitTime) {
        playerAgent.SetDestination(targetTransform.position);
        // Unlike the walk in, this wait cannot be cancelled; the player must come within 0.75
        // units of the open-door marker.
        while (Vector3.Distance(playerTransform.position, targetTransform.position) > 0.75f) {
            yield return null;
        }
        interacting = true;
        playerAgent.isStopped = true;
        // The agent is paused and stops driving position and rotation, so the manual turn below is
        // not overwritten.
        playerAgent.updatePosition = false;
        playerAgent.updateRotation = false;
        StartCoroutine(IkBlend(doorHandle, 2, ik.solver.rightHandEffector, ik.solver.rightArmChain, true, 2f));
        float lerpValue = 0;
        // lerpValue grows by speed times deltaTime each frame, so at speed 2 and 60 fps the turn
        // ends after about 30 frames, half a second, even if the angles never match exactly.
        while (lerpValue < 1 && playerTransform.localEulerAngles != targetTransform.localEulerAngles) {
            lerpValue += speed * Time.deltaTime;
            playerTransform.localEulerAngles = Vector3.Lerp(playerTransform.localEulerAngles, targetTransform.localEulerAngles, lerpValue);
            yield return null;
        }
        GameObject.Find("Door Open").GetComponent<AudioSource>().Play();
        houseAnimator.SetBool("Open Door", true);
        // The door stays open for waitTime, 2.5 s when called from ExitHouse, before the agent
        // resumes toward the exit marker.
        yield return new WaitForSeconds(waitTime);
        playerAgent.isStopped = false;
        playerAgent.updatePosition = true;
        playerAgent.updateRotation = true;
        playerAgent.SetDestination(houseExitTransform.position);
        yield return new WaitForSeconds(2f);
        houseAnimator.SetBool("Open Door", false);
        StartCoroutine(SoundPlay.Play("Door Close", 2));
        // Only after the door closes does the player count as outside and get input back.
        inHouse = false; interacting = false; 
    }

    public void Gate() {
        StartCoroutine(GameObject.Find("Gate").GetComponent<OpenGate>().OpenGateInteract());
    }
    public void Shrine(GameObject interactObject) {
        StartCoroutine(DelayedDropObjects());
        StartCoroutine(interactObject.GetComponent<Shrine>().ShrineInteract());
    }
    /// <summary>
    /// Three cases. If not holding and more than 2 units away, the player walks to the object's
    /// marker and then interacts. If not holding and near, the interaction happens at once. If
    /// holding, this object is dropped, with PickUp.Drop started only when that component exists.
    /// </summary>
    public void PickUp(GameObject interactObject) {
        if (Vector3.Distance(interactObject.transform.position, playerTransform.position) > 2 && holding == false) {
            playerAgent.SetDestination(interactObject.GetComponentInChildren<LocationTargetIdentifier>().transform.position);
            StartCoroutine(interactionControl.WalkInteract(interactObject));
        }
        else if (holding == false) { StartCoroutine(interactionControl.Interact(interactObject)); }
        else { 
            if(interactObject.GetComponent<PickUp>() != null) { StartCoroutine(interactObject.GetComponent<PickUp>().Drop()); }
            interactionControl.Drop(interactObject); }
    }
    public void MilkBucket(GameObject interactObject) {
        // The bucket, watering can, egg basket and stick share this pattern: if the item is not
        // held, all held items are dropped, the player walks to it and its own component runs the
        // pickup. Otherwise the stored milkBucket object is dropped, not the clicked one.
        if (hasBucket == false) {
           StartCoroutine(DelayedDropObjects());
            playerAgent.SetDestination(interactObject.transform.position);
            StartCoroutine(interactObject.GetComponent<MilkBucket>().pickUpBucket(interactObject));
        }
        else { interactionControl.Drop(milkBucket); }
    }
    public void WateringCan(GameObject interactObject) {
        if (hasWateringCan == false) {
            StartCoroutine(DelayedDropObjects());
            playerAgent.SetDestination(interactObject.transform.position);
            StartCoroutine(interactObject.GetComponent<WateringCan>().pickUpCan(interactObject));
        }
        else { interactionControl.Drop(wateringCan); }
    }
    public void RunDrop() {
        StartCoroutine(DelayedDropObjects());
    }
    /// <summary>
    /// Drops each carried item in the order basket, stick, bucket, watering can, waiting one frame
    /// after each of the first three so the drops fall in separate frames.
    /// </summary>
    public IEnumerator DelayedDropObjects() {
        if (hasBasket) {
            // While walking home with the basket, the whole coroutine ends here, so none of the
            // carried items is dropped.
            if (walkingToHouse) { yield break; }
            // Items are found by name on each call, so the scene must keep these object names.
            GameObject basketObject = GameObject.Find("Egg basket");
            interactionControl.Drop(basketObject);
            StartCoroutine(basketObject.GetComponent<PickUp>().RemovePose());
            yield return null;
        }
        if (hasStick) {
            GameObject stickObject = GameObject.Find("Stick");
            interactionControl.Drop(stickObject);
            StartCoroutine(stickObject.GetComponent<PickUp>().RemovePose());
            yield return null; }
        if (hasBucket) { interactionControl.Drop(milkBucket); yield return null; }
        if (hasWateringCan) {
            GameObject wateringCanObject = GameObject.Find("Watering Can");
            interactionControl.Drop(wateringCanObject);
            StartCoroutine(wateringCanObject.GetComponent<PickUp>().RemovePose()); }
    }
    /// <summary>
    /// The first click walks to the cheese maker. Once cheese making has begun, a click continues
    /// only when the milk is ready and is otherwise ignored.
    /// </summary>
    public void BigBucket(GameObject interactObject) {
        if (cheeseInteract.makingCheese == false) {
            StartCoroutine(cheeseInteract.WalkToCheese());
        }
        else if (cheeseInteract.milkReady == true) {
            StartCoroutine(cheeseInteract.MakeCheese(false));
        }
        else { return; }
    }
    public void TheEntertainer(GameObject interactObject) {
        StartCoroutine(interactObject.GetComponent<Shopkeeper>().Interact());
    }
    public void ChickenHouse() {
        StartCoroutine(chickenHouse.ChickenHouseInteract());
    }
    public void EggBasket(GameObject interactObject) {
        if (hasBasket == false) {
            StartCoroutine(DelayedDropObjects());
            playerAgent.SetDestination(interactObject.transform.position);
            StartCoroutine(interactObject.GetComponent<EggBasket>().pickUpBasket(interactObject));
        }
        else {
            interactionControl.Drop(interactObject);
            StartCoroutine(interactObject.GetComponent<PickUp>().RemovePose());
        }
    }
    public void TomatoPlant(GameObject interactObject) {
        StartCoroutine(interactObject.GetComponent<TomatoPlantInteract>().Interact(interactObject));
    }
    public void Stick(GameObject interactObject) {
        if (hasStick == false) {
            StartCoroutine(DelayedDropObjects());
            playerAgent.SetDestination(interactObject.transform.position);
            StartCoroutine(interactObject.GetComponent<StickInteract>().PickUpStick(interactObject));
        }
        else if (hasStick == true) {
            interactionControl.Drop(interactObject);
            StartCoroutine(interactObject.GetComponent<PickUp>().RemovePose());
        }
    }
    public void Well(GameObject wellObject) {
        wellObject.GetComponent<WellController>().Interact();
    }

    public void GroundClick(RaycastHit hit) {
        audioSource.clip = click;
        audioSource.Play();
        // Clearing isStopped lets a ground click move the player even after a door sequence left
        // the agent halted.
        playerAgent.isStopped = false;
        playerAgent.SetDestination(hit.point);
    }
    /// <summary>
    /// Releases the held bucket: the drop coroutine starts, physics resumes on both the bucket and
    /// interactObject, the interaction system resumes, and the carry state is cleared.
    /// interactObject must be set when this runs.
    /// </summary>
    public IEnumerator DropBucket() {
        StartCoroutine(milkBucket.GetComponent<PickUp>().Drop());
        hasBucket = false;
        milkBucket.GetComponent<Rigidbody>().isKinematic = false;
        interactionSystem.ResumeAll();
        interactObject.GetComponent<Rigidbody>().isKinematic = false;
        holding = false;
        interactObject = null;
        yield return null;
        // Unparenting waits one frame after the drop coroutine starts.
        milkBucket.transform.SetParent(null);
    }
    /// <summary>
    /// No lights come on at all on day 11; on day 10, after 2.5 s, the helper text says the power
    /// is out instead.
    /// </summary>
    public IEnumerator WindowLightsOn() {
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 11) { yield break; }
        yield return new WaitForSeconds(2.5f);
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10) {
            StartCoroutine(helperText.ShowHelpText("Power's out...", 3f));
            yield break; }
        GameObject.Find("Switch On").GetComponent<AudioSource>().Play();
        windows.SetActive(true);    // Turn the windows on
    }
    /// <summary>
    /// Acts only if the windows are lit, so the switch-off sound never plays in a house that is
    /// already dark.
    /// </summary>
    public IEnumerator WindowLightsOff() {
        if (windows.activeSelf) {
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("Switch Off").GetComponent<AudioSource>().Play();
            windows.SetActive(false);
        }
    }
}
