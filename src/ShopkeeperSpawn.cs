/*
 * Schedules the shopkeeper's daily walk. On days 0–5, 7 and 9, Update starts BeginWalk once the
 * sun's rotation passes spawnTime during the day. On day 10 the threshold is 0.5, the agent moves
 * at speed 1, and the wait is 15 s. BeginWalk sets the letter and activates the shopkeeper, then
 * walks it to the rotation waypoint, where Waiting turns it and holds it. It stays while the
 * player is shopping, then walks to the nearer exit waypoint and is deactivated. spawned stays
 * true until night, which stops a second walk the same day.
 */
using UnityEngine;
using System.Collections;

public class ShopkeeperSpawn : MonoBehaviour
{
    public sunRotate sunRotate;

    GameManager gameManager;

    public float spawnTime;

    public bool spawned;

    public GameObject shopkeeper;

    public bool waiting;

    UnityEngine.AI.NavMeshAgent shopkeeperAgent;

    public Transform wayPoint1;
    Transform wayPoint2;
    public Transform wayPoint3;

    public float waitTime;

    Shopkeeper shopkeeperManager;
    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();

        wayPoint2 = GameObject.FindGameObjectWithTag("Shopkeeper Rotation").GetComponent<Transform>();

        shopkeeperManager = shopkeeper.GetComponent<Shopkeeper>();

        if (shopkeeper != null)
        {
            shopkeeperAgent = shopkeeper.GetComponent<UnityEngine.AI.NavMeshAgent>();
        }

        spawned = false;

        waiting = false;

        waitTime = 25;
    }

    // Update is called once per frame
    void Update()
    {
        // Days 6, 8 and above 10 match neither block, so no walk starts on them.
        if (gameManager.dayCount == 0 || gameManager.dayCount == 1 || gameManager.dayCount == 2 || gameManager.dayCount == 3 || gameManager.dayCount == 4 || gameManager.dayCount == 5 || gameManager.dayCount == 7 || gameManager.dayCount == 9)
        {
            if (sunRotate.day && (sunRotate.rotation > spawnTime) && (!spawned))
            {
                StartCoroutine(BeginWalk());
            }
            else
            {
                return;
            }
        }

        if (gameManager.dayCount == 10)
        {
            if (sunRotate.day && (sunRotate.rotation > 0.5f) && (!spawned))
            {
                if (gameManager.dayCount == 10)
                {
                    shopkeeperAgent.speed = 1;
                }

                StartCoroutine(BeginWalk());
            }

            // Set every frame on day 10, so Waiting reads 15 instead of the default 25.
            waitTime = 15;
        }
    }

    IEnumerator BeginWalk()
    {
        // Reads the saved day count rather than gameManager.dayCount; days 7, 9 and 10 map to
        // letters 6, 7 and 8, and other days leave letterToDeliver as it was.
        switch (PlayerPrefs.GetInt(PlayerPrefsController.dayCount))
        {
            case 0:
                shopkeeperManager.letterToDeliver = 0;
                break;

            case 1:
                shopkeeperManager.letterToDeliver = 1;
                break;

            case 2:
                shopkeeperManager.letterToDeliver = 2;
                break;

            case 3:
                shopkeeperManager.letterToDeliver = 3;
                break;

            case 4:
                shopkeeperManager.letterToDeliver = 4;
                break;

            case 5:
                shopkeeperManager.letterToDeliver = 5;
                break;

            case 7:
                shopkeeperManager.letterToDeliver = 6;
                break;

            case 9:
                shopkeeperManager.letterToDeliver = 7;
                break;

            case 10:
                shopkeeperManager.letterToDeliver = 8;
                break;
        }
        
        spawned = true;

        shopkeeper.SetActive(true);

        // Clears last visit's delivery so the new letter is offered again.
        if (shopkeeperManager.deliveredLetter == true)
        {
            shopkeeperManager.deliveredLetter = false;
        }

        // The exit is chosen from the start position: 5 units from waypoint 1 and 20 from waypoint
        // 3 picks waypoint 1; a tie keeps waypoint 3.
        Vector3 TargetWaypoint = wayPoint3.transform.position;

        if (Vector3.Distance(shopkeeper.transform.position, wayPoint1.transform.position) < Vector3.Distance(shopkeeper.transform.position, TargetWaypoint))
        {
            TargetWaypoint = wayPoint1.transform.position;
        }

        yield return null;

        shopkeeperAgent.SetDestination(wayPoint2.position);

        // The agent halts at its stopping distance, so arrival allows that plus 0.1.
        while(Vector3.Distance(shopkeeper.transform.position, wayPoint2.position)>shopkeeperAgent.stoppingDistance+0.1f)
        {
            yield return null;
        }

        StartCoroutine(Waiting());

        while (waiting)
        {
            yield return null;
        }

        // Holds the shopkeeper past the timer for as long as the player is shopping.
        if (shopkeeperManager.shopping)
        {
            while (shopkeeperManager.shopping)
            {
                yield return null;
            }
        }

        shopkeeperAgent.SetDestination(TargetWaypoint);

        while (Vector3.Distance(shopkeeper.transform.position, TargetWaypoint) > shopkeeperAgent.stoppingDistance + 0.1f)
        {
            yield return null;
        }

        shopkeeper.SetActive(false);

        // Waits for night before clearing spawned, allowing one walk per day.
        while (sunRotate.day)
        {
            yield return null;
        }

        spawned = false;
    }

    IEnumerator Waiting()
    {
        waiting = true;
        
        float lerp = 0;
        
        Quaternion targetrotation = wayPoint2.rotation;

        // lerp rises 0.5 per second, so the turn takes about 2 s; once lerp reaches 1, Slerp lands
        // exactly on the target.
        while (lerp < 1)
        {
            lerp += 0.5f * Time.deltaTime;

            shopkeeper.transform.rotation = Quaternion.Slerp(shopkeeper.transform.rotation, targetrotation, lerp);

            yield return null;
        }

        yield return new WaitForSeconds(waitTime);

        waiting = false;
    }
}
