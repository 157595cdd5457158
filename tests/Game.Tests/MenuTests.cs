/*
 * Exercises the menu scene's panels: starting a game, hero select, buying heroes, levelling up and
 * UIManager's panel lifecycle. Each panel is built by hand through the MenuScene helpers, which
 * ShopTests and PetTests share. Panels are created inactive under UIManager.instance and shown
 * afterwards, so their Awake and OnEnable run only once the fields they read are filled in.
 * Progress and currency are stored through GameRecordUtil, and purchases are observed as recorded
 * pay calls on AndroidJavaObject, which Charges reads back. Each test begins with World.Boot.
 */
using System;
using System.Linq;
using LanbeRa;
using UnityEngine;
using Xunit;

/// <summary>Menu scene pieces as the scene holds them, shared by MenuTests, ShopTests and PetTests.</summary>
internal static class MenuScene
{
    /// <summary>
    /// A fresh object named after the component type, holding one T; the component is returned.
    /// </summary>
    public static T C<T>() where T : Component { return new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>(); }

    // A panel placed (inactive) under the UI root, with child objects named kids; show it to run Awake/OnEnable.
    public static T Ui<T>(string name, params string[] kids) where T : Component
    {
        GameObject go = new GameObject(name);
        // Deactivated before anything is attached, so no component on it wakes up until Shown is
        // called.
        go.SetActive(false);
        go.transform.parent = UIManager.instance.transform;
        // The children exist before the panel wakes, since they carry the names the panel looks
        // up.
        foreach (string k in kids) new GameObject(k).transform.parent = go.transform;
        return EngineHost.Place<T>(go);
    }

    /// <summary>
    /// Activating runs the Awake and OnEnable of components that have not woken yet; the same
    /// component is returned for chaining.
    /// </summary>
    public static T Shown<T>(T c) where T : Component { c.gameObject.SetActive(true); return c; }

    /// <summary>
    /// The first argument of each recorded pay call, in call order; for example { 6, 9 } after two
    /// paid level-ups.
    /// </summary>
    public static int[] Charges() { return AndroidJavaObject.Calls.Where(c => c.Method == "pay").Select(c => (int)c.Args[0]).ToArray(); }

    /// <summary>
    /// Totals the held amounts over all the given currency types; with no types the total is 0.
    /// </summary>
    public static int Held(params UICurrencyType[] t) { return t.Sum(x => GameRecordUtil.GetCurrency(x)); }

    public static PublicMenuPanel Menu()
    {
        PublicMenuPanel m = Ui<PublicMenuPanel>("PublicMenuPanel");
        // The currency labels must exist before Shown, because the panel writes to them when it
        // wakes.
        m.ShowCurrency = new GoodsShow { Diamond = C<UILabel>(), Coin = C<UILabel>() };
        return Shown(m);
    }

    // "CurrencyBuyPanel_2" prefab: its Awake needs the child "center"; icons hold a sprite name as NGUI's do.
    public static void BuyPanel()
    {
        GameObject p = World.Panel<CurrencyBuyPanel_2>("CurrencyBuyPanel_2");
        // Added after World.Panel has created the panel, so the child is already there when its
        // Awake runs.
        new GameObject("center").transform.parent = p.transform;
        CurrencyBuyPanel_2 b = p.GetComponent<CurrencyBuyPanel_2>();
        b.CurrencyIcon1.spriteName = b.CurrencyIcon2.spriteName = "";
    }

    // Hero select "Role_Panel" with RoleCreator's 8 models, animators and the level-up button group.
    public static RoleRelatePanel Heroes()
    {
        // The panel's arrays are indexed by hero, so every list here is sized 8, one entry per
        // hero.
        RoleCreator rc = EngineHost.Place<RoleCreator>();
        RoleRelatePanel p = Ui<RoleRelatePanel>("Role_Panel");
        p.animators = new Animator[8];
        for (int i = 0; i < 8; i++)
        {
            rc.Roles.Add(new GameObject("hero" + i));
            p.animators[i] = C<Animator>();
        }
        p.comeinFirst = new int[8];
        p.toStand = new int[8];
        // Names h1 to h8; the level-up test expects h2 after moving one hero to the right.
        p.RoleName = Enumerable.Range(1, 8).Select(i => "h" + i).ToArray();
        p.Morelevel.transform.parent = new GameObject("more").transform;
        UIButton add = C<UIButton>();
        // The level-up button sits under a TweenScale parent and has a Label child, the layout the
        // panel reads.
        add.transform.parent = new GameObject("adds", typeof(TweenScale)).transform;
        new GameObject("Label", typeof(UILabel)).transform.parent = add.transform;
        p.paybtns = new PayPoint { BuyRole = C<UIButton>(), LevelFull = C<UIButton>(), LevelAdd = add, buyCost = C<UILabel>() };
        return Shown(p);
    }

