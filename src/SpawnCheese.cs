/*
 * Spawns cheese prefabs at this transform. On start it silently restores the saved cheese count,
 * one every 0.5 s. With cheats on, C spawns one with sound. Each spawn rebuilds cheeseArray from
 * every object tagged Cheese.
 */
using UnityEngine;
using System.Collections;

public class SpawnCheese : MonoBehaviour
{
    GameManager gameManager;

    public GameObject cheese;

    AudioSource audioSource;

    public GameObject[] cheeseArray;

    int i;
    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();

        audioSource = GetComponent<AudioSource>();

        StartCoroutine(InitialSpawn());
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.cheatsOn)
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                SpawnCheeses(true);
            }
        }

    }

    IEnumerator InitialSpawn()
    {
        int cheesesToSpawn = 0;

        // With no saved key there is nothing to restore.
        if (PlayerPrefs.HasKey(PlayerPrefsController.cheeseCount))
        {
            cheesesToSpawn = PlayerPrefs.GetInt(PlayerPrefsController.cheeseCount);
        }

        else
            yield break;

        // Restoring 4 cheeses takes about 2 s, as each spawn is followed by a 0.5 s wait.
        for (int i = 0; i < cheesesToSpawn; i++)
        {
            SpawnCheeses(false);

            yield return new WaitForSeconds(0.5f);
        }
    }


    public void SpawnCheeses(bool soundPlay)
    {
        Instantiate(cheese, transform.position, transform.rotation);

        if (soundPlay)
        {
            audioSource.Play();
        }

        UpdateArray();
    }

    public void UpdateArray()
    {
        // Rebuilds the whole array by tag, so its length follows the number of tagged cheeses
        // found.
        cheeseArray = GameObject.FindGameObjectsWithTag("Cheese");
    }
}
