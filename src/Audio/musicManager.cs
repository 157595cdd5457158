using UnityEngine;

/// <summary>
/// Button and role-choice sounds at the effect volume, and the menu background music (bgAudio, at
/// the music volume) that a level's MusicManager stops.
/// </summary>
public class musicManager : MonoBehaviour
{
    public static musicManager self;
    public AudioClip clickClip;
    public AudioClip choseRoleClip;
    public AudioSource bgAudio;

    void Awake()
    {
        self = this;
        if (audio == null)
            gameObject.AddComponent<AudioSource>();
    }

    void OnEnable()
    {
        GameRecordUtil.MusicEvent += OnMusicChange;
        OnMusicChange(GameRecordUtil.MusicVolumn);
    }

    void OnDisable()
    {
        GameRecordUtil.MusicEvent -= OnMusicChange;
    }

    void OnMusicChange(float volume)
    {
        if (bgAudio != null)
            bgAudio.volume = volume;
    }

    public void onClickBtn()
    {
        GameTools.PlayEff(audio, clickClip);
    }

    public void onChoseRole()
    {
        GameTools.PlayEff(audio, choseRoleClip);
    }

    // The boss level's background music stops when the boss dies.
    public void OnStopBossBG()
    {
        if (MusicManager.self != null)
            MusicManager.self.audio.Stop();
    }

    public static void stopBG()
    {
        if (self != null && self.bgAudio != null)
            self.bgAudio.Stop();
    }
}
