/*
 * Places copies of the raven prefab at preset transforms and later sends them flying.
 * SpawnAllRavens removes all Crow-tagged objects, spawns one raven at each entry of ravenLocations
 * and starts the flock sound. It then polls the saved day count each frame until it reaches 11,
 * and starts RavensFly. RavensFly gives each crow a random "Bird Target", starting the flights
 * slightly apart, then stops the sound.
 */
using System.Collections;
using UnityEngine;

public class SpawnRavens : MonoBehaviour
{
    public GameObject raven;
    private AudioSource audioSource;
    private GameObject[] existingRavens;

    public Transform[] ravenLocations;
    public Transform raven1Position;
    public Transform raven2Position;
    public Transform raven3Position;




    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }


    /// <summary>
    /// Spawns three ravens at fixed transforms, one per frame.
    /// </summary>
    public IEnumerator Spawn3Ravens ()
    {
        Instantiate(raven, raven1Position.position, raven1Position.rotation);
        yield return null;
        Instantiate(raven, raven2Position.position, raven2Position.rotation);
        yield return null;
        Instantiate(raven, raven3Position.position, raven3Position.rotation);
    }


    public IEnumerator SpawnAllRavens()
    {
        existingRavens = GameObject.FindGameObjectsWithTag("Crow");
        for (int i = 0; i < existingRavens.Length; i++)
        {
            Destroy(existingRavens[i]);
        }

        // Destroy takes effect at the end of the frame, so waiting one frame lets the old ravens
        // go before new ones appear.
        yield return null;        
        for (int i = 0; i < ravenLocations.Length; i++)
        {
            Instantiate(raven, ravenLocations[i].position, ravenLocations[i].rotation);
        }
        audioSource.Play();
        while (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 11)
        {
            yield return null;
        }

        StartCoroutine(RavensFly());
    }

    public IEnumerator RavensFly()
    {
        existingRavens = GameObject.FindGameObjectsWithTag("Crow");
        GameObject[] flyToLocations = GameObject.FindGameObjectsWithTag("Bird Target");
        // The integer Range excludes its upper bound, so three targets give an index of 0, 1 or 2.
        int randomLocation = Random.Range(0, flyToLocations.Length);

        yield return null;
        for (int i = 0; i < existingRavens.Length; i++)
        {
            // Each Crow-tagged object needs a Ravens component.
            StartCoroutine(existingRavens[i].GetComponent<Ravens>().CrowFly(flyToLocations[randomLocation].transform));
            randomLocation = Random.Range(0, flyToLocations.Length);
            yield return new WaitForSeconds(Random.Range(0.01f, 0.1f));
        }
        // The sound stops once the last flight has started, not when the ravens arrive.
        MuteRavens();
    }

    public void MuteRavens()
    {
        audioSource.Stop();
    }
    public void PlayRavens()
    {
        audioSource.Play();
    }

}
