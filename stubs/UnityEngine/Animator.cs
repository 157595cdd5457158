// Stand-in for UnityEngine.Animator (Mecanim). There is no controller: parameters are kept by hash, Play/CrossFade set
// the current state of a layer at once (no transitions) and its time advances (each state lasts 1 s); the host gives
// a state the tag its controller would (EngineHost.SetStateTag). Nothing is posed, so the root follows the transform;
// animation events are not fired (the host calls them). On an inactive object it answers an empty state, as the
// engine resets an Animator when its object is deactivated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int nameHash, tagHash;
        internal int shortHash;
        public float normalizedTime, length;
        public bool loop;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == nameHash || h == shortHash; }
        public bool IsTag(string tag) => Animator.StringToHash(tag) == tagHash;
    }

    public class Animator : Behaviour
    {
        [Serializable] class State { public int full, shortH, tag; public float time; }

        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static uint[] crc;
        readonly Dictionary<int, State> layers = new Dictionary<int, State>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        public float speed = 1f;
        public bool applyRootMotion;

        // CRC-32 of the name, so "" is 0 (the hash of an empty tag).
        public static int StringToHash(string name)
        {
            if (crc == null)
            {
                crc = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; crc[n] = c; }
            }
            uint h = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? "")) h = crc[(h ^ b) & 0xFF] ^ (h >> 8);
            int r = (int)(h ^ 0xFFFFFFFFu);
            lock (names) names[r] = name;
            return r;
        }

        public void SetFloat(string name, float v) => floats[StringToHash(name)] = v;
        public void SetFloat(int id, float v) => floats[id] = v;
        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once; Unity moves it toward
        /// the target over dampTime.
        /// </summary>
        public void SetFloat(int id, float v, float dampTime, float deltaTime) => floats[id] = v;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetInteger(string name, int v) => ints[StringToHash(name)] = v;
        public void SetInteger(int id, int v) => ints[id] = v;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out int v) ? v : 0;
        public void SetBool(string name, bool v) => bools[StringToHash(name)] = v;
        public void SetBool(int id, bool v) => bools[id] = v;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
        /// <summary>
        /// The trigger stays true until ResetTrigger, as no transition consumes it here the way one
        /// does in Unity.
        /// </summary>
        public void SetTrigger(string name) => bools[StringToHash(name)] = true;
        public void SetTrigger(int id) => bools[id] = true;
        public void ResetTrigger(string name) => bools[StringToHash(name)] = false;
        public void ResetTrigger(int id) => bools[id] = false;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(StringToHash(stateName.Contains(".") ? stateName : (layer > 0 ? "Layer" + layer : "Base Layer") + "." + stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Layer -1 always means layer 0 here; Unity's -1 plays the first state with that hash
            // in any layer.
            if (layer < 0) layer = 0;
            if (!layers.TryGetValue(layer, out State s) || s.full != stateNameHash)
            {
                string n;
                lock (names) names.TryGetValue(stateNameHash, out n);
                s = layers[layer] = new State { full = stateNameHash, shortH = n != null ? StringToHash(n.Substring(n.LastIndexOf('.') + 1)) : stateNameHash };
            }
            if (!float.IsNegativeInfinity(normalizedTime)) s.time = normalizedTime;
        }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(stateName, layer, normalizedTime);
        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(stateNameHash, layer, normalizedTime);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            gameObject.activeInHierarchy && layers.TryGetValue(layerIndex, out State s)
                ? new AnimatorStateInfo { nameHash = s.full, shortHash = s.shortH, tagHash = s.tag, normalizedTime = s.time, length = 1f }
                : new AnimatorStateInfo { length = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
        public bool IsInTransition(int layerIndex) => false;
        internal void SetTag(int layer, string tag) { if (layers.TryGetValue(layer, out State s)) s.tag = StringToHash(tag); }

        public Vector3 rootPosition { get => transform.position; set => transform.position = value; }
        public Quaternion rootRotation { get => transform.rotation; set => transform.rotation = value; }
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;

        public void Update(float deltaTime) { foreach (State s in layers.Values) s.time += deltaTime * speed; }
        internal override void EngineFrame(float dt) => Update(dt);
    }
}
