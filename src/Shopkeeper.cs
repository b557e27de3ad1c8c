/*
 * Runs a player's visit to the shopkeeper. Interact sends the player to the shopping spot and
 * opens the gate. It then waits for the player to arrive, for the shopkeeper to come within 2
 * units, and for the shopkeeper to reach its stand position. After that it starts the shop and
 * letter speech. A click during the player's walk cancels the visit, and so does the spawner
 * ending its waiting period. Update ends a session once the player moves more than 2 units away,
 * turning off all four icons and clearing the buying flags.
 */
using UnityEngine;
using System.Collections;

public class Shopkeeper : MonoBehaviour
{

    MouseOverIcon mouseOverIcon;

    ReadLetterMouseOverIcon readLetterMouseOverIcon;

    Transform sellRotation;

    ShopkeeperSpawn shopkeeperSpawn;

    /// <summary>
    /// True from arrival until walk-away; ShopkeeperSpawn keeps the shopkeeper in place while it is
    /// set.
    /// </summary>
    public bool shopping;

    public Transform shopkeeperStandPosition;

    BuyHay buyHay;

    BuyGoat buyGoat;

    public bool buyingHay;

    public bool buyingGoat;

    public Transform shoppingLocation;

    public bool deliveredLetter;

    /// <summary>
    /// Written by ShopkeeperSpawn from the saved day count before each walk.
    /// </summary>
    public int letterToDeliver;

    Transform player;

    HelperText helperText;
    // Use this for initialization
    void Start()
    {
        sellRotation = GameObject.FindGameObjectWithTag("Shopkeeper Rotation").GetComponent<Transform>();

        helperText = GameObject.Find("Helper Text").GetComponent<HelperText>();

        shopkeeperSpawn = GameObject.Find("ShopkeeperSpawner").GetComponent<ShopkeeperSpawn>();

        buyingHay = false;
        buyingGoat = false;

        mouseOverIcon = GetComponent<MouseOverIcon>();
        readLetterMouseOverIcon = GetComponent<ReadLetterMouseOverIcon>();

        buyHay = GetComponent<BuyHay>();

        buyGoat = GetComponent<BuyGoat>();

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (shopping)
        {
            // Same 2-unit range that Interact waits for, so leaving it closes the shop.
            if (Vector3.Distance(player.position, transform.position) > 2)
            {
                StartCoroutine(mouseOverIcon.IconOff());

                StartCoroutine(buyHay.IconOff());

                StartCoroutine(buyGoat.IconOff());

                StartCoroutine(readLetterMouseOverIcon.IconOff());

                buyingHay = false;
                buyingGoat = false;

                shopping = false;
            }
        }
    }

    public IEnumerator Interact()
    {
        player.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(shoppingLocation.position);

        StartCoroutine(GameObject.Find("Gate").GetComponent<OpenGate>().shopKeeperOpen());

        // The yield comes before the click check, so the click in the frame the coroutine starts
        // is not taken as a cancel.
        while (Vector3.Distance(shoppingLocation.transform.position, player.transform.position)>0.5f)
        {
            yield return null;

            if (Input.GetMouseButtonDown(0))
            {
                yield break;
            }
        }

        // Gives up if the spawner stops waiting, since the shopkeeper is then leaving.
        while (Vector3.Distance(transform.position, player.transform.position)>2)
        {
            if (!shopkeeperSpawn.waiting)
            {
                yield break;
            }
            yield return null;
        }

        // If the waiting period ended just as the player got close, pauses 2 s before the
        // stand-position check.
        if (!GameObject.Find("ShopkeeperSpawner").GetComponent<ShopkeeperSpawn>().waiting)
        {
            yield return new WaitForSeconds(2f);
        }

        // The 0.21 tolerance lets the agent stop slightly short of the stand point.
        while (Vector3.Distance(transform.position, shopkeeperStandPosition.transform.position) > 0.21f)
        {
            if (!shopkeeperSpawn.waiting)
            {
                yield break;
            }

            yield return null;
        }

        shopping = true;

        mouseOverIcon.Speach();

        // The letter speech is offered only while deliveredLetter is false; BeginWalk clears it
        // each visit.
        if (!deliveredLetter)
        {
            readLetterMouseOverIcon.Speach();
        }

        yield return null;
    }
}
