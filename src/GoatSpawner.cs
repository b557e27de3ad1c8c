/*
 * Creates goats from a prefab and tracks them in goatArray, which UpdateArray rebuilds from every
 * object tagged "Goat", setting i to the last index. SpawnGoat places a goat at a random pasture
 * point and SpawnGoatFromHouse places one at the goat house; both then give it a randomized
 * material through MakeOver. The remaining coroutines and methods walk goatArray to send goats to
 * bed, wake them, kill, delete or count them. Several steps depend on the day count, with days 9,
 * 10 and 11 treated specially.
 */
using UnityEngine;
using System.Collections;

public class GoatSpawner : MonoBehaviour
{

    private GameManager gameManager;
    public Shader shader;
    public Texture texture;
    public Color colour;
    public GameObject goat;
    public GameObject[] goatArray;
    public int i;
    private AudioSource ding;
    public Transform goatHouseTransform;
    public sunRotate sunRotate;
    public int aliveGoats;
    public int deathCount;

    float locationx;
    float locationz;
    float offsetx;
    float offsety;
    float rotationy;
    float scalex = 1.0f;
    float scaley = 1.0f;
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        ding = GetComponent<AudioSource>();
        // Defaults to two goats when no count has been saved yet.
        if (!PlayerPrefs.HasKey(PlayerPrefsController.goatCount)) {
            PlayerPrefs.SetInt(PlayerPrefsController.goatCount, 2);
        }

