// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener. Nothing is heard: a source is playing from
// Play until its clip's length has passed (forever when looping); one-shots count as playing until they end.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless this is set, while Unity's AudioClip.length is
        /// read-only and comes from the loaded audio data.
        /// </summary>
        public float length = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused, woke;
        float oneShotLeft;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;

        public bool isPlaying => (playing && !paused) || oneShotLeft > 0f;

        public void Play() { woke = true; if (clip == null) return; playing = true; paused = false; time = 0f; }
        /// <summary>
        /// The delay is ignored, so playback starts at once, while Unity waits that many samples
        /// before starting.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() { playing = paused = false; time = 0f; oneShotLeft = 0f; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShotLeft = Mathf.Max(oneShotLeft, c.length); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject g = new GameObject("One shot audio");
            g.transform.position = position;
            AudioSource s = g.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.Play();
            Object.Destroy(g, clip.length);
        }

        internal override void EngineFrame(float dt)
        {
            if (!woke) { woke = true; if (playOnAwake) Play(); }
            float step = dt * Mathf.Abs(pitch);
            oneShotLeft -= step;
            if (!playing || paused) return;
            if (clip == null) { playing = false; return; }
            time += step;
            if (time < clip.length) return;
            if (loop) time = clip.length > 0f ? time % clip.length : 0f;
            else { playing = false; time = 0f; }
        }
    }
}
