/*
 * Static coroutines that look up a named object's AudioSource at once, then play, stop or pause it
 * after a delay in seconds. The lookup happens before the wait, so the object must exist when the
 * coroutine starts. They must be run through StartCoroutine on some MonoBehaviour.
 */
using UnityEngine;
using System.Collections;

    public static class SoundPlay
    {
        public static IEnumerator Play(string objectName, float delay)
        {
            AudioSource soundSource = GameObject.Find(objectName).GetComponent<AudioSource>();

            yield return new WaitForSeconds(delay);

            soundSource.Play();
        }

        public static IEnumerator Stop (string objectName, float delay)
        {
            AudioSource soundSource = GameObject.Find(objectName).GetComponent<AudioSource>();

            yield return new WaitForSeconds(delay);

            soundSource.Stop();
        }
        public static IEnumerator Pause(string objectName, float delay)
        {
            AudioSource soundSource = GameObject.Find(objectName).GetComponent<AudioSource>();

            yield return new WaitForSeconds(delay);

            soundSource.Pause();
        }
    }
