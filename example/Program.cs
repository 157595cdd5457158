// The start: plays the engine's part through EngineHost (scenes, frames, button presses, physics messages) and runs
// the game once: title screen, hero choice, mission 1, a short level run to its goal.
using System;
using System.IO;
using System.Linq;
using LanbeRa;
using UnityEngine;

static class Program
{
    // A scene object as the scene holds it: fields wired, set, then woken.
    static T Put<T>(string name, float x, Transform parent, Action<T> set, params Type[] comps) where T : Component
    {
        var go = new GameObject(name, comps);
        go.SetActive(false);
        go.transform.parent = parent;
        // Only x is placed; y and z stay 0, so the scene objects line up along the x axis that the
        // hero runs on.
        go.transform.position = new Vector3(x, 0, 0);
        T c = EngineHost.Place<T>(go);
        if (set != null) set(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Adds one fresh T on a new child of parent, active at once and never passed through
    /// EngineHost.Place or EngineHost.Wire.
    /// </summary>
    static T Kid<T>(string name, Component parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Registers a template under its full load path but names it after the last part, so
    /// "UI/Panel_Login" gets the name "Panel_Login"; every component goes through EngineHost.Wire
    /// before registration.
    /// </summary>
    static GameObject Prefab(string path, params Type[] comps)
    {
        GameObject p = EngineHost.CreatePrefab(Path.GetFileName(path), comps);
        foreach (Component c in p.GetComponents<Component>()) EngineHost.Wire(c);
        EngineHost.RegisterPrefab(path, p);
        return p;
    }

    /// <summary>
    /// Returns the panel's only script, so Main can hang child widgets and fields on it before any
    /// scene uses the prefab.
    /// </summary>
    static T Panel<T>(string name) where T : Component { return Prefab("UI/" + name, typeof(T)).GetComponent<T>(); }

    static int Main()
    {
        // Saves go to a fixed temp folder, and ClearPrefs runs before any script reads them.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameExample");
        EngineHost.ClearPrefs();

        // Resources the scripts load.
        Prefab("config/Player", typeof(PlayerConfig));
        Prefab("config/MonsterConfig", typeof(MonsterConfig));
        // A path with no components.
        Prefab("EasyTouch");
        Panel<LoginRewardPanel>("Panel_Login");
        RoleRelatePanel role = Panel<RoleRelatePanel>("Role_Panel");
        // LevelAdd sits two levels down, under LevelBtn below the panel, with its own Label child,
        // and the same button is then stored as paybtns.LevelAdd.
        UIButton add = Kid<UIButton>("LevelAdd", Kid<TweenScale>("LevelBtn", role));
        Kid<UILabel>("Label", add);
        role.paybtns = new PayPoint { BuyRole = Kid<UIButton>("BuyRole", role), buyCost = Kid<UILabel>("buyCost", role),
            LevelFull = Kid<UIButton>("LevelFull", role), LevelAdd = add, AddCost = Kid<UILabel>("AddCost", role) };
        role.Morelevel = Kid<UILabel>("Morelevel", Kid<UISprite>("MoreBg", role));
        MissionPanel mission = Panel<MissionPanel>("Panel_MISSION_New");
        mission.LevelList = new[] { Kid<MissionLevelItem>("Level1", mission) };
        // Kid does not wire, so the one level item is wired here by hand.
        EngineHost.Wire(mission.LevelList[0]);
        Panel<GameCompletePanel>("game_COMPLETE");

        // Title scene.
        ConfigManager config = EngineHost.Place<ConfigManager>();
        UIManager ui = Put<UIManager>("UI Root", 0, null, null);
        new GameObject("UI Camera", typeof(Camera), typeof(UICamera));
        Put<MusicManager>("MusicManager", 0, null, m => m.isBackgroundMusic = true, typeof(AudioSource));
        EngineHost.Place<musicManager>();
        PublicMenuPanel menu = Put<PublicMenuPanel>("PublicMenuPanel", 0, ui.transform, p => p.ShowCurrency =
            new GoodsShow { Diamond = Kid<UILabel>("Diamond", p), Coin = Kid<UILabel>("Coin", p) });
        OpeningScene opening = Put<OpeningScene>("OpeningScene", 0, null,
            o => o.mailCntLbl = Kid<UILabel>("count", Kid<UISprite>("mail", o)));
        // Steps at most 300 frames until the tables report loaded; if they never do, Main exits
        // with code 1 and nothing else runs.
        for (int i = 0; i < 300 && !config.IsLoaded; i++) EngineHost.Step();
        if (!config.IsLoaded) return 1;
        Console.WriteLine("Tables loaded: {0} heroes, {1} stages, config objects {2}", config.RoleCount,
            config.GetGameLevelsConfig().Count, string.Join(", ", config.LevelMonoConfigs.Keys));
        // One hero prefab per configured hero, at prefab/chr/ plus its prefab name, so whichever
        // role is chosen can be found later.
        foreach (HeroData h in config.GetHeroConfig().Values) Hero(h.prefab);

        // The player takes the daily reward, enters the game, starts it and picks mission 1.
        EngineHost.Step();
        LoginRewardPanel.Instance.OnGetReward();
        opening.OnLoading();
        // A frame passes between each simulated action and the next.
        EngineHost.Step();
        menu.StartGame();
        EngineHost.Step();
        // The UI root's children, with inactive ones marked (hidden), are listed before the level
        // click, so the printout shows the panels as the mission screen left them.
        string shown = string.Join(", ", ui.transform.Cast<Transform>().Select(t => t.name + (t.gameObject.activeSelf ? "" : " (hidden)")));
        // SendMessage plays the tap: it calls OnClick on the first level item, and the
        // loadedLevelName printed next shows what that click loaded.
        ui.GetPanel("Panel_MISSION_New").GetComponent<MissionPanel>().LevelList[0].SendMessage("OnClick");
        Console.WriteLine("Panels shown: {0}; level loaded: {1}", shown, Application.loadedLevelName);

        // The level scene.
        new GameObject("Player").transform.position = new Vector3(0, 1, 0);
        Put<CameraControl>("Main Camera", 0, null, c => c.tag = "MainCamera", typeof(Camera));
        GameObject hud = Put<PlayPanel>("game_running", 0, ui.transform, null).gameObject;
        GameObject coinFx = Prefab("coin_gold", typeof(CoinEffect));
        coinFx.GetComponent<CoinEffect>().duration = 0.5f;
        Put<ScoreManager>("ScoreManager", 0, hud.transform, s => s.goldCoin = coinFx);
        ResurrectPoint point = Put<ResurrectPoint>("ResurrectPoint", 0, null, null, typeof(BoxCollider));
        CoinControl coin = Put<CoinControl>("Coin", 5, null, c => c.score = 10, typeof(BoxCollider));
        // The monster at x=40 lies past the goal at x=12, so the run below stops before reaching
        // it.
        Put<Monster>("Monster", 40, null, m => m.rigidbody.useGravity = false,
            typeof(BoxCollider), typeof(Rigidbody), typeof(Animator), typeof(AudioSource));
        GameCompleteTrigger goal = Put<GameCompleteTrigger>("Game Complete", 12, null, null, typeof(BoxCollider));
        // The hero is whatever PlayerControl.self holds once the level objects above are placed;
        // its collider is what every simulated touch below reports.
        PlayerControl hero = PlayerControl.self;
        Collider body = hero.collider;
        Console.WriteLine("Hero: {0} from prefab/chr/{1}, role {2}", hero.name, config.GetHeroConfig(GameRecordUtil.GetInt("RoleID")).prefab,
            GameRecordUtil.GetInt("RoleID"));

        // The "Init" animation ends; the player holds the move-right button; the physics engine reports the touches.
        EngineHost.Step();
        // The resurrect point is touched first, then the init animation is declared over and the
        // right button is held.
        point.SendMessage("OnTriggerEnter", body);
        hero.OnInitOver();
        PlayPanel.self.OnRightPress(true);
        bool gotCoin = false, atGoal = false;
        // At most 240 frames; a touch is sent once the hero's x reaches the object's x, so with
        // the coin at 5 and the goal at 12 the coin fires once and the goal ends the loop.
        for (int f = 0; f < 240 && !atGoal; f++)
        {
            EngineHost.Step();
            float x = hero.transform.position.x;
            if (!gotCoin && x >= coin.transform.position.x) { gotCoin = true; coin.SendMessage("OnTriggerEnter", body); }
            if (x >= goal.transform.position.x) { atGoal = true; goal.SendMessage("OnTriggerEnter", body); }
        }
        PlayPanel.self.OnRightPress(false);
        Console.WriteLine("Position: x={0:0.00} y={1:0.00} at game time {2:0.00} s", hero.transform.position.x, hero.transform.position.y, Time.time);
        Console.WriteLine("Coins saved: {0} (run coins {1}, score {2})", GameRecordUtil.GetCurrency(UICurrencyType.Coin),
            TSingleton<TmpRecordMgr>.Instance.playerStat.Coin, TSingleton<TmpRecordMgr>.Instance.playerStat.Score);
        Console.WriteLine("HP: {0} hearts ({1} points), HUD {2}", hero.UIHP, hero.RealHP, PlayPanel.self.heartLabel.text);
        Console.WriteLine("Game state: {0}", GameState.state);
        // Another 3.5 s of game time passes before the complete panel and the mission 2 unlock are
        // read.
        EngineHost.StepSeconds(3.5f);
        Console.WriteLine("Level complete: panel {0}, mission 2 open {1}", UIManager.instance.IsPanelActive("game_COMPLETE"),
            GameRecordUtil.IsMissionOpen(2));
        // Exit code 0 means the run got this far; 1 comes only from the table wait.
        return 0;
    }

    // A hero prefab as PlayerControl needs it: body, capsule, sound, an animated model and a flight effect.
    static void Hero(string name)
    {
        // The path is prefab/chr/ plus the hero's prefab name, the same name Main prints for the
        // chosen role.
        GameObject p = Prefab("prefab/chr/" + name, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(PlayerControl));
        p.GetComponent<Rigidbody>().useGravity = false;
        PlayerControl pc = p.GetComponent<PlayerControl>();
        // The Animator sits on a child named model, not on the prefab root.
        Kid<Animator>("model", pc);
        // The flight object is parented to the prefab, so it belongs to that template.
        pc.flight.fligtObject = new GameObject("flight");
        pc.flight.fligtObject.transform.parent = p.transform;
        pc.force = 10;
    }
}
