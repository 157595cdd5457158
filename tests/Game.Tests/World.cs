using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test scene builder: a fresh engine, saved data and singletons, the loaded tables, and panel prefabs.
/// </summary>
public static class World
{
    static World()
    {
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests_" + Environment.ProcessId);
    }

    /// <summary>Empty scene, no saved data, no Java answers, new per-run singletons.</summary>
    public static void Fresh()
    {
        EngineHost.Reset();
        EngineHost.ClearPrefs();
        AndroidJavaObject.ClearCalls();
        foreach (Type t in typeof(ConfigManager).Assembly.GetTypes())
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(LanbeRa.TSingleton<>))
                    b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Static events outlive the scene: a new process starts with no subscribers.
            foreach (EventInfo e in t.GetEvents(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
                t.GetField(e.Name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Time.timeScale = 1f;
        GameState.state = eGameState.None;
    }

    /// <summary>Fresh scene with ConfigManager loaded (tables and the "config" objects) and the UI root.</summary>
    public static ConfigManager Boot()
    {
        Fresh();
        EngineHost.RegisterPrefab("config/Player", EngineHost.CreatePrefab("Player", typeof(PlayerConfig)));
        EngineHost.RegisterPrefab("config/MonsterConfig", EngineHost.CreatePrefab("MonsterConfig", typeof(MonsterConfig)));
        ConfigManager c = EngineHost.Place<ConfigManager>();
        for (int i = 0; i < 100 && !c.IsLoaded; i++) EngineHost.Step();
        Assert.True(c.IsLoaded);
        EngineHost.Place<UIManager>(new GameObject("UI Root"));
        EngineHost.Place<musicManager>();
        return c;
    }

    /// <summary>
    /// A level with the HUD: the saved hero's prefab (XiongDa) and EasyTouch registered, CameraControl on the main
    /// camera spawning the hero, "game_running" shown.
    /// </summary>
    public static PlayerControl HeroLevel()
    {
        Boot();
        Panel<PlayPanel>("game_running");
        GameObject chr = EngineHost.CreatePrefab("XiongDa", typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), typeof(Animator), typeof(PlayerControl));
        chr.rigidbody.useGravity = false;
        EngineHost.Wire(chr.GetComponent<PlayerControl>());
        chr.GetComponent<PlayerControl>().flight.fligtObject = new GameObject("wing");
        EngineHost.RegisterPrefab("prefab/chr/XiongDa", chr);
        EngineHost.RegisterPrefab("EasyTouch", EngineHost.CreatePrefab("EasyTouch"));
        new GameObject("Player");
        EngineHost.Place<CameraControl>(new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" });
        UIManager.instance.ShowPanel("game_running");
        return PlayerControl.self;
    }

    /// <summary>Registers a panel prefab "UI/name" carrying T, its fields wired as a scene holds them.</summary>
    public static GameObject Panel<T>(string name) where T : Component
    {
        GameObject p = EngineHost.CreatePrefab(name, typeof(T));
        EngineHost.Wire(p.GetComponent<T>());
        EngineHost.RegisterPrefab("UI/" + name, p);
        return p;
    }

    /// <summary>Shows a registered panel through UIManager and returns its component.</summary>
    public static T Show<T>(string name) where T : Component
    {
        if (Resources.Load("UI/" + name) == null) Panel<T>(name);
        return UIManager.instance.ShowPanel(name).GetComponent<T>();
    }

    /// <summary>Answers the next purchases paid: only a test's own call may do this.</summary>
    public static void PayAnswer(bool paid)
    {
        AndroidJavaObject.SetAnswer("com.game.billing.PaymentSDK", "pay", paid);
    }
}
