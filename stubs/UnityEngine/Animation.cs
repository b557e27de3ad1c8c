// Stand-in for the Unity engine's animation (UnityEngine.Animator, AnimationCurve): plain state, no
// clips. The parameters live in dictionaries. Stand-in only: AddEvent gives the Animator timed
// animation events (such as footsteps), sent to its object with SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        class TimedEvent
        {
            public string method;
            public float interval;
            public string whileBool;
            public float elapsed;
        }

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        List<TimedEvent> events = new List<TimedEvent>();

        public float speed = 1f;
        /// <summary>The avatar's root motion velocity; there is none here.</summary>
        public Vector3 velocity { get { return Vector3.zero; } }
        /// <summary>Stand-in only: the look-at the Animator was last given.</summary>
        public Vector3 lookAtPosition;
        public float lookAtWeight;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out var v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }

        /// <summary>
        /// Stand-in only: while the bool parameter whileBool is true (always when it is null), every
        /// interval seconds the Animator sends method to its object, as a clip's animation event does.
        /// </summary>
        public void AddEvent(string method, float interval, string whileBool)
        {
            events.Add(new TimedEvent { method = method, interval = interval, whileBool = whileBool });
        }

        protected internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (var e in events.ToArray())
            {
                if (e.whileBool != null && !GetBool(e.whileBool)) { e.elapsed = 0f; continue; }
                e.elapsed += Time.deltaTime * speed;
                if (e.interval <= 0f || e.elapsed < e.interval) continue;
                e.elapsed -= e.interval;
                gameObject.SendMessage(e.method);
            }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>A curve without keys gives 0 everywhere.</summary>
        public float Evaluate(float time) { return 0f; }
    }
}
