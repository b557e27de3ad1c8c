/*
 * Plays a random goat sound on this goat's AudioSource every 10 to 40 seconds until the goat dies.
 * Clips come from the AudioSources on the shared "Goat Sounds" object. Each RandomSound run waits
 * out its timer, plays the clip, rolls a new clip and delay, and starts the next run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GoatSounds : MonoBehaviour {

	private AudioSource[] audioSource;
	private Goat goat;
	private int randomSound;
	private float randomTime;

	// Use this for initialization
	void Start () {
		audioSource = GameObject.Find("Goat Sounds").GetComponents<AudioSource>();
		// The int overload excludes the upper bound, so with 4 sources the index runs from 0 to 3;
		// at least one source is needed.
		randomSound = Random.Range(0, audioSource.Length);
		randomTime = Random.Range(10f, 40f);

		goat = GetComponent<Goat>();

		StartCoroutine(RandomSound());

		GetComponent<AudioSource>().clip = audioSource[randomSound].clip;

	}

	private IEnumerator RandomSound()
	{
        if (goat.dead)
        {
            yield break;
        }


        float countDown = randomTime;

		while ( countDown > 0 )
		{
			countDown -= Time.deltaTime;
			yield return null;
		}
        // Checked again after the wait, so a goat that died meanwhile stays silent and the chain
        // ends.
        if (goat.dead)
        {
            yield break;
        }
		GetComponent<AudioSource>().clip = audioSource[randomSound].clip;
		GetComponent<AudioSource>().Play();

		randomSound = Random.Range(0, audioSource.Length);
		randomTime = Random.Range(10f, 40f);
		StartCoroutine(RandomSound());
	}
}
