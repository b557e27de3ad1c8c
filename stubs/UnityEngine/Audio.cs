// Stand-in for the Unity engine's audio (UnityEngine.AudioSource, AudioClip and
// UnityEngine.Audio.AudioMixerSnapshot): plain state, no sound. A playing source reports isPlaying
// until its clip's length has passed in game time (a looping one until it is stopped).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank clip lasts one second.</summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        /// <summary>Seconds played of the clip.</summary>
        public float time;

        bool playing;

        public bool isPlaying { get { return playing; } }

        float Length { get { return clip != null ? clip.length : 1f; } }

        public void Play() { time = 0f; playing = true; }
        public void Stop() { time = 0f; playing = false; }
        public void Pause() { playing = false; }

        // A source on an object that comes into the scene plays its clip, if it has one and says so.
        protected internal override void OnAttached() { if (enabled && playOnAwake && clip != null) Play(); }
        protected internal override void OnEnabledChanged() { if (enabled && playOnAwake && clip != null) Play(); }

        protected internal override void EngineUpdate()
        {
            if (!enabled) return;
            if (!playing) return;
            time += Time.deltaTime;
            if (time < Length) return;
            if (loop) time = Length > 0f ? time % Length : 0f;
            else { playing = false; time = 0f; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>Stand-in only: the snapshot last transitioned to.</summary>
        public static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach) { current = this; }
    }
}
