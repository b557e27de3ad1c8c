/*
 * A world-space button that trades one goat for a batch of hay bales. ShowButtons makes the sprite
 * visible and the collider clickable, then hides both once the entertainer's speech bubble
 * renderer turns off. Hovering swaps to the on sprite and leaving swaps back. A click acts only
 * while the on sprite shows. The first valid click just warns; a second click without leaving
 * destroys a goat, spawns bales half a second apart and refreshes the goat spawner's array a frame
 * later. From saved day 10 onward every trade is refused.
 */
using UnityEngine;
using System.Collections;

public class SellGoatButtonIcons : MonoBehaviour
{
    HaySpawner haySpawner;

    public Sprite onSprite;
    public Sprite offSprite;

    [System.NonSerialized]
    public SpriteRenderer spriteRenderer;

    bool buttonOn;
    /// <summary>
    /// EntertainerMouseOverIcon's speech bubble renderer decides how long ShowButtons keeps this
    /// button up, and its waitTime is copied in Start.
    /// </summary>
    MouseOverIcon mouseOverIcon, EntertainerMouseOverIcon;

    GoatSpawner goatSpawner;

    BoxCollider collider;

    float waitTime;

    /// <summary>
    /// Set by the first valid click and cleared on mouse exit or after any resolved attempt, so a
    /// trade needs two clicks in one hover.
    /// </summary>
    public bool hasWarned;

    HelperText helperText;

    /// <summary>
    /// Bales spawned per traded goat; SpawnManyHays waits 0.5 s after each, so 4 bales take about 2
    /// s.
    /// </summary>
    public int numberOfBailsToSpawn;

    Vector3 lookDir;

    public Vector3 offset;
    // Use this for initialization
    void Start()
    {
        haySpawner = GameObject.FindGameObjectWithTag("Hay Spawner").GetComponent<HaySpawner>();
        goatSpawner = GameObject.Find("Goat Spawner").GetComponent<GoatSpawner>();

        lookDir = new Vector3(0, 0, 1);

        collider = GetComponent<BoxCollider>();

        spriteRenderer = GetComponent<SpriteRenderer>();

        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();

        mouseOverIcon = GetComponentInParent<MouseOverIcon>();
        EntertainerMouseOverIcon = GameObject.FindGameObjectWithTag("The Entertainer").GetComponent<MouseOverIcon>();

        // Stays hidden and unclickable until ShowButtons runs.
        spriteRenderer.enabled = false;
        spriteRenderer.sprite = offSprite;
        transform.localPosition = offset;

        waitTime = EntertainerMouseOverIcon.waitTime;
        collider.enabled = false;
        buttonOn = false;

        hasWarned = false;
    }

    void Update()
    {
        // Forces the sprite to face world +Z every frame whatever the parent's rotation.
        transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
    }

    public IEnumerator ShowButtons()
    {
        collider.enabled = true;

        spriteRenderer.enabled = true;

        // Yields once before polling, so the button stays up for at least one frame even if the
        // bubble is already off.
        yield return null;

        while (EntertainerMouseOverIcon.speachBubbleRenderer.enabled)
        {
            yield return null;
        }

        spriteRenderer.enabled = false;

        collider.enabled = false;
    }

    void OnMouseOver()
    {
        if (!buttonOn)
        {
            spriteRenderer.sprite = onSprite;
            buttonOn = true;
        }
    }

    void OnMouseExit()
    {
        spriteRenderer.sprite = offSprite;
        buttonOn = false;
        hasWarned = false;
    }

    void OnMouseDown()
    {

    }

    void OnMouseUpAsButton()
    {

        // The sprite doubles as the hover state, so a release only counts while the pointer is
        // over the button.
        if (spriteRenderer.sprite == onSprite)
        {
            // Day 10 or later blocks trading before any warning is given.
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 10)
            {
                GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();

                StartCoroutine(helperText.ShowHelpText("Merchant has nothing to trade...", 3));
            }

            else if (!hasWarned)
            {
                GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();

                StartCoroutine(helperText.ShowHelpText("Are you sure you want to trade a goat for hay?", 3));

                hasWarned = true;
            }

            else if (goatSpawner.goatArray.Length>1)
            {
                GameObject.Find("Successful click").GetComponent<AudioSource>().Play();

                // Destroys whichever tagged goat the lookup returns first, not a chosen one.
                Destroy(GameObject.FindGameObjectWithTag("Goat"));

                StartCoroutine(SpawnManyHays(numberOfBailsToSpawn));

                goatSpawner.i--;

                // Destroy takes effect at the end of the frame, so the array refresh is deferred a
                // frame to run after the goat is really gone.
                StartCoroutine(UpdateGoats());

                hasWarned = false;

            }

            else if (goatSpawner.goatArray.Length == 1)
            {
                GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();

                StartCoroutine(helperText.ShowHelpText("Can't trade your last goat!", 3));

                hasWarned = false;
            }

            else
            {
                GameObject.Find("Non successful click").GetComponent<AudioSource>().Play();

                StartCoroutine(helperText.ShowHelpText("not enough goats to trade", 3));

                hasWarned = false;

            }

        }
    }

    public IEnumerator SpawnManyHays(int n)
    {
        for (int i = 0; i < n; i++)
        {
            haySpawner.SpawnHay();

            yield return new WaitForSeconds(0.5f);
        }
    }
    
    IEnumerator UpdateGoats()
    {
        yield return null;

        goatSpawner.UpdateArray();
    }
}