        deathCount = 0;
        i = 0;
        // Starts with one empty slot, so the goatArray[0] checks in SpawnGoat work before any goat
        // exists.
        goatArray = new GameObject[1];
        StartCoroutine(InitialSpawn());

    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.L))
        {
            UpdateArray();
        }
        if (i < 0)
        {
            i = 0;
        }
        if (gameManager.cheatsOn == true)
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                SpawnGoat();
            }
        }
    }
    private IEnumerator InitialSpawn()
    {
        yield return null;
        // Day 0 always gives two goats half a second apart, whatever goatCount holds; later days
        // respawn the saved goatCount.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 0)
        {
            yield return null;
            SpawnGoat();
            yield return new WaitForSeconds(.5f);
            SpawnGoat();
        }
        else
        {
            for (int i = 0; i < PlayerPrefs.GetInt(PlayerPrefsController.goatCount); i++)
            {
                SpawnGoat();
                yield return new WaitForSeconds(.5f);
            }
        }
        // Here i is the field, not the loop variable below. On day 10 every goat's agent speed is
        // divided by 1.5, so 3 becomes 2.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10 && goatArray[i] != null) {
            for (int i = 0; i < PlayerPrefs.GetInt(PlayerPrefsController.goatCount); i++)
            {
                if (goatArray[i] != null) {
                    goatArray[i].GetComponent<UnityEngine.AI.NavMeshAgent>().speed = goatArray[i].GetComponent<UnityEngine.AI.NavMeshAgent>().speed / 1.5f;
                }
            }
        }
    }

    public void SpawnGoat()
    {
        // No goats are spawned on day 11 or later.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 11)
        {
            return;
        }
        // When a rebuild finds no goats, the empty array is replaced by a single null slot, and
        // UpdateArray will have left i at -1.
        if (goatArray.Length == 0)
        {
            goatArray = new GameObject[1];
        }

        // With no goats the array is [null] and i is 0, so the goat lands in slot 0. With one
        // goat, slot 0 is filled, i becomes 1 and the write goes to slot 0 again. Either way
        // UpdateArray below rebuilds the array from the tags, so the slot written here matters
        // only until then.
        if(goatArray[0] != null){
        i++;
        }
        locationx = Random.Range(-6f, 6f);
        locationz = Random.Range(-2.0f, 7f);
        rotationy = Random.Range(0f,360f);
        // The spawner itself moves to a random point (x from -6 to 6, z from -2 to 7) with a
        // random yaw, and the goat copies that pose.
        transform.position = new Vector3(locationx, 0, locationz);
        transform.rotation = Quaternion.Euler(0,rotationy, 0);
        if (i > 0)
        {
            goatArray[i - 1] = Instantiate(goat, transform.position, transform.rotation);
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9 )
            {
                // Goats made on day 9 start out starving.
                goatArray[i - 1].GetComponent<Goat>().starve = true;
            }
        }
        else if (i == -1)
        {
            // i is -1 only when the rebuild found no goats and Update has not yet reset it to 0.
            goatArray[i + 1] = Instantiate(goat, transform.position, transform.rotation);
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9)
            {
                goatArray[i + 1].GetComponent<Goat>().starve = true;
            }
        }
        else
        {
            goatArray[i] = Instantiate(goat, transform.position, transform.rotation);
            if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9)
            {
                goatArray[i].GetComponent<Goat>().starve = true;
            }
        }

        // The ding plays only once gameManager.time is past 5, so the earliest spawns are silent.
        if (gameManager.time > 5f)
        {
            ding.Play();
        }
        UpdateArray();
        // MakeOver receives the last index of the rebuilt array.
        MakeOver(i);



    }
    public void SpawnGoatFromHouse()
    {
        if (goatArray.Length == 0)
        {
            goatArray = new GameObject[1];
        }
        if (goatArray[0] != null)
        {
            i++;
        }
        if (i > 0)
        {
            goatArray[i - 1] = Instantiate(goat, goatHouseTransform.position, goatHouseTransform.rotation);

        }
        else if (i == -1)
        {
            goatArray[i + 1] = Instantiate(goat, goatHouseTransform.position, goatHouseTransform.rotation);

        }
        else
        {
            goatArray[i] = Instantiate(goat, goatHouseTransform.position, goatHouseTransform.rotation);
        }

        UpdateArray();
        MakeOver(i);


    }

    void MakeOver(int i)
    {
        // Each goat gets a new Material with a random texture offset of up to 100 on each axis and
        // a scale from -0.3 to 0.3 (negative values mirror the texture), so no two goats share a
        // material.
        offsetx = Random.Range(-100f, 100f);
        offsety = Random.Range(-100f, 100f);
        scalex = Random.Range(-.3f, .3f);
        scaley = Random.Range(-.3f, .3f);
        var renderer = goatArray[i].GetComponentInChildren<SkinnedMeshRenderer>();
        renderer.material = new Material(shader);
        renderer.material.mainTexture = texture;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(offsetx, offsety));
        renderer.material.SetTextureScale("_MainTex", new Vector2(scalex, scaley));
        renderer.material.SetColor("_Color", colour);
        UpdateArray();
    }


    public void UpdateArray()
    {
        // Objects passed to Destroy are still found here until the end of the frame, which is why
        // rebuilds after a delete wait a frame.
        goatArray = GameObject.FindGameObjectsWithTag("Goat");
        i = goatArray.Length - 1;
    }

    public IEnumerator GoatBedTimeTrigger()
    {
        // Bedtime is skipped on days 10 and 11, read here from gameManager rather than
        // PlayerPrefs.
        if (gameManager.dayCount == 10 || gameManager.dayCount == 11)
        {
            yield break;
        }
        for (int i = 0; i < goatArray.Length; i++)
        {
            if (goatArray[i] != null)
            {
                StartCoroutine(goatArray[i].GetComponent<Goat>().GoatBedTime(goatHouseTransform));
                StartCoroutine(goatArray[i].GetComponent<HungerMouseOverIcon>().IconOff());
                // Goats leave two seconds apart; null slots are passed over without waiting.
                yield return new WaitForSeconds(2);
            }
        }
    }
    public IEnumerator GoatWakeUpTrigger()
    {
        yield return new WaitForSeconds(3);

        // Each slot gets a fresh random target and a four-second wait, even when the slot is
        // empty.
        for (int i = 0; i < goatArray.Length; i++)
        {
            locationx = Random.Range(-6f, 6f);
            locationz = Random.Range(-2.0f, 7f);

            transform.position = new Vector3(locationx, 0, locationz);
            if (goatArray[i] != null)
            {
                StartCoroutine(goatArray[i].GetComponent<Goat>().GoatWakeUp(goatHouseTransform, transform.position));
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 9)
                {
                    goatArray[i].GetComponent<Goat>().starve = true;
                }
                if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10)
                {
                    // Divides the current agent speed, so 3 becomes 2.
                    goatArray[i].GetComponent<UnityEngine.AI.NavMeshAgent>().speed = goatArray[i].GetComponent<UnityEngine.AI.NavMeshAgent>().speed / 1.5f;
                }
            }
            yield return new WaitForSeconds(4);
        }

    }

    public void DisableGoats()
    {
        // Skipped on days 10 and 11.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 10 && PlayerPrefs.GetInt(PlayerPrefsController.dayCount) != 11)
        {
            for (int i = 0; i < goatArray.Length; i++)
            {
                if (goatArray[i] != null)
                {
                    goatArray[i].GetComponent<Goat>().DisableGoat();
                }
            }
        }
    }

    public IEnumerator Plague()
    {
        // Every slot must hold a goat; deaths are spread 0.3 to 1.5 seconds apart.
        for (int i = 0; i < goatArray.Length; i++)
        {
            goatArray[i].GetComponent<Goat>().Dead();
            yield return new WaitForSeconds(Random.Range(0.3f, 1.5f));
        }
        yield return null;
    }

    public void DeleteGoats()
    {
        // Destroy is deferred to the end of the frame, so each rebuild inside this loop still
        // lists the same goats and the length does not change.
        for (int i = 0; i < goatArray.Length; i++)
        {
            Destroy(goatArray[i], 0f);
            UpdateArray();
        }
    }

    public void DeleteThisGoat(GameObject goat)
    {
        if (goat != null)
        {
            Destroy(goat, 0f);
            StartCoroutine(DelayedUpdateArray());
        }
    }

    private IEnumerator DelayedUpdateArray()
    {
        yield return null;
        UpdateArray();
    }

    public void CleanUpGoats()
    {
        // Does nothing while gameManager.time is below 5.
        if (gameManager.time < 5f )
        {
            return;
        }
        if (goatArray.Length > 0)
        {
            // Scans only when slot 0 holds a goat.
            if (goatArray[0] != null)
            {
                for (int i = 0; i < goatArray.Length; i++)
                {
                    if (goatArray[i].GetComponent<Goat>().dead == true)
                    {
                        Destroy(goatArray[i]);
                    }
                }
            }
        }
        // As in DeleteThisGoat: rebuilt a frame later, once the destroyed goats are gone.
        StartCoroutine(DelayedUpdateArray());
    }

    public void AliveGoatCounter()
    {
        if (gameManager.time < 5f)
        {
            return;
        }
        // From day 10 on the count is not refreshed, so aliveGoats keeps its previous value.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 10)
        {
            return;
        }
        aliveGoats = 0;
        // With no goat, or slot 0 empty, aliveGoats stays at 0.
        if (goatArray.Length > 0 && goatArray[0] != null)
        {
            for (int i = 0; i < goatArray.Length; i++)
            {
                if (goatArray[i] != null)
                {
                    if (goatArray[i].GetComponent<Goat>().dead == false)
                    {
                        aliveGoats++;
                    }
                }
            }
        }
    }

}
