using System.Collections;
using UnityEngine;

/// <summary>
/// Now and then by day, sends a song bird from a bird target to one of the perches; it sits a
/// while and flies off to another bird target. From day 6, when the morning ambience loses its
/// birdsong, no more birds come.
/// </summary>
public class SpawnSongBirds : MonoBehaviour
{
    public GameObject songBird;
    public Transform[] perches;
    public float waitTime = 20f;
    public float speed = 2f;
    private sunRotate sunRotate;

    // Start is called before the first frame update
    void Start()
    {
        sunRotate = GameObject.Find("Sun Pivot").GetComponent<sunRotate>();
        StartCoroutine(SongBirds());
    }

    /// <summary>
    /// A bird every 10 to 30 seconds. Birds landing on a taken perch make the sitting one flee.
    /// </summary>
    IEnumerator SongBirds()
    {
        while (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 6)
        {
            yield return new WaitForSeconds(Random.Range(10f, 30f));
            if (sunRotate.day && PlayerPrefs.GetInt(PlayerPrefsController.dayCount) < 6)
            {
                GameObject[] flyLocations = GameObject.FindGameObjectsWithTag("Bird Target");
                Transform inLocation = flyLocations[Random.Range(0, flyLocations.Length)].transform;
                Transform outLocation = flyLocations[Random.Range(0, flyLocations.Length)].transform;
                Transform perch = perches[Random.Range(0, perches.Length)];
                GameObject bird = Instantiate(songBird, inLocation.position, inLocation.rotation);
                StartCoroutine(bird.GetComponent<SongBird>().Fly(perch, outLocation, waitTime, speed));
            }
        }
    }
}
