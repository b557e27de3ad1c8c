using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using RootMotion.FinalIK;

/// <summary>
/// The cheese pot. A click on the big bucket walks the player over and pours in the milk carried
/// in the milk bucket. With milkNeeded in the pot the fire is lit and the player stirs until a
/// click. Once stirred and heated enough the milk is ready and the make-cheese bubble offers its
/// button. The animator's Phase shows the pot: 0 milk in it, 1 cheese set, 2 cheese taken.
/// </summary>
public class CheeseInteract : MonoBehaviour
{
    GameManager gameManager;
    HelperText helperText;
    Transform playerTransform;
    NavMeshAgent playerAgent;
    FullBodyBipedIK ik;
    Animator animator;
    FillBar fillBar;
    EnableLight enableLight;
    SpawnCheese spawnCheese;
    MakeCheeseMouseOverIcon makeCheeseMouseOverIcon;
    Transform standTransform;

    public Transform stirIKTransform;

    public bool stirringCheese;
    public bool makingCheese;
    public bool milkReady;
    public float milkPoured;
    public float milkStirred;
    public float milkHeated;

    // One cheese for each milkNeeded poured. Stirring and heat are counted in seconds.
    public float milkNeeded = 100f;
    public float stirNeeded = 10f;
    public float heatNeeded = 20f;

    bool breakOut;

    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        playerAgent = playerTransform.GetComponent<NavMeshAgent>();
        ik = playerTransform.GetComponent<FullBodyBipedIK>();
        animator = GetComponent<Animator>();
        fillBar = GetComponentInChildren<FillBar>();
        enableLight = GetComponentInChildren<EnableLight>();
        spawnCheese = GetComponentInChildren<SpawnCheese>();
        makeCheeseMouseOverIcon = GetComponentInChildren<MakeCheeseMouseOverIcon>();
        // The spot where the player stands to stir.
        standTransform = GetComponentInChildren<LocationTargetIdentifier>().transform;
        stirringCheese = false;
        makingCheese = false;
        milkReady = false;
        breakOut = false;
    }

    void Update()
    {
        // The fire heats the pot for as long as it burns, stirred or not.
        if (enableLight.fireIsOn)
        {
            milkHeated += Time.deltaTime;
        }

        if (!milkReady && milkPoured >= milkNeeded && milkStirred >= stirNeeded && milkHeated >= heatNeeded)
        {
            milkReady = true;
            // A ready batch holds makingCheese, so the next big bucket click makes the cheese.
            makingCheese = true;
            animator.SetInteger("Phase", 1);
            makeCheeseMouseOverIcon.Speach();
        }
    }

    /// <summary>
    /// A click that sends the player elsewhere gives up the walk; another click on the big bucket
    /// does not. A batch that is not ready when the stirring ends lets
    /// go of makingCheese, so the next click on the big bucket comes back to pour and stir more.
    /// </summary>
    public IEnumerator WalkToCheese()
    {
        makingCheese = true;
        playerAgent.SetDestination(standTransform.position);
        while (Vector3.Distance(playerTransform.position, standTransform.position) > 0.5f)
        {
            yield return null;
            if (Input.GetMouseButtonDown(0) && playerAgent.destination != standTransform.position)
            {
                makingCheese = false;
                yield break;
            }
        }
        StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, standTransform));

        // The milk carried in the bucket goes into the pot.
        if (gameManager.hasBucket && gameManager.milkCollected > 0)
        {
            milkPoured += gameManager.milkCollected;
            gameManager.milkCollected = 0;
            GameObject.FindGameObjectWithTag("Milk Bucket").GetComponent<MilkBucket>().EmptyBucket();
            animator.SetInteger("Phase", 0);
            fillBar.ShowFillBar();
            StartCoroutine(fillBar.FillBarStart());
        }

        if (milkPoured < milkNeeded)
        {
            StartCoroutine(helperText.ShowHelpText("Not enough milk to make cheese...", 3f));
            makingCheese = false;
            yield break;
        }

        if (!enableLight.fireIsOn)
        {
            StartCoroutine(enableLight.FireOn());
        }

        // Stirs until a click, which GameManager turns into BreakOut.
        gameManager.interacting = true;
        stirringCheese = true;
        playerAgent.isStopped = true;
        ik.solver.rightHandEffector.target = stirIKTransform;
        float lerp = 0;
        while (!breakOut)
        {
            if (lerp < 1)
            {
                lerp += 1.5f * Time.deltaTime;
                ik.solver.rightHandEffector.positionWeight = lerp;
            }
            milkStirred += Time.deltaTime;
            yield return null;
        }
        stirringCheese = false;

        while (lerp > 0)
        {
            lerp -= Time.deltaTime;
            ik.solver.rightHandEffector.positionWeight = lerp;
            yield return null;
        }
        ik.solver.rightHandEffector.target = null;
        ik.solver.rightHandEffector.positionWeight = 0;

        playerAgent.isStopped = false;
        gameManager.interacting = false;
        if (!milkReady)
        {
            makingCheese = false;
        }
    }

    /// <summary>
    /// atCheeseMaker is true from the bubble's button; otherwise the player walks over first, and
    /// a click on the way gives up.
    /// </summary>
    public IEnumerator MakeCheese(bool atCheeseMaker)
    {
        if (!atCheeseMaker)
        {
            playerAgent.SetDestination(standTransform.position);
            while (Vector3.Distance(playerTransform.position, standTransform.position) > 0.5f)
            {
                yield return null;
                if (Input.GetMouseButtonDown(0))
                {
                    yield break;
                }
            }
            StartCoroutine(SmoothRotation.SmoothRotate(playerTransform, standTransform));
        }

        // Cleared at once, so a second click cannot make the same batch twice.
        if (!milkReady)
        {
            yield break;
        }
        milkReady = false;

        if (stirringCheese)
        {
            StartCoroutine(BreakOut());
            while (stirringCheese)
            {
                yield return null;
            }
        }
        StartCoroutine(makeCheeseMouseOverIcon.IconOff());

        // The batch is reset before the cheese comes out, so Update cannot find it ready again.
        int cheeses = (int)(milkPoured / milkNeeded);
        StartCoroutine(enableLight.FireOff());
        StartCoroutine(fillBar.FillBarEmpty());
        animator.SetInteger("Phase", 2);
        milkPoured = 0;
        milkStirred = 0;
        milkHeated = 0;
        makingCheese = false;

        for (int i = 0; i < cheeses; i++)
        {
            spawnCheese.SpawnCheeses(true);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        fillBar.HideFillBar();
    }

    /// <summary>
    /// Raises breakOut for one frame so the stirring loop can see it.
    /// </summary>
    public IEnumerator BreakOut()
    {
        breakOut = true;
        yield return null;
        breakOut = false;
    }
}
