using System.Collections;
using UnityEngine;

/// <summary>
/// Tikvah's giggle while the stick is held. It fades in at 0.5 volume per second up to the volume
/// it started with, and fades out the same way when the stick is dropped.
/// </summary>
public class TikvahGiggle : MonoBehaviour
{
    private AudioSource giggle;
    private float giggleMaxVolume;
    private bool giggling;

    void Start()
    {
        giggle = GetComponent<AudioSource>();
        giggleMaxVolume = giggle.volume;
        giggling = false;
    }

    public IEnumerator Giggle()
    {
        giggling = true;
        giggle.volume = 0;
        giggle.Play();

        float lerp = 0;
        while (lerp < giggleMaxVolume && giggling)
        {
            lerp += 0.5f * Time.deltaTime;
            giggle.volume = lerp;
            yield return null;
        }
    }

    /// <summary>
    /// Fades out from the current volume, then stops. A pick-up during the fade takes over.
    /// </summary>
    public IEnumerator GiggleStop()
    {
        giggling = false;

        float lerp = giggle.volume;
        while (lerp > 0)
        {
            if (giggling)
            {
                yield break;
            }
            lerp -= 0.5f * Time.deltaTime;
            giggle.volume = lerp;
            yield return null;
        }

        giggle.Stop();
    }
}