    public static UnlockPanel Unlock()
    {
        UnlockPanel u = Ui<UnlockPanel>("UnlockPanel");
        u.Diam = new GameObject("Diam", typeof(UILabel));
        u.DiamAll = new GameObject("DiamAll", typeof(UILabel));
        return Shown(u);
    }
}

public class MenuTests
{
    static UIManager UI { get { return UIManager.instance; } }

    [Fact]
    public void StartGame_offers_a_locked_hero_then_starts_the_mission_or_the_next_one()
    {
        World.Boot();
        PublicMenuPanel menu = MenuScene.Menu();
        RoleRelatePanel heroes = MenuScene.Heroes();
        World.Panel<RoleBuySuggest>("RoleBuySuggest");
        World.Panel<MissionPanel>("Panel_MISSION_New");
        // Hero 2 is not owned, so StartGame offers the buy suggestion and does not open the
        // mission panel.
        heroes.ChangeCurRoleById(2);
        menu.StartGame();
        Assert.True(UI.IsPanelActive("RoleBuySuggest"));
        Assert.False(UI.IsPanelActive("Panel_MISSION_New"));
        RoleBuySuggest.Instance.ClickBtnCancel();
        // After the offer is cancelled, StartGame opens the mission list and hides hero select.
        menu.StartGame();
        Assert.True(UI.IsPanelActive("Panel_MISSION_New"));
        Assert.False(UI.IsPanelActive("Role_Panel"));
        UnlockPanel unlock = MenuScene.Unlock();
        MissionLevelItem item = EngineHost.Place<MissionLevelItem>();
        item.index = 2;
        // Mission 2 is locked: the unlock panel opens and no level loads.
        item.SendMessage("OnClick");
        Assert.True(unlock.panel.activeSelf);
        Assert.Empty(EngineHost.LoadedLevels);
        item.index = 1;
        item.SendMessage("OnClick");
        // isOverNext makes StartGame move on to the next mission, so level2 follows level1.
        TSingleton<TmpRecordMgr>.Instance.isOverNext = true;
        MenuScene.Ui<GameCompletePanel>("game_COMPLETE");
        menu.StartGame();
        Assert.Equal(new[] { "level1", "level2" }, EngineHost.LoadedLevels);
    }

