/*
 * Runs one goat's life on a farm map: Update raises a hunger meter and, while the goat is fed, a
 * milk meter; crossing hungerThreshold starts a walk to the nearest hay bale, and reaching
 * deathThreshold kills it. Coroutines started from outside handle milking, petting, being called
 * to the player, burial, going to bed and waking up, and they steer the player's FullBodyBipedIK
 * hands and the goat's LookAtIK head. These coroutines coordinate through shared flags such as
 * iseating, walking, isStopped, hungerBlock, called, dead and disabled, which Update and the other
 * coroutines check before acting. Stop and Resume form a pair that holds the BehaviorDesigner tree
 * and the NavMeshAgent off while the player is close. Start must run first, because it caches
 * every scene reference the other methods use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using RootMotion.FinalIK;


public class Goat : MonoBehaviour
{
    private GameObject goat;

    private GameManager gameManager;

    private HaySpawner haySpawner;

    private MusicControl musicControl;

    private GameObject player;

    private Transform playerTransform;

    private NavMeshAgent playerAgent;

    private Hay hay;

    private FullBodyBipedIK ik;

    private GoatSpawner goatSpawner;

    private BehaviorDesigner.Runtime.Behavior behaviour;

    private GameObject milkBucket;

    private NavMeshAgent navMeshAgent;

    private InteractionControl interactionControl;

    private Animator animator;

    private LookAtIK lookAt;

    private Transform udderTarget;

    private GoatMilkMouseOverIcon goatMilkMouseOver;

    private GoatPetMouseOverIcon goatPetMouseOver;

    /// <summary>
    /// Declared but not read anywhere in this class.
    /// </summary>
    private float rotationSpeed = 5f;

    private bool pressed;

    /// <summary>
    /// Set in Start from the saved day count; once true, Update sets hungerBlock every frame, so
    /// hunger and milk stop changing for good.
    /// </summary>
    public bool starve;

    private HelperText helperText;

    /// <summary>
    /// Rate per second for the hand and head IK weight ramps; at 1.5 a ramp from 0 to 1 takes about
    /// 0.67 s.
    /// </summary>
    private float lerpSpeed;

    /// <summary>
    /// True from the moment Food starts until feeding ends or is abandoned; Update checks it so
    /// that only one feeding coroutine runs at a time.
    /// </summary>
    public bool iseating;

    public Transform handTarget;

    /// <summary>
    /// Counts up by one per second in Update and down by eatMultiplier per second while grazing; it
    /// is kept at 0 for ten seconds after a meal.
    /// </summary>
    public float hunger;

    /// <summary>
    /// Grows by one per second up to milkCap, but only while hunger is below hungerThreshold;
    /// milking drains it and each petting adds 25, capped at 150.
    /// </summary>
    public float milk;

    /// <summary>
    /// Set to a quarter of the remaining milk on each milking frame.
    /// </summary>
    public float milkToCollect;

    public float milkCap;

    public float deathThreshold;

    public bool islooking;

    public float pettingSpeed;

    public float hungerThreshold;

    /// <summary>
    /// True while Stop is holding the goat in place; a second Stop call returns at once while it is
    /// set.
    /// </summary>
    public bool isStopped;
    
    public bool petting;

    /// <summary>
    /// Whichever of the two stand points is nearer to the player; BuryGoat sends the player there.
    /// </summary>
    private Transform closestTarget;

    /// <summary>
    /// Hay removed from the bale per second of grazing (Hay.amountLeft units).
    /// </summary>
    public float foodMultiplier = 2f;

    /// <summary>
    /// True while WalkTowardsBail is moving toward a bale; HayMethodLauncher keeps watching for a
    /// vanished bale only as long as this stays true.
    /// </summary>
    public bool walking;

    public float eatMultiplier;

    public bool dead;

    /// <summary>
    /// While true, Update returns before touching hunger or milk; Stop, CallGoats and GoatBedTime
    /// set it, and GoatWakeUp clears it.
    /// </summary>
    public bool hungerBlock;

    /// <summary>
    /// Set by bedtime and DisableGoat; it stops Update and makes Food and CallGoats exit at once.
    /// </summary>
    public bool disabled;

    /// <summary>
    /// Milk moved per second from the goat to gameManager.milkCollected during milking; at 5, a
    /// goat holding 100 milk empties in 20 s.
    /// </summary>
    public float milkProductionFactor = 5f;

    private FadeIn fadeIn;

    private sunRotate sunRotate;

    private Transform playerHead;

    private bool leftHandSide;
    
    private IKEffector solver;

    /// <summary>
    /// Set at the end of a completed burial; BuryGoat also waits for it to turn true from outside
    /// this class before its fade and grave steps run.
    /// </summary>
    public bool buried;

    /// <summary>
    /// Re-entry guard for BuryGoat; it is cleared again when the player walks off or when the
    /// burial finishes.
    /// </summary>
    public bool buryCalled;

    /// <summary>
    /// The agent's baseOffset captured in Start, used to place the corpse height once the agent is
    /// turned off.
    /// </summary>
    private float navMeshOffset;

    /// <summary>
    /// BreakOut holds this true across one frame, and the milking loop checks it each frame to
    /// abort early.
    /// </summary>
    private bool breakOut;

    /// <summary>
    /// Makes Update start the hunger icon's IconOff only once each time hunger falls back below the
    /// threshold.
    /// </summary>
    private bool hungerOff;

    public bool hungry;

    /// <summary>
    /// Child stand points; Start needs at least one, and BuryGoat reads indices 0 and 1, so two
    /// must exist.
    /// </summary>
    private LocationTargetIdentifier[] standTargets;

    /// <summary>
    /// When set, a burial places the player at this object's child LocationTargetIdentifier instead
    /// of at the grave picked by distance.
    /// </summary>
    public GameObject newGravePos;

    private AudioSource tikvahSing;

    /// <summary>
    /// Volume of the "Tikvah sing" source as set in the scene, captured before any fade changes it;
    /// fades run between 0 and this value.
    /// </summary>
    private float tikvahSingMaxVolume;



    // Start is called before the first frame update
    void Start()
    {
        // Each lookup below needs its named or tagged object and component to exist; otherwise the
        // later access throws and the goat is left partly initialised.
        goatMilkMouseOver = this.GetComponent<GoatMilkMouseOverIcon>();

        goatPetMouseOver = this.GetComponent<GoatPetMouseOverIcon>();

        lookAt = this.GetComponent<LookAtIK>();

        milkBucket = GameObject.FindGameObjectWithTag("Milk Bucket");

        fadeIn = GameObject.Find("Cover Image").GetComponent<FadeIn>();

        sunRotate = GameObject.Find("Sun Pivot").GetComponent<sunRotate>();

        animator = this.GetComponent<Animator>();

        goatSpawner = GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>();

        haySpawner = GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>();

        player = GameObject.FindGameObjectWithTag("Player");

        playerAgent = player.GetComponent<NavMeshAgent>();

        interactionControl = player.GetComponent<InteractionControl>();

        playerHead = player.GetComponentInChildren<LocationTargetIdentifier>().transform;

        gameManager = GameObject.Find("God").GetComponent<GameManager>();

        playerTransform = player.GetComponent<Transform>();

        ik = player.GetComponent<FullBodyBipedIK>();

        standTargets = GetComponentsInChildren<LocationTargetIdentifier>();

        // Default stand point; BuryGoat picks the nearer one again each time it runs.
        closestTarget = standTargets[0].transform;

        musicControl = GameObject.Find("Music").GetComponent<MusicControl>();

        behaviour = this.GetComponent<BehaviorDesigner.Runtime.Behavior>();

        goat = this.gameObject;

        navMeshAgent = this.GetComponent<NavMeshAgent>();

        // Read before anything changes the offset, so the corpse height later matches the agent's
        // original standing height.
        navMeshOffset = navMeshAgent.baseOffset;

        handTarget = GetComponentInChildren<HeadLocationFinder>().transform;

        udderTarget = this.GetComponentInChildren<Udder>().transform;

        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();

        hungerBlock = false;

        dead = false;

        buried = false;

        buryCalled = false;

        behaviour.EnableBehavior();

        lerpSpeed = 1.5f;

        pettingSpeed = 2.0f;

        islooking = false;

        called = false;

        starve = false;

        pressed = false;

        hungerOff = false;

        disabled = false;

        tikvahSing = GameObject.Find("Tikvah sing").GetComponent<AudioSource>();

        tikvahSingMaxVolume = tikvahSing.volume;

        // From day 9 on, the goat starts in starving mode, and Update never advances its meters.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 9)
        {
            starve = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Gate order matters: starve turns into hungerBlock before the hungerBlock check, so a
        // starving goat returns here every frame.
        if (dead)
        {
            return;
        }

        if (starve)
        {
            hungerBlock = true;
        }

        if (hungerBlock)
        {
            return;
        }

        if (disabled)
        {
            return;
        }

        // Milk only builds while the goat is not hungry, one unit per second, and stops at
        // milkCap.
        if (milk < milkCap && hunger < hungerThreshold)
        {
            milk += Time.deltaTime;
        }

        // Negative hunger, which grazing can leave behind, is clamped here; on that frame hunger
        // does not increase.
        if (hunger < 0)
        {
            hunger = 0;
        }
        else if (hunger < deathThreshold)
        {
            hunger += Time.deltaTime;
        }
        else
        {
            // Dead can return without setting dead, in which case this branch runs again on the
            // next frame.
            if (!dead)
            {
                Dead();
            }
            return;
        }

        if (hunger > hungerThreshold)
        {
            if (!hungry)
            {
                hungry = true;
                isStopped = false;
                navMeshAgent.isStopped = false;
            }

            // StartCoroutine runs Food up to its first yield right away, and Food sets iseating
            // before yielding, so the next frame's check does not start a second feeding.
            if (!iseating && !hungerBlock)
            {
                GetComponent<HungerMouseOverIcon>().Speach();
                hungerOff = false;
                StartCoroutine(Food());
               
            }
            else
            {
                return;
            }
        }
        else
        {
            if (hungry)
            {
                hungry = false;
            }
            if (!hungerOff || hungerBlock)
            {
                StartCoroutine(GetComponent<HungerMouseOverIcon>().IconOff());
                hungerOff = true;
            }
            
        }
    }

    /// <summary>
    /// Waits until the spawner's first hay slot is filled, then picks the nearest non-null bale and
    /// hands it to HayMethodLauncher. While it waits, islooking is true.
    /// </summary>
    public IEnumerator Food()
    {
        if (dead)
        {
            yield break;
        }

        if (disabled)
        {
            yield break;
        }

        iseating = true;

        // Slot 0 is treated as the sign that any hay exists; the wait loop polls it once per
        // frame.
        if (haySpawner.hayArray[0] == null)
        {
            islooking = true;
            while (haySpawner.hayArray[0] == null)
            {
                yield return null;

                if (haySpawner.hayArray[0] != null)
                {
                    islooking = false;
                }
            }
        }
        isStopped = false;
        behaviour.DisableBehavior();
        navMeshAgent.isStopped = false;

        int arrayLength = haySpawner.hayArray.Length;

        GameObject closestbail = haySpawner.hayArray[0];

        // The distance scan starts from slot 0's distance and skips empty slots; for example, with
        // bales at 4 and 2.5 units, the one at 2.5 is chosen.
        if (haySpawner.hayArray.Length > 1)
        {

            float closestDistance = Vector3.Distance(transform.position, haySpawner.hayArray[0].transform.position);

            for (int i = 0; i < arrayLength; i++)
            {
                if (haySpawner.hayArray[i] != null)
                {
                    float distance = Vector3.Distance(transform.position, haySpawner.hayArray[i].transform.position);

                    if (distance < closestDistance)
                    {
                        closestbail = haySpawner.hayArray[i];
                        closestDistance = distance;
                    }
                }
            }
        }

      


        if(closestbail != null)
        {
        }
        else
        {
            yield break;
        }

        // Re-checked because a frame may have passed since slot 0 was seen; if it is now empty,
        // the feeding attempt is dropped and iseating is released so Update can retry.
        if (haySpawner.hayArray[0] == null)
        {
            iseating = false;
            yield break;
        }
        StartCoroutine(HayMethodLauncher(closestbail)); 

    }

    /// <summary>
    /// Starts the walk by its method name so that StopCoroutine with the same string can cancel it,
    /// then watches every frame while walking is true. If the bale or hay slot 0 disappears, it
    /// stops the walk, clears the graze animation and hands control back to the behavior tree.
    /// </summary>
    private IEnumerator HayMethodLauncher(GameObject closestbail)
    {

        StartCoroutine("WalkTowardsBail", closestbail);

        // A one-frame wait lets WalkTowardsBail run and set walking before the watch loop tests
        // it.
        yield return null;

        while (walking)
        {
            if (haySpawner.hayArray[0] == null || closestbail == null)
            {
                StopCoroutine("WalkTowardsBail");
                iseating = false;
                walking = false;
                navMeshAgent.ResetPath();
                animator.SetBool("Graze", false);
                isStopped = false;
                behaviour.EnableBehavior();
                navMeshAgent.isStopped = false;
                yield break;
            }
            yield return null;

        }
    }

    /// <summary>
    /// Walks the agent to the bale, grazes until hunger is down to 1, then calls FinishEating. Each
    /// exit on a missing bale releases iseating and walking so Update can try again.
    /// </summary>
    private IEnumerator WalkTowardsBail(GameObject closestbail)
    {
        walking = true;

        // A two-second pause before moving; the bale is checked again afterwards because it may be
        // gone by then.
        yield return new WaitForSeconds(2f);

        if (closestbail == null)
        {
            iseating = false;
            walking = false;
            yield break;
        }

        Vector3 target = closestbail.transform.position;

        // The behavior tree is turned off and one frame passes before the agent gets its new path.
        behaviour.DisableBehavior();
        yield return null;
        navMeshAgent.enabled = true;
        navMeshAgent.ResetPath();
        navMeshAgent.SetDestination(target);
        navMeshAgent.isStopped = false;

        while (walking)
        {
            // Counts as arrived within 1.5 units of where the bale stood when the walk began; the
            // bale is checked every frame on the way.
            while (Vector3.Distance(transform.position, target) > 1.5f)
            {
                if (haySpawner.hayArray[0] == null || closestbail == null)
                {
                    iseating = false;
                    walking = false;
                    yield break;
                }

                yield return null;
            }

            if (haySpawner.hayArray[0] == null || closestbail == null)
            {
                iseating = false;
                walking = false;
                yield break;
            }

            // Clearing walking ends this outer loop and also ends HayMethodLauncher's watch.
            walking = false;

        }

        animator.SetBool("Graze", true);

        navMeshAgent.isStopped = true;

        if (closestbail == null)
        {
            yield break;
        }
        hay = closestbail.GetComponent<Hay>();
        hay.StartEating();


        // Each frame removes foodMultiplier×dt hay and eatMultiplier×dt hunger; with hunger 60 and
        // eatMultiplier 10, grazing lasts about 5.9 s.
        while (hunger > 1f)
        {
            // A vanished bale or goat bedtime aborts the meal, leaves hunger where it is and
            // restores normal roaming.
            if (closestbail == null || NightTimeSetter.GetGoatBedTime())
            {
                animator.SetBool("Graze", false);
                navMeshAgent.isStopped = false;
                iseating = false;
                walking = false;
                navMeshAgent.ResetPath();
                isStopped = false;
                behaviour.EnableBehavior();
                navMeshAgent.isStopped = false;
                yield break;
            }

            hay.amountLeft -= foodMultiplier * Time.deltaTime;
            hunger -= eatMultiplier * Time.deltaTime;
          
            yield return null;

            
        }

        StartCoroutine(FinishEating());

    }

    /// <summary>
    /// Ends grazing, gives control back to the behavior tree, and starts the ten-second hunger
    /// hold.
    /// </summary>
    IEnumerator FinishEating()
    {
        iseating = false;
        navMeshAgent.ResetPath();
        animator.SetBool("Graze", false);
        hay.StopEating();
        isStopped = false;
        behaviour.EnableBehavior();
        navMeshAgent.isStopped = false;
        StartCoroutine(HungerDelay(10f));
        yield return null;


    }

    /// <summary>
    /// Keeps hunger pinned at 0 for the given seconds, overriding Update's increase, then sets it
    /// to 1; with time 10, the goat cannot become hungry again for at least ten seconds.
    /// </summary>
    private IEnumerator HungerDelay(float time)
    {
        float timer = time;
        while (timer > 0)
        {
            hunger = 0;
            timer -= Time.deltaTime;
            yield return null;
        }
        hunger = 1;
    }

    public void Dead()
    {
        // Death goes ahead only when the saved day count is 10 or the spawner's i is above zero;
        // otherwise the call has no effect.
        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount)!= 10 && goatSpawner.i <= 0)
        {
            return;
        }

        StartCoroutine(GetComponent<HungerMouseOverIcon>().IconOff());

        dead = true;

        called = false;

        GetComponent<GoatSounds>().enabled = false;

        navMeshAgent.ResetPath();

        animator.SetBool("Dead", true);

        behaviour.DisableBehavior();

        navMeshAgent.speed = 0;

        navMeshAgent.isStopped = true;

        // The corpse is settled two seconds later, after the Dead animation has had time to start.
        StartCoroutine(OffsetCorpse());

        // Counted once per death, because the dead flag stops Update from calling Dead again.
        goatSpawner.deathCount++;

        if(GetComponent<AudioSource>()!=null)
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Turns off the tree, locomotion and agent, makes the collider a trigger and the body
    /// kinematic, then sets the corpse's height to the stored base offset plus 0.025.
    /// </summary>
    private IEnumerator OffsetCorpse()
    {
        yield return new WaitForSeconds(2f);

        GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;

        GetComponent<LocomotionSimpleAgent>().enabled = false;

        navMeshAgent.enabled = false;

        GetComponent<CapsuleCollider>().isTrigger = true;

        GetComponent<Rigidbody>().isKinematic = true;

        transform.position = new Vector3(transform.position.x, navMeshOffset + 0.025f, transform.position.z);
    }



    /// <summary>
    /// Brings the player to the nearer stand point, shows the dig prompt and waits until buried
    /// turns true, giving up if the player moves more than 2.1 units away. Then it either fades,
    /// plants a grave, moves the player to it and removes this goat, or, if a fade is already
    /// running, plants a grave and removes the goats through the spawner.
    /// </summary>
    public IEnumerator BuryGoat()
    {
        if (buryCalled)
        {
            yield break;
        }

        if (buried)
        {
            yield break;
        }

        buryCalled = true;

        if (!buried)
        {
            closestTarget = standTargets[0].transform;

           
            

            // Compares the player's distance to both stand points; standTargets needs at least two
            // entries here.
            if (Vector3.Distance(playerTransform.position, standTargets[1].GetComponent<Transform>().position) < Vector3.Distance(playerTransform.position, standTargets[0].GetComponent<Transform>().position))
            {
               
                closestTarget = standTargets[1].transform;
               
            }

            // If the player is already within 2 units of the goat, the walk is skipped and only
            // the turn is applied.
            if (Vector3.Distance(goat.transform.position, playerTransform.position) > 2.0f)
            {
                playerAgent.SetDestination(closestTarget.position);

                // Waits with no timeout until the player is within 0.25 units of the stand point.
                while (Vector3.Distance(closestTarget.transform.position, playerTransform.position) > 0.25f)
                {
                    
                    
                    yield return null;
                }
            }

            StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, closestTarget.transform));
        }



        yield return null;

        if (!buried)
        {
           

            this.GetComponent<DigGraveMouseOverIcon>().Speach();

            
            playerAgent.ResetPath();
        }
        

        // Nothing in this method sets buried before this point, so the loop ends only when another
        // caller sets it.
        while(!buried)
        {
            if(Vector3.Distance(playerTransform.position, closestTarget.transform.position) > 2.1f)
            {
                buryCalled = false;
                StartCoroutine(this.GetComponent<DigGraveMouseOverIcon>().IconOff());
                yield break;
            }

            yield return null;
        }

      

        gameManager.interacting = true;

        // The fade branch runs only if no fade is already in progress; otherwise the else branch
        // waits for that fade instead.
        if (!fadeIn.fadeIn)
        {
            yield return new WaitForSeconds(0.5f);

            StartCoroutine(fadeIn.FadeInCoroutine(true));

            StartCoroutine(GameObject.Find("Music").GetComponent<MusicControl>().CallNumber3());

            musicControl.nightMusicBLocker = true;

            while (fadeIn.fadeIn)
            {
                yield return null;
            }

            GameObject.Find("DigDig").GetComponent<AudioSource>().Play();

            GameObject.Find("Graves").GetComponent<GraveDigger>().InstantiateGrave(1, this.gameObject);

            // One frame passes so the newly planted grave is found by the tag search below.
            yield return null;

            GameObject[] graveArray = GameObject.FindGameObjectsWithTag("Grave");

            // Needs at least one object tagged "Grave", or indexing slot 0 throws.
            GameObject closestGrave = graveArray[0];

            for ( int i =0; i < graveArray.Length; i++)
            {
                if(i + 1 < graveArray.Length)
                {
                    if(!graveArray[0].GetComponent<Grave>().hasGrave)
                    {
                        closestGrave = graveArray[i + 1];
                    }
                    
                }
                
            }

            // Swaps in any grave that is closer to the player than the current pick and has
            // hasGrave set.
            for (int i = 0; i < graveArray.Length; i++)
            {
                if (Vector3.Distance(graveArray[i].transform.position, playerTransform.position) < Vector3.Distance(closestGrave.transform.position, playerTransform.position) && (graveArray[i].GetComponent<Grave>().hasGrave))
                {
                    closestGrave = graveArray[i];
                }
            }

            yield return new WaitForEndOfFrame();
            playerAgent.ResetPath();
            // The agent is turned off while the transform is set directly and turned back on a
            // frame later, so it does not steer the player during the move.
            playerAgent.enabled = false;
            if(newGravePos != null)
            {
                playerTransform.position = newGravePos.GetComponentInChildren<LocationTargetIdentifier>().transform.position;
                playerTransform.rotation = newGravePos.GetComponentInChildren<LocationTargetIdentifier>().transform.rotation;
            }
            else
            {
                playerTransform.position = closestGrave.GetComponentInChildren<LocationTargetIdentifier>().transform.position;
                playerTransform.rotation = closestGrave.GetComponentInChildren<LocationTargetIdentifier>().transform.rotation;
            }
            
            yield return null;
            playerAgent.enabled = true;
            playerAgent.ResetPath();

            buried = true;

            gameManager.goatHasDiedToday = true;

            goatSpawner.i--;

            buryCalled = false;

            // Removal comes after buried and buryCalled are set, so the object is removed in a
            // finished state.
            goatSpawner.DeleteThisGoat(this.gameObject);

        }
        else
        {
            while (fadeIn.fadeIn)
            {
                yield return null;
            }

            GameObject.Find("Graves").GetComponent<GraveDigger>().InstantiateGrave(1, this.gameObject);

            goatSpawner.DeleteGoats();

            yield return null;
            gameManager.interacting = false;
        }

         
  
    }

    private IEnumerator UpdateGoats()
    {

        goatSpawner.UpdateArray();

        yield return null;
    }

    /// <summary>
    /// Freezes the goat while the player stays within 2 units, re-disabling the behavior tree every
    /// frame, and sets hungerBlock so Update pauses the meters. It does nothing if the goat is
    /// already stopped, eating, walking, hungry or it is bedtime. The hold ends when the player
    /// leaves or Resume clears isStopped, and then it calls Resume.
    /// </summary>
    public IEnumerator Stop()
    {
        // Because isStopped is checked first, the per-frame Stop calls in Milk and WalkTowardsGoat
        // return at once after the first one.
        if (isStopped || iseating || NightTimeSetter.GetGoatBedTime() || walking || hunger > hungerThreshold)
        {
            yield break;
        }
        
        navMeshAgent.ResetPath();
        isStopped = true;
        behaviour.DisableBehavior();

        hungerBlock = true;
        while (isStopped)
        {

            if (Vector3.Distance(transform.position, playerTransform.position) > 2.0f)
            {

                hungerBlock = false;

                Resume();

               

                yield break;
            }


            // Disabled again every frame, since other coroutines may have turned the tree back on.
            behaviour.DisableBehavior();

            yield return null;
        }
        hungerBlock = false;
        Resume();
    }

    /// <summary>
    /// Gives control back to the behavior tree and the agent. It has no effect while milking or
    /// petting is in progress, so the freeze holds for the whole interaction.
    /// </summary>
    public void Resume()
    {
        if (gameManager.milking || petting)
        {
            return;
        }
        isStopped = false;
        behaviour.EnableBehavior();
        navMeshAgent.isStopped = false;
        called = false;
    }

    /// <summary>
    /// Holds the goat while the player walks to the given point, with a left click cancelling the
    /// approach. Once the player is within 0.25 units, it turns the player, shows the milk prompt
    /// and waits for milking to start, giving up if the player steps away.
    /// </summary>
    public IEnumerator WalkTowardsGoat(Transform closestTarget)
    {

        StartCoroutine(Stop());

        while (Vector3.Distance(playerTransform.position, closestTarget.position) > 0.25f)
        {
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                Resume();

                yield break;
            }
        }

        // One frame is left between arrival and the turn-and-prompt step.
        yield return null;
        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, closestTarget));
        GetComponent<GoatMilkMouseOverIcon>().Speach();


        yield return null;

        while (!gameManager.milking)
        {
            if (Vector3.Distance(playerTransform.position, closestTarget.position) > 0.25f)
            {
                StartCoroutine(goatMilkMouseOver.IconOff());
                Resume();

                yield return null;
                yield break;
            }

            StartCoroutine(Stop());

            yield return null;
        }

        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, closestTarget));

    }

    /// <summary>
    /// Plants both of the player's hands on the udder with IK, drains milk into
    /// gameManager.milkCollected until the goat's milk is gone or a break-out is seen, then eases
    /// the hands off and clears the milking state.
    /// </summary>
    public IEnumerator Milk()
    {
        called = false;

        gameManager.interacting = true;

        gameManager.milking = true;

        interactionControl.Drop(milkBucket);

        StartCoroutine(Stop());

        yield return null;



        ik.solver.leftHandEffector.target = udderTarget;

        ik.solver.rightHandEffector.target = udderTarget;

        float lerp = 0.0f;

        // Weight rises at lerpSpeed per second up to 0.75; at 1.5 that takes about 0.5 s.
        while (lerp < 0.75f)
        {

            lerp += lerpSpeed * Time.deltaTime;

            ik.solver.leftHandEffector.positionWeight = lerp;

            ik.solver.rightHandEffector.positionWeight = lerp;

            yield return null;
        }

        StartCoroutine(TikvahSingFadeIn());

        // Captures the starting amount so the progress bar can show the fraction left.
        float maxMilk = milk;

        ProgressBar progressBar = GameObject.Find("ProgressBar").GetComponent<ProgressBar>();

        while (milk > 0)
        {

            if (breakOut)
            {
                StartCoroutine(TikvahSingFadeOut());

                // Easing out from 0.75 at one unit per second takes about 0.75 s before the
                // targets are cleared.
                lerp = 0.75f;

                while (lerp > 0)
                {

                    lerp -= Time.deltaTime;

                    ik.solver.leftHandEffector.positionWeight = lerp;

                    ik.solver.rightHandEffector.positionWeight = lerp;

                    yield return null;
                }

                ik.solver.leftHandEffector.target = null;

                ik.solver.rightHandEffector.target = null;

                ik.solver.leftHandEffector.positionWeight = 0;

                ik.solver.rightHandEffector.positionWeight = 0;

                gameManager.interacting = false;

                StartCoroutine(helperText.HideHelpText(true));

                playerAgent.isStopped = false;

                Resume();

                gameManager.milking = false;

                yield break;

            }

            progressBar.Map("milk", milk, maxMilk);
            milkToCollect = milk / 4;



            gameManager.milkCollected += milkProductionFactor * Time.deltaTime;

            milkBucket.GetComponent<MilkBucket>().FillBucket();

            // Draws the same amount that was credited; the last frame can push milk slightly below
            // zero, which is why milk is set to 0 after the loop.
            milk -= milkProductionFactor * Time.deltaTime;

            // Called every frame, but it only acts again after an earlier hold has ended.
            StartCoroutine(Stop());

            yield return null;
        }

        StartCoroutine(TikvahSingFadeOut());

        progressBar.StopProgressBar();

        lerp = 0.75f;

        while (lerp > 0)
        {

            lerp -= Time.deltaTime;

            ik.solver.leftHandEffector.positionWeight = lerp;

            ik.solver.rightHandEffector.positionWeight = lerp;

            yield return null;
        }

        ik.solver.leftHandEffector.target = null;

        ik.solver.rightHandEffector.target = null;

        ik.solver.leftHandEffector.positionWeight = 0;

        ik.solver.rightHandEffector.positionWeight = 0;

        gameManager.interacting = false;

        StartCoroutine(helperText.HideHelpText(true));

        playerAgent.isStopped = false;

        milk = 0;

        Resume();

        gameManager.milking = false;

        called = false;
    }

    /// <summary>
    /// Starts the song and raises its volume by 0.5 per second up to the captured maximum, so a
    /// maximum of 0.8 takes 1.6 s; the last step can overshoot by one frame's increment. Skipped on
    /// a day a goat has died.
    /// </summary>
    private IEnumerator TikvahSingFadeIn()
    {
        if (gameManager.goatHasDiedToday)
        {
            yield break;
        }

        tikvahSing.Play();

        float lerp = 0;
        while (lerp < tikvahSingMaxVolume)
        {
            lerp += 0.5f * Time.deltaTime;
            tikvahSing.volume = lerp;
            yield return null;
        }
     
    }

    /// <summary>
    /// Lowers the song by 0.5 per second from the captured maximum, then pauses it; it starts from
    /// the maximum even if the fade-in has not finished. Skipped on a day a goat has died.
    /// </summary>
    private IEnumerator TikvahSingFadeOut()
    {
        if (gameManager.goatHasDiedToday)
        {
            yield break;
        }

        float lerp = tikvahSingMaxVolume;
        while (lerp > 0)
        {
          
            lerp -= 0.5f *Time.deltaTime;
            tikvahSing.volume = lerp;
            yield return null;
        }

        tikvahSing.Pause();
    }
     

    /// <summary>
    /// Holds breakOut true for one frame, which the milking loop checks, and stops the progress
    /// bar.
    /// </summary>
    public IEnumerator BreakOut()
    {
        breakOut = true;

        yield return null;

        ProgressBar progressBar = GameObject.Find("ProgressBar").GetComponent<ProgressBar>();

        progressBar.StopProgressBar();

        called = false;

        breakOut = false;
    }

    /// <summary>
    /// Same approach and wait as WalkTowardsGoat, but for petting: a left click cancels the walk,
    /// and leaving the point before petting starts hides the prompt and resumes.
    /// </summary>
    public IEnumerator BeginPetGoat(Transform closestTarget)
    {
        StartCoroutine(Stop());

        while (Vector3.Distance(playerTransform.position, closestTarget.position) > 0.25f)
        {
            yield return null;

            if (Input.GetMouseButtonDown(0))
            {
                Resume();

                yield break;
            }
        }

        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, closestTarget));

        GetComponent<GoatPetMouseOverIcon>().Speach();

        while (!petting)
        {
            if (Vector3.Distance(playerTransform.position, closestTarget.position) > 0.25f)
            {
                StartCoroutine(goatPetMouseOver.IconOff());

                Resume();

                yield break;
            }

            yield return null;
        }

        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, closestTarget));
    }

    /// <summary>
    /// Sets petting first, which makes Resume do nothing, then raises one player hand onto the
    /// goat's head over about 0.67 s. It holds for 2 s, adds 25 milk capped at 150 (140 becomes
    /// 150), and lowers the hand over 1 s before restoring the player's agent.
    /// </summary>
    public IEnumerator PetGoat()
    {
        StartCoroutine(Stop());

        StartCoroutine(lookUp(5f));

        petting = true;

        playerAgent.isStopped = true;

        gameManager.interacting = true;

        GetComponent<AudioSource>().Play();

        // The hand is chosen from leftHandSide, and solver keeps that effector for the clearing
        // step at the end.
        if (leftHandSide)
        {
            solver = ik.solver.leftHandEffector;
        }
        else
        {
            solver = ik.solver.rightHandEffector;
        }

        solver.target = handTarget;

        float lerp = 0;

        while (lerp < 1.0f)
        {
            lerp += lerpSpeed * Time.deltaTime;
            solver.positionWeight = lerp;
            yield return null;
        }


        StartCoroutine(Stop());

        yield return new WaitForSeconds(2f);

        milk += 25;
        if (milk > 150f)
        {
            milk = 150f;
        }

        lerp = 1.0f;

        while (lerp > 0)
        {

            lerp -= Time.deltaTime;

            solver.positionWeight = lerp;

            yield return null;
        }

        solver.target = null;

        solver.positionWeight = 0;

        gameManager.interacting = false;

        Resume();

        playerAgent.isStopped = false;

        playerAgent.updatePosition = true;

        playerAgent.updateRotation = true;

        petting = false;
    }

    /// <summary>
    /// Turns the goat's head toward the player's head over about 0.67 s and holds for lookHoldTime.
    /// It then calls lookDown only if nothing has cleared islooking in the meantime, which keeps
    /// two head releases from overlapping.
    /// </summary>
    public IEnumerator lookUp(float lookHoldTime)
    {
        islooking = true;

        float lerp = 0;

        lookAt.solver.IKPositionWeight = lerp;

        lookAt.solver.target = playerHead;

        while (lerp < 1)
        {
            lerp += lerpSpeed * Time.deltaTime;
            lookAt.solver.IKPositionWeight = lerp;
            yield return null;
        }

        yield return new WaitForSeconds(lookHoldTime);

        if (!islooking)
        {
            yield break;
        }
        
            StartCoroutine(lookDown());
        
    }

    /// <summary>
    /// Lowers the head weight to zero, drops the look target, clears called and resumes roaming.
    /// </summary>
    public IEnumerator lookDown()
    {
        islooking = false;

        float lerp = 1;

        while (lerp > 0)
        {
            lerp -= lerpSpeed * Time.deltaTime;
            lookAt.solver.IKPositionWeight = lerp;
            yield return null;
        }

        lookAt.solver.IKPositionWeight = 0;

        lookAt.solver.target = null;

        called = false;

        Resume();
    }

    /// <summary>
    /// Ends any milking or feeding, walks the goat to the house and, once it is within 0.5 units,
    /// hides it and turns off its collider, physics and agent. It sets disabled, so Update stops
    /// and Food and CallGoats exit at once.
    /// </summary>
    public IEnumerator GoatBedTime(Transform house)
    {
        if(dead)
        {
            yield break;
        }


        yield return null;

        if(gameManager.milking)
        {
            StartCoroutine(BreakOut());
        }

        StartCoroutine(GetComponent<HungerMouseOverIcon>().IconOff());

        called = false;

        iseating = false;

        walking = false;

        animator.SetBool("Graze", false);

        isStopped = false;

        // Set before the walk so Update cannot start a feeding trip on the way to the house.
        hungerBlock = true;

        behaviour.DisableBehavior();

        yield return null;

        // The agent is fetched again in case Start has not yet assigned it.
        if (navMeshAgent == null)
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
        }

        navMeshAgent.enabled= true;

        navMeshAgent.ResetPath();

        yield return null;

        navMeshAgent.SetDestination(house.position);

        yield return null;

        while(Vector3.Distance(transform.position,  house.position) > 0.5f)
        {
            yield return null;
        }

       
        disabled = true;

        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

        GetComponent<CapsuleCollider>().enabled = false;

        GetComponent<Rigidbody>().isKinematic = true;

        navMeshAgent.enabled = false;
    }

    /// <summary>
    /// Reverses GoatBedTime: it shows and re-enables the goat, facing the same way as the house,
    /// and walks it to randomPos. It pauses for a second through Stop and Resume, then lifts
    /// hungerBlock. A hungry goat starts looking for food right away instead of waiting for Update.
    /// </summary>
    public IEnumerator GoatWakeUp(Transform house, Vector3 randomPos)
    {
        transform.localEulerAngles = house.localEulerAngles;

        navMeshAgent.enabled = true;

        GetComponent<Rigidbody>().isKinematic = false;

        disabled = false;

        GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;

        GetComponent<CapsuleCollider>().enabled = true;

        GetComponent<NavMeshAgent>().enabled = true;

        yield return null;

        // Checked only after the components are back on, so a dead goat is made visible again but
        // does not walk.
        if (dead)
        {
            yield break;
        }

        navMeshAgent.ResetPath();

        navMeshAgent.SetDestination(randomPos);

        yield return null;

        while (Vector3.Distance(transform.position, randomPos) > 2.0f)
        {
            yield return null;
        }

        StartCoroutine(Stop());

        yield return new WaitForSeconds(1f);
        // Resume clears isStopped, which ends the Stop hold started just above.
        Resume();


        hungerBlock = false;

        if (hunger > hungerThreshold)
        {
            if (!hungry)
            {
                hungry = true;
            }
            Debug.Log("speach called");
            GetComponent<HungerMouseOverIcon>().Speach();
            hungerOff = false;
            StartCoroutine(Food());

        }

      
    }


    /// <summary>
    /// Guard for CallGoats and flag for an active call; clearing it from outside makes the call
    /// loop stop and give control back.
    /// </summary>
    [SerializeField]
    private bool called;

    private LocationTargetIdentifier[] goatLocationArray = new LocationTargetIdentifier[2];


    /// <summary>
    /// When the goat is within 7 units and free, it walks to the player, re-targeting every frame,
    /// until it is within 1 unit or 10 s have passed. The head look lasts 11 s plus its ramp, so it
    /// covers the whole approach. At goat bedtime the call sends the goat to the house instead.
    /// </summary>
    public IEnumerator CallGoats()
    {
        if (disabled)
        {
            yield break;
        }
        pressed = true;

        if(NightTimeSetter.GetGoatBedTime())
        {
            StartCoroutine(GoatBedTime(GameObject.Find("Goat House Transform").GetComponent<Transform>()));

            called = false;

            yield break;
        }

        if (!hungerBlock)
        {
            // A busy, hungry, dead or already-called goat ignores the call.
            if (dead || iseating || walking || hunger > hungerThreshold || called || NightTimeSetter.GetGoatBedTime())
            {
                yield break;
            }

            if (Vector3.Distance(transform.position, playerTransform.position) < 7f)
            {
                called = true;

                navMeshAgent.ResetPath();

                hungerBlock = true;

                behaviour.DisableBehavior();

                StartCoroutine(lookUp(11.0f));

                navMeshAgent.SetDestination(playerTransform.position);
                
                float timer = 10f;
                while(Vector3.Distance(transform.position, playerTransform.position) > 1.0f && timer > 0)
                {
                    // Another method cleared called, for example lookDown or Milk, so the approach
                    // is abandoned and roaming resumes.
                    if (!called)
                    {
                        navMeshAgent.ResetPath();

                        behaviour.EnableBehavior();

                        hungerBlock = false;

                        called = false;

                        
                        Resume();
                        yield break;
                    }
                    timer -= Time.deltaTime;

                    navMeshAgent.SetDestination(playerTransform.position);

                   

                    yield return null;
                }

                navMeshAgent.ResetPath();

                behaviour.EnableBehavior();

                hungerBlock = false;

                called = false;

                Resume();

            }
           
        }
    }

    /// <summary>
    /// Hides the goat, turns off its collider and agent, marks it disabled, and moves it to the
    /// "Goat House Transform" position. The agent is turned off before the move, so it does not
    /// control the position.
    /// </summary>
    public void DisableGoat()
    {
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;

        GetComponent<CapsuleCollider>().enabled = false;

        navMeshAgent.enabled = false;

        disabled = true;
        Transform goatPoint = GameObject.Find("Goat House Transform").GetComponent<Transform>();

        transform.position = goatPoint.position;

    }
}
