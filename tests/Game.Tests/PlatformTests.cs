/*
 * Covers platform-facing pieces: music handover between menu and level, volume settings reaching
 * listeners through events, page-view logging on flush, the SDK bridges on and off Android,
 * localization config, a debug blast cube and a fading alert tip. The helpers capture console
 * output and reset the SDK singletons so each test sees a fresh bridge. They also drive a fixed
 * sequence of bridge calls whose Java calls are read back from AndroidJavaObject.Calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlatformTests
{
    // The level's background music object, as a loaded scene brings it.
    static MusicManager LevelMusic()
    {
        GameObject p = EngineHost.CreatePrefab("BGM", typeof(AudioSource), typeof(MusicManager));
        p.audio.clip = new AudioClip { length = 100 };
        p.GetComponent<MusicManager>().isBackgroundMusic = true;
        // The instantiated copy stands for the one a loaded scene brings. It must register as
        // MusicManager.self and take over from the menu music.
        return ((GameObject)Object.Instantiate(p)).GetComponent<MusicManager>();
    }

    static string Console(Action a)
    {
        TextWriter o = System.Console.Out;
        StringWriter w = new StringWriter();
        System.Console.SetOut(w);
        // The finally restores the previous writer even if the action throws, so later output is
        // not lost.
        try { a(); } finally { System.Console.SetOut(o); }
        return w.ToString();
    }

    // The SDK bridges as a new run of the program finds them.
    static void NewSdks()
    {
        foreach (Type t in new[] { typeof(AnZhiSDK), typeof(BaiduSDK), typeof(TencentSDK) })
            t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static void CallSdks()
    {
        NewSdks();
        AnZhiSDK.Instance.Init();
        AnZhiSDK.Instance.Login();
        BaiduSDK.Instance.Init(true);
        BaiduSDK.Instance.GamePause();
        TencentSDK.Instance.showBannerAd();
        TencentSDK.Instance.closeBannerAd();
        TencentSDK.Instance.showInterstitialAd();
        TencentSDK.Instance.closeInterstitialAd();
    }

    [Fact]
    public void level_music_replaces_menu_music_clicks_sound_and_boss_death_stops_it()
    {
        World.Boot();
        musicManager m = musicManager.self;
        m.bgAudio.clip = new AudioClip { length = 100 };
        m.bgAudio.Play();
        m.clickClip = new AudioClip();
        m.onClickBtn();
        // onClickBtn plays the click through the menu music manager's own AudioSource.
        Assert.True(m.audio.isPlaying);
        MusicManager level = LevelMusic();
        // Creating the level music makes it the current MusicManager and stops the menu bgAudio.
        // It starts playing only after a Step.
        Assert.Same(level, MusicManager.self);
        Assert.False(m.bgAudio.isPlaying);
        EngineHost.Step();
        Assert.True(level.audio.isPlaying);
        // OnStopBossBG called on the menu manager must stop the level music as well.
        m.OnStopBossBG();
        Assert.False(level.audio.isPlaying);
    }

    [Fact]
    public void Volume_settings_reach_the_music_and_the_hero_through_their_events()
    {
        World.Boot();
        // Volume 0 is set before the level music exists and must already apply when it is created.
        GameRecordUtil.MusicVolumn = 0;
        MusicManager level = LevelMusic();
        Assert.Equal(0f, level.audio.volume);
        GuideTests.Level();
        PlayerControl.self.enabled = true;
        GameRecordUtil.MusicVolumn = 0.5f;
        GameRecordUtil.EffectVolumn = 0.25f;
        Assert.Equal(0.5f, level.audio.volume);
        Assert.Equal(0.5f, musicManager.self.bgAudio.volume);
        Assert.Equal(0.25f, PlayerControl.self.audio.volume);
        // After the level music is destroyed, changing the volume must still update the menu
        // music.
        Object.DestroyImmediate(level.gameObject);
        GameRecordUtil.MusicVolumn = 1;
        Assert.Equal(1f, musicManager.self.bgAudio.volume);
    }

    [Fact]
    public void Flush_sends_one_page_log_per_open_page()
    {
        World.Boot();
        // Pages A to C get ids 11, 12 and 13. PageZero keeps its unset id and is expected to log
        // an error when shown.
        int id = 11;
        foreach (string n in new[] { "PageA", "PageB", "PageC" })
            World.Panel<LogPage>(n).GetComponent<LogPage>().pageId = id++;
        World.Panel<LogPage>("PageZero");
        foreach (string n in new[] { "PageA", "PageB", "PageC", "PageZero" })
            World.Show<LogPage>(n);
        Assert.Contains(EngineHost.LogErrors, e => e.Contains("PageZero"));
        UIManager.instance.HidePanel("PageB", false);
        // With PageB hidden, Flush writes one page line each for ids 11 and 13. The id is read as
        // the third space-separated word minus its first five characters. A second Flush writes
        // nothing, so flushed entries are cleared.
        string log = Console(LogPageManager.Instance.Flush);
        Assert.Equal(new[] { "11", "13" }, log.Split('\n').Where(l => l.StartsWith("[page] kind=1")).Select(l => l.Split(' ')[2].Substring(5)));
        Assert.Equal("", Console(LogPageManager.Instance.Flush));
    }

    [Fact]
    public void SDK_bridges_make_their_Java_calls_on_Android()
    {
        World.Fresh();
        CallSdks();
        // UnityPlayer calls are filtered out, leaving only the bridge calls in the order they were
        // made.
        var calls = AndroidJavaObject.Calls.Where(c => c.ClassName != "com.unity3d.player.UnityPlayer").ToList();
        Assert.Equal(new[] { "AnZhiSDK.init", "AnZhiSDK.login", "BaiDuSDKAPI.init", "BaiDuSDKAPI.gamePause", "GdtSdkApi.showBannerAd",
            "GdtSdkApi.closeBannerAd", "GdtSdkApi.showInterstitialAd", "GdtSdkApi.closeInterstitialAd" },
            calls.Select(c => c.ClassName.Split('.').Last() + "." + c.Method));
        // The Init(true) flag must arrive as the second argument of the third call, and the banner
        // call's first argument must be a Java object.
        Assert.Equal(true, calls[2].Args[1]);
        Assert.IsAssignableFrom<AndroidJavaObject>(calls[4].Args[0]);
    }

    [Fact]
    public void SDK_bridges_call_nothing_off_Android()
    {
        World.Fresh();
        // On a non-Android platform, the same call sequence must make no Java call at all.
        EngineHost.Platform = RuntimePlatform.WindowsPlayer;
        CallSdks();
        Assert.Empty(AndroidJavaObject.Calls);
    }

    [Fact]
    public void LocalizeConfig_gives_both_texts_and_reloads_the_language_on_edit()
    {
        World.Fresh();
        LocalizeConfig c = EngineHost.Place<LocalizeConfig>();
        c.localizations = new[] { new LocalString { key = "a", english = "Start", chinese = "开始" }, new LocalString { key = "b", english = "Back", chinese = "返回" } };
        // Get(1) returns the second entry's English and Chinese texts, in that order.
        Assert.Equal(new[] { "Back", "返回" }, c.Get(1));
        Localization.language = "English";
        PlayerPrefs.SetString("Language", "Chinese");
        // OnValidate re-reads the saved Language preference into Localization.language.
        c.gameObject.SendMessage("OnValidate");
        Assert.Equal("Chinese", Localization.language);
    }

    [Fact]
    public void debug_box_shows_its_blast_cube_for_5_seconds()
    {
        World.Fresh();
        GameObject box = new GameObject("box", typeof(Rigidbody), typeof(Box), typeof(BoxDebug));
        box.rigidbody.isKinematic = true;
        box.GetComponent<Box>().type = BoxType.stone;
        box.GetComponent<Box>().explodeRadius = 2;
        box.GetComponent<BoxDebug>().isDebug = true;
        // A grounded stone box with explodeRadius 2 spawns a Cube scaled 2 on every axis. The cube
        // must still exist at 4.9 seconds and be gone by 5.1.
        box.SendMessage("OnGrounded");
        GameObject cube = GameObject.Find("Cube");
        Assert.Equal(Vector3.one * 2, cube.transform.localScale);
        EngineHost.StepSeconds(4.9f);
        Assert.True(cube != null);
        EngineHost.StepSeconds(0.2f);
        Assert.True(cube == null);
    }

    [Fact]
    public void showAlertTip_rises_fades_in_and_goes_after_about_2_seconds()
    {
        World.Fresh();
        UITipsShow u = EngineHost.Place<UITipsShow>();
        u.alertItem = EngineHost.CreatePrefab("alert", typeof(UILabel), typeof(AlertItem));
        // The tip label must reach a local y of about 250 with full alpha after 0.4 seconds, and
        // be destroyed by 2.2 seconds.
        u.showAlertTip("当前角色已满级！");
        UILabel l = u.GetComponentInChildren<UILabel>();
        Assert.Equal("当前角色已满级！", l.text);
        EngineHost.StepSeconds(0.4f);
        Assert.Equal(250f, l.transform.localPosition.y, 1);
        Assert.Equal(1f, l.alpha, 2);
        EngineHost.StepSeconds(1.8f);
        Assert.True(l == null);
    }
}
