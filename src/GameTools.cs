using UnityEngine;

/// <summary>
/// Sound helpers at the effect volume set in the options.
/// </summary>
public static class GameTools
{
    // One-shot effect; several can overlap on the same source.
    public static void PlayEff(AudioSource source, AudioClip clip)
    {
        if (source == null || clip == null)
            return;
        source.PlayOneShot(clip, GameRecordUtil.EffectVolumn);
    }

    // Called every physics step (walk sounds): starts the clip only when it is not already playing,
    // so the sound keeps going while the calls go on and stops after them.
    public static void Play(AudioSource source, AudioClip clip)
    {
        if (source == null || clip == null || (source.isPlaying && source.clip == clip))
            return;
        source.clip = clip;
        source.volume = GameRecordUtil.EffectVolumn;
        source.Play();
    }
}
