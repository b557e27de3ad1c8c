/*
 * Switches music and ambience by transitioning AudioMixerSnapshots and starting AudioSources, with
 * the choices gated on the integer stored under PlayerPrefsController.dayCount. Start stops
 * several sources and runs Morning. Update starts DraftInitial once GameManager.time exceeds 80,
 * and only once because of hasBeenCalled. nightMusicBLocker is shared state: CallNumber3 and Hope
 * set it, SeaMaster and Hope return early while it is set, and Hope and Draft clear it. playedHope
 * stays true once Hope has played, and from then on SeaMaster does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MusicControl : MonoBehaviour
{
    GameManager gameManager;
    sunRotate sunRotate;

	public AudioMixerSnapshot azure, draft, seaMaster, number3, muteMusic, hope;  
    public AudioSource azureSource, draftSource, seaMasterSource, number3Source, hopeSource;
    public AudioMixerSnapshot morningAmbient;
    public AudioSource generalAmbient;
    public AudioMixerSnapshot nightAmbient;
    public AudioMixerSnapshot endGameAmbient;

    public AudioMixerSnapshot morningAmbientNoBirds;

    public AudioSource wind;

    public bool playingHope;
    public bool playedHope;

    bool sadMusicPlaying;
    public bool nightMusicBLocker;

    public bool hasBeenCalled;

    private void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so DraftInitial can only start when the
        // stored count is 0 or lower.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) > 0)
        {
            hasBeenCalled = true;
        }
    }

    // Use this for initialization
    void Start ()
    {
        gameManager = GameObject.Find("God").GetComponent<GameManager>();
        draftSource.Stop();
        seaMasterSource.Stop();
        number3Source.Stop();
        nightMusicBLocker = false;
        sadMusicPlaying = false;
        playingHope = false;
        StartCoroutine(Morning());
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!hasBeenCalled && gameManager.time > 80)
        {
            StartCoroutine(DraftInitial());
            hasBeenCalled = true;
        }
    }

    IEnumerator DraftInitial()
    {
        // On counts 10 and 11 DraftInitial leaves the current music alone.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 11 || PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10)
        {
            yield break;
        }
        StopAll();
        // All tracks go silent, then after 15 s the draft snapshot fades in over 5 s.
        yield return new WaitForSeconds(15);
        draft.TransitionTo(5);
        draftSource.Play();
    }

    public IEnumerator CallNumber3()
    {
        nightMusicBLocker = true;

        StartCoroutine(Number3());
        yield return null;
    }

    public IEnumerator Number3()
    {
        if (!sadMusicPlaying)
        {
            // Stopping before Play restarts the clip from its beginning. sadMusicPlaying is reset
            // only in Start, so Number3 plays at most once per scene load.
            number3Source.Stop();
            sadMusicPlaying = true;
            yield return null;
            number3.TransitionTo(20);
            number3Source.Play();
            yield return new WaitForSeconds(25);
        }
        else
            yield break;
    }

    public IEnumerator SeaMaster()
    {
        if (nightMusicBLocker)
            yield break;
        if (playedHope)
        {
            yield break;
        }
        // The source is stopped, one frame passes, and then the snapshot blends over 20 s while
        // the clip restarts.
        seaMasterSource.Stop();
        yield return null;
        seaMaster.TransitionTo(20);
        seaMasterSource.Play();
    }

    public IEnumerator Draft()
    {
        yield return null;
        // Counts 11 and 0 do nothing and count 10 hands off to Hope; any other count restarts
        // draft and releases the night-music blocker.
        if ((PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 11 || PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 0))
            yield break;
        else if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10)
        {
            StartCoroutine(Hope());
            yield break;
        }
            
        
        draftSource.Stop();
        yield return null;
        draft.TransitionTo(20);
        draftSource.Play();

        nightMusicBLocker = false;
    }

    public IEnumerator Hope()
    {
        if (nightMusicBLocker)
            yield break;
        nightMusicBLocker = true;
        hopeSource.Stop();
        yield return null;
        hope.TransitionTo(20);
        hopeSource.Play();
        playingHope = true;
        playedHope = true;
        // The blocker stays set for the whole clip, so SeaMaster and another Hope are refused
        // until the clip has finished.
        yield return new WaitForSeconds(hopeSource.clip.length);
        playingHope = false;
        nightMusicBLocker = false;
    }

    public IEnumerator Morning()
    {
        // Counts of 10 and above skip the morning ambience, counts 6 to 9 use the no-birds
        // snapshot and lower counts use the one with birds, each blending over 30 s.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 10)
            yield break;
        generalAmbient.Stop();
        yield return null;
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) >= 6)
        {
            morningAmbientNoBirds.TransitionTo(30);
            generalAmbient.Play();
        }
        else
        {
            morningAmbient.TransitionTo(30);
            generalAmbient.Play();
        }
            
    }

    public IEnumerator Night()
    {
        // Only count 10 skips the night snapshot.
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 10)
        {
            yield break;
        }
        yield return null;
        nightAmbient.TransitionTo(30);
    }

    void StopAll()
    {
        azureSource.Stop();
        draftSource.Stop();
        seaMasterSource.Stop();
        number3Source.Stop();
    }

    public IEnumerator Plague()
    {
        endGameAmbient.TransitionTo(30);
        yield return null;
    }

    public IEnumerator EndGame()
    {
        yield return null;
        // The end-game ambience starts its 10 s blend, and one frame later the music-mute snapshot
        // begins a 30 s transition.
        endGameAmbient.TransitionTo(10);
        yield return null;
        muteMusic.TransitionTo(30);
        yield return null;
    }
}