    [Fact]
    public void hero_select_shows_stats_gift_slots_browses_and_leaves_on_escape()
    {
        World.Boot();
        // Hero 4 is at level 5 and hero 2 at level 3; heroes 3 and 5 to 8 are at level 1 and all
        // eight pets at level 1.
        for (int i = 2; i <= 8; i++) GameRecordUtil.AddRoleLevel(i, i == 4 ? 5 : i == 2 ? 3 : 1);
        for (int i = 1; i <= 8; i++) Pet_Manager.SetPetLevel(i, 1);
        GameRecordUtil.SetInt("FirstPayGift", 100);
        MenuScene.Menu();
        World.Panel<LoadingPanel>("Panel_LOADING");
        RoleRelatePanel p = MenuScene.Heroes();
        p.animators[7] = null; // a model without an Animator
        EngineHost.Step();
        Assert.Equal("Lv1", p.levelshow.text);
        Assert.Equal("x3", p.curLife.text);
        // Every hero owned, hero 4 at the top and all pets: only the hero-8 offer is left, in the first slot.
        Assert.True(p.ToXeGift.activeSelf);
        Assert.Same(p.GiftTrans1, p.ToXeGift.transform.parent);
        Assert.False(p.ToXdGift.activeSelf || p.PetGift.activeSelf || p.ToRoleGift.activeSelf);
        // Moving left shows hero 2: level 3, with a Morelevel text of 2, and its model active.
        p.OnLeftClick();
        Assert.Equal("Lv3", p.levelshow.text);
        Assert.Equal("2", p.Morelevel.text);
        Assert.True(RoleCreator.Instance.Roles[1].activeSelf);
        // A touch moved 300 px to the left selects hero 1 and stores it as RoleID.
        foreach (var (x, ph) in new[] { (700f, TouchPhase.Began), (400f, TouchPhase.Moved), (400f, TouchPhase.Ended) })
        {
            EngineHost.SetTouches(new Touch { position = new Vector2(x, 360), phase = ph });
            EngineHost.Step();
        }
        Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
        Assert.Equal("Lv1", p.levelshow.text);
        // Escape loads the opening scene, closes hero select and shows the loading panel.
        EngineHost.SetKeyDown(KeyCode.Escape);
        EngineHost.Step();
        Assert.Equal("opening", EngineHost.LoadedLevels.Last());
        Assert.False(UI.IsPanelActive("Role_Panel"));
        Assert.True(UI.IsPanelActive("Panel_LOADING"));
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void buy_a_hero_with_coins_or_short_of_diamonds_or_unpaid_money()
    {
        World.Boot();
        PublicMenuPanel menu = MenuScene.Menu();
        MenuScene.BuyPanel();
        World.Panel<RoleBuySuggest>("RoleBuySuggest");
        RoleRelatePanel p = MenuScene.Heroes();
        // 5000 coins is exactly hero 2's price, so buying it leaves 0.
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 5000, UICurrencyType.None);
        p.ChangeCurRoleById(2);
        Assert.Equal("未解锁", p.levelshow.text);
        Assert.Equal("  5000", p.paybtns.buyCost.text);
        Assert.Equal("jinbi", p.CostIcon.spriteName);
        p.OnRoleBuy();
        Assert.True(GameRecordUtil.IsRoleOpen(2));
        Assert.Equal("0", menu.ShowCurrency.Coin.text);
        Assert.False(p.paybtns.BuyRole.gameObject.activeSelf);
        // Hero 5 cannot be afforded: the currency purchase panel opens with x200 and the hero
        // stays locked.
        p.ChangeCurRoleById(5);
        p.OnRoleBuy();
        Assert.False(GameRecordUtil.IsRoleOpen(5));
        Assert.Equal("x200", CurrencyBuyPanel_2.self.buyCount.text);
        p.ChangeCurRoleById(4);
        UI.ShowPanel("RoleBuySuggest");
        Assert.Equal("是否花费15元", RoleBuySuggest.Instance.CostLabel.text);
        // Paying records a charge of 33, but no payment result arrives, so hero 4 stays locked
        // while the suggestion panel closes.
        RoleBuySuggest.Instance.OnBuy();
        Assert.Equal(new[] { 33 }, MenuScene.Charges());
        Assert.False(GameRecordUtil.IsRoleOpen(4));
        Assert.False(UI.IsPanelActive("RoleBuySuggest"));
    }

