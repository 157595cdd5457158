// Stand-in for Unity's legacy Animation component, AnimationState, AnimationClip and WrapMode. Nothing is drawn:
// clip states are kept by name (a clip is known once added or played, default length 1 s) and their time advances.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1f, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length => clip.length;
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public int GetClipCount() => states.Count;
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();

        public void AddClip(AnimationClip c, string newName)
        {
            states[newName] = new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode };
        }
        public void RemoveClip(string name) => states.Remove(name);

        /// <summary>
        /// An unknown name gets a fresh one-second clip here, so Play always returns true; Unity's
        /// Play returns false for a clip the component does not hold.
        /// </summary>
        AnimationState Known(string name)
        {
            if (!states.TryGetValue(name, out AnimationState s))
                AddClip(new AnimationClip { name = name }, name);
            return states[name];
        }

        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) => this[name] != null && this[name].enabled;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            if (clip != null && !states.ContainsKey(clip.name)) AddClip(clip, clip.name);
            AnimationState st = Known(name);
            foreach (AnimationState s in states.Values) if (s != st) { s.enabled = false; s.time = 0f; }
            if (!st.enabled) st.time = 0f;
            st.enabled = true;
            return true;
        }
        /// <summary>
        /// The fade length is ignored and the state switches at once, unlike Unity, which blends
        /// over fadeLength.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

        internal override void EngineFrame(float dt)
        {
            foreach (AnimationState s in states.Values)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode m = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (m != WrapMode.Loop && m != WrapMode.PingPong && m != WrapMode.ClampForever && s.time >= s.length)
                { s.enabled = false; s.time = 0f; }
            }
        }
    }
}
