/*
 * Keeps an AudioSource's volume in step with the saved music volume. On enable it applies the
 * current value, plays any clip and subscribes to changes; on disable it unsubscribes.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager self;
    public bool isBackgroundMusic;

	// Use this for initialization
    void Awake()
    {
        if (isBackgroundMusic)
        {
            self = this;
            musicManager.stopBG();
        }
    }
	
    void OnEnable()
    {
        GameRecordUtil.MusicEvent += OnMusicChange;
        audio.volume = GameRecordUtil.MusicVolumn;
        if (audio.clip != null)
        {
            audio.Play();
        }
    }

    void OnMusicChange(float volume)
    {
        audio.volume = volume;
    }

    void OnDisable()
    {
        GameRecordUtil.MusicEvent -= OnMusicChange;
    }
}