    [Fact]
    public void level_up_free_first_then_unpaid_cycles_and_closes_back()
    {
        World.Boot();
        RoleRelatePanel heroes = MenuScene.Heroes();
        StrongerTipsPanel tips = MenuScene.Shown(MenuScene.Ui<StrongerTipsPanel>("StrongerTipsPanel2"));
        DieUpdatePanel up = MenuScene.Ui<DieUpdatePanel>("RoleupPanel", "all");
        up.transform.FindChild("all").gameObject.AddComponent<TweenPosition>();
        up.curLevel = Stars();
        up.nextLevel = Stars();
        up.Morelevel.transform.parent = new GameObject("more").transform;
        up.Roles = Enumerable.Range(0, 8).Select(i => new GameObject("r" + i)).ToArray();
        // OnUpdate on the tips panel opens the level-up panel for hero 1, whose first upgrade
        // costs nothing.
        tips.OnUpdate();
        Assert.True(up.gameObject.activeSelf);
        Assert.Equal("免费", up.updateCost.text);
        Assert.Equal("4", up.Morelevel.text);
        Assert.Equal("xing02", up.nextLevel.levels[1].spriteName);
        Assert.Equal("xing01", up.curLevel.levels[1].spriteName);
        // The free upgrade takes hero 1 from level 1 to 2, and hero select shows Lv2 at once.
        up.OnUpdate();
        Assert.Equal(2, GameRecordUtil.GetRoleLevel(1));
        Assert.Equal("Lv2", heroes.levelshow.text);
        Assert.Equal("4元", up.updateCost.text);
        Assert.Equal("15元", up.fillCost.text);
        // The single and fill-up upgrades now record charges of 6 and 9, but without a payment
        // result the level stays at 2.
        up.OnUpdate();
        up.OnUpdateAll();
        Assert.Equal(new[] { 6, 9 }, MenuScene.Charges());
        Assert.Equal(2, GameRecordUtil.GetRoleLevel(1));
        // Moving right shows hero 2's name and swaps which model is active.
        up.OnRoleRight();
        Assert.Equal("h2", up.roleNameLab.text);
        Assert.True(up.Roles[1].activeSelf && !up.Roles[0].activeSelf);
        // Closing hides the level-up panel and leaves the tips panel open.
        up.OnClose();
        Assert.False(up.gameObject.activeSelf);
        Assert.True(tips.gameObject.activeSelf);
    }

    static RoleProperty Stars()
    {
        // Five level stars and five life icons; the life icons carry the TweenScale that the panel
        // animates.
        RoleProperty r = new RoleProperty { levels = new UISprite[5], lives = new UISprite[5] };
        for (int i = 0; i < 5; i++)
        {
            r.levels[i] = MenuScene.C<UISprite>();
            r.lives[i] = new GameObject("life", typeof(UISprite), typeof(TweenScale)).GetComponent<UISprite>();
        }
        return r;
    }

    // After mission 4 the hero-8 gift pops up only while hero 8 is below the top level.
    [Theory, InlineData(0, true), InlineData(5, false)]
    public void Slip5_hero8_gift_pops_after_mission4_only_below_the_top_level(int level8, bool pops)
    {
        World.Boot();
        GameRecordUtil.AddRoleLevel(8, level8);
        // The first-game flag and mission 4 are the conditions for the offer; only hero 8's level
        // differs between the cases.
        DataUtil.SetBool("isFristGame", true);
        TSingleton<TmpRecordMgr>.Instance.CurrentMission = 4;
        World.Panel<GiftXEPanel>("Panel_JijiaGift");
        MenuScene.Heroes();
        Assert.Equal(pops, UI.IsPanelActive("Panel_JijiaGift"));
    }

    [Fact]
    public void UIManager_shows_a_panel_by_name_hides_shows_again_and_destroys_it()
    {
        World.Boot();
        Pet_Manager.SetCurPet(2);
        World.Panel<MissionPanel>("Panel_MISSION_New");
        // ShowPanel instantiates the registered panel under the UI root, and its pet icon uses the
        // current pet, here 2.
        MissionPanel m = UI.ShowPanel("Panel_MISSION_New").GetComponent<MissionPanel>();
        Assert.Same(m.transform.parent, UI.transform);
        Assert.Equal("pet2", m.petIcon.spriteName);
        UI.HidePanel("Panel_MISSION_New", false);
        Assert.False(UI.IsPanelActive("Panel_MISSION_New"));
        Pet_Manager.SetCurPet(0);
        // A panel hidden without destroying is reused: the same object comes back, and with pet 0
        // its icon is hidden.
        Assert.Same(m.gameObject, UI.ShowPanel("Panel_MISSION_New"));
        Assert.False(m.petIcon.gameObject.activeSelf);
        UI.HidePanel("Panel_MISSION_New", true);
        // Destroy takes effect at the end of a frame, hence the Step; Unity's == then reports the
        // component as null, and the name lookup finds nothing.
        EngineHost.Step();
        Assert.True(m == null);
        Assert.Null(UI.GetPanel("Panel_MISSION_New"));
    }
}
