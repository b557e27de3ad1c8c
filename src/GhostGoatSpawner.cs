/*
 * Spawns ghost goat prefabs at x 12 with a random z, either singly or as a timed wave of four, and
 * destroys every object tagged Ghost Goat on request. With cheats on, a single K press spawns one
 * goat at once and also starts the wave coroutine.
 */
using UnityEngine;
using System.Collections;

public class GhostGoatSpawner : MonoBehaviour {

	private GameManager gameManager;

	public GameObject ghostgoat;

	public GameObject[] ghostgoatArray;
    private sunRotate sunRotate;

	private Vector3 startTarget;

	// Use this for initialization
    void Start()
    {
		gameManager = GameObject.Find ("God").GetComponent<GameManager>();
		ghostgoatArray = new GameObject[1];
        sunRotate = GameObject.Find("Sun Pivot").GetComponent<sunRotate>();
	}

	// Update is called once per frame
	void Update () {

		if (gameManager.cheatsOn && Input.GetKeyDown (KeyCode.K)) {
			StartCoroutine(SpawnGoats());
		}

		if (gameManager.cheatsOn) {
			if (Input.GetKeyDown (KeyCode.K)) {
				SpawnGoat();
			}
		}
	}

    public IEnumerator SpawnGoats()
    {
        yield return new WaitForSeconds(20f);
        // Polls once per frame until NightTimeSetter reports goat bed time; the wave begins 25
        // seconds after that.
        while (!NightTimeSetter.GetGoatBedTime())
            yield return null;
        yield return new WaitForSeconds(25f);
        SpawnGoat();
        yield return new WaitForSeconds(2f);
        SpawnGoat();
        yield return new WaitForSeconds(2f);
        SpawnGoat();
        yield return new WaitForSeconds(2f);
        SpawnGoat();
        yield return new WaitForSeconds(2f);
    }

	public void SpawnGoat()
    {
        // z falls between -11 and 19, and y stays at 0.
        startTarget = new Vector3(12f, 0f, (Random.Range(-11f, 19f)));
        Instantiate (ghostgoat, startTarget, transform.rotation);	
	}

	public void UpdateArray()
    {
		ghostgoatArray = GameObject.FindGameObjectsWithTag("Ghost Goat");
	}

	public void DeleteGoats()
    {
		// Refreshes the array first so that goats spawned since the last lookup are destroyed too.
		UpdateArray ();
		for (int g = 0; g < ghostgoatArray.Length; g++)
			Destroy(ghostgoatArray[g], 0f);
	}
}
