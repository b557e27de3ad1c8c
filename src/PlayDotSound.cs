/*
 * Plays this GameObject's AudioSource whenever PlayDot is called.
 */
using UnityEngine;

public class PlayDotSound : MonoBehaviour
{
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayDot()
    {
        // Needs Start to have run first to set audioSource.
        audioSource.Play();
    }
}
