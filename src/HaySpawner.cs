/*
 * Spawns hay at its own position and keeps hayArray in step with the objects tagged "Hay". On
 * start it spawns the saved hay count half a second apart, or two when nothing is saved. With
 * cheats on, each press of F spawns one more. After a spawn or a destroy, the array is rebuilt one
 * frame later by a coroutine.
 */
using System.Collections;
using UnityEngine;

public class HaySpawner : MonoBehaviour
{
    public GameObject hay;
    private AudioSource ding;
    public GameObject[] hayArray = new GameObject[1];
    private GameManager gameManager;
    public float locationx;
    public float locationz;
    public float scalex = 1;
    public float scaley = 1;
    public float offsetx;
    public float offsety;
    public float rotationz;
    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        ding = GetComponent<AudioSource>();
        // Starts as one null slot, so Length is 1 until the first rebuild replaces the array.
        this.hayArray = new GameObject[1];

        this.hayArray[0] = null;
        StartCoroutine(InitialSpawn());
    }
    IEnumerator InitialSpawn()
    {
        int hayToSpawn = 2;
        if (PlayerPrefs.HasKey(PlayerPrefsController.hayCount))
        {
            hayToSpawn = PlayerPrefs.GetInt(PlayerPrefsController.hayCount);
        }
        for (int i = 0; i < hayToSpawn; i++)
        {
            SpawnHay();
            yield return new WaitForSeconds(.5f);
        }


    }
    void Update()
    {
        if (gameManager.cheatsOn && Input.GetKeyDown(KeyCode.F))
        {
            SpawnHay();
        }
    }


    public void SpawnHay()
    {
        Instantiate(hay, transform.position, Random.rotation);
        // The array is empty only after a rebuild found no "Hay" objects, and then this spawn
        // returns before the ding and the rebuild.
        if (hayArray.Length < 1)
        {
            return;
        }
        // The ding plays only once gameManager.time exceeds 5.
        if (gameManager.time > 5)
        {
            ding.Play();
        }
        UpdateArray();

    }

    void UpdateArray()
    {
        StartCoroutine(UpdateArrayCoRoutine());
    }

    IEnumerator UpdateArrayCoRoutine()
    {
        // Waiting a frame lets a Destroy issued this frame finish, so the tag search no longer
        // returns that hay.
        yield return null;
        this.hayArray = GameObject.FindGameObjectsWithTag("Hay");
    }


    public void DestroyHay(GameObject hay)
    {
        // With one entry, the slot is nulled instead of searched again, so the array keeps length
        // 1.
        if (hayArray.Length == 1)
        {
            this.hayArray[0] = null;
            Destroy(hay, 0);
        }
        else
        {

            Destroy(hay, 0);
            UpdateArray();
        }
    }
}
