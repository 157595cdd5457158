// Stand-in for Unity's particles: the legacy ParticleEmitter and the ParticleSystem (Shuriken). They keep their
// settings and count live particles, each living its lifetime; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        readonly List<float> lives = new List<float>();
        public bool enabled = true, emit = true;
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
        public int particleCount => lives.Count;

        public void Emit() => Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission)));
        public void Emit(int count) { for (int i = 0; i < count; i++) lives.Add(Random.Range(minEnergy, maxEnergy)); }
        public void ClearParticles() => lives.Clear();

        /// <summary>
        /// This stub only ages particles and never reads emit, while Unity's legacy emitter emits
        /// new particles every frame while emit is true.
        /// </summary>
        internal override void EngineFrame(float dt)
        {
            if (!enabled) return;
            for (int i = 0; i < lives.Count; i++) lives[i] -= dt;
            lives.RemoveAll(l => l <= 0f);
        }
    }

    public class ParticleSystem : Component
    {
        readonly List<float> lives = new List<float>();
        bool playing, paused, woke;
        public float startSize = 1f, startLifetime = 5f, startSpeed = 5f, duration = 5f, simulationSpeed = 1f, emissionRate = 10f, time;
        public Color startColor = Color.white;
        public bool loop = true, playOnAwake = true;
        public int particleCount => lives.Count;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && lives.Count == 0;

        public void Play() { woke = true; playing = true; paused = false; }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.Play(); }
        public void Stop() { playing = paused = false; time = 0f; }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.Stop(); }
        public void Pause() { if (playing) paused = true; }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.Pause(); }
        public void Clear() => lives.Clear();
        public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.Clear(); }
        public void Emit(int count) { for (int i = 0; i < count; i++) lives.Add(startLifetime); }
        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        internal override void EngineFrame(float dt)
        {
            if (!woke) { woke = true; if (playOnAwake) Play(); }
            if (paused) return;
            dt *= simulationSpeed;
            for (int i = 0; i < lives.Count; i++) lives[i] -= dt;
            lives.RemoveAll(l => l <= 0f);
            if (!playing) return;
            float before = time;
            time += dt;
            Emit(Mathf.FloorToInt(time * emissionRate) - Mathf.FloorToInt(before * emissionRate));
            if (time >= duration) { if (loop) time -= duration; else { playing = false; time = 0f; } }
        }
    }
}
