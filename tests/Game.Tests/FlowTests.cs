/*
 * Tests for menu and post-level flows that drive the panels' own button methods directly.
 * Purchases go through AndroidJavaObject, whose recorded calls (read with Charges()) show the
 * charge that was asked for. Each test expects that an unpaid purchase leaves the panel open and
 * grants nothing, and that closing moves on to the next panel. The Pub constant names the Java
 * class whose answers a test scripts, such as "isCanShowGift".
 */
using UnityEngine;
using Xunit;
using static MenuScene;

// Menu and after-level flows: item shop, hero gift and after-level popups, the suggested gift.
public class FlowTests
{
    /// <summary>
    /// A shortcut so that the assertions read UI.IsPanelActive and UI.GetPanel.
    /// </summary>
    static UIManager UI { get { return UIManager.instance; } }
    const string Pub = "com.game.publisher.PublisherSDK";

    [Fact]
    public void tools_button_shows_the_shop_buys_with_coins_offers_coins_when_short_and_closes_to_the_heroes()
    {
        World.Boot();
        // The 500 coins are exactly the price of the first tool, so one purchase leaves 0.
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 500, UICurrencyType.None);
        PublicMenuPanel menu = Menu();
        BuyPanel();
        new GameObject("Role_Panel").transform.parent = UI.transform;
        ToolsPanel shop = Ui<ToolsPanel>("Tools_Panel");
        shop.tools = new ToolsProperty[2];
        for (int i = 0; i < 2; i++)
            shop.tools[i] = new ToolsProperty { toolIcon = C<UISprite>(), toolname = C<UILabel>(), toolsPrice = C<UILabel>(), toolsCount = C<UILabel>(), buyBtn = new GameObject("buy") };
        menu.ClicktoTools();
        Assert.True(shop.gameObject.activeSelf);
        Assert.False(menu.gameObject.activeSelf);
        // Opening the shop fills row 0 from its data: its name, price and owned count.
        Assert.Equal("Apple x5 500 0", shop.tools[0].toolname.text + " " + shop.tools[0].toolsPrice.text + " " + shop.tools[0].toolsCount.text);
        shop.OnBuy(shop.tools[0].buyBtn);
        // Buying row 0 spends all 500 coins and sets the owned count to 5.
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.Equal("5", shop.tools[0].toolsCount.text);
        // With 0 coins the second buy opens the coin purchase panel instead, and row 1's count
        // stays 0.
        shop.OnBuy(shop.tools[1].buyBtn);
        Assert.Equal("金币购买", CurrencyBuyPanel_2.self.title.text);
        Assert.Equal("0", shop.tools[1].toolsCount.text);
        shop.OnClose();
        Assert.False(shop.gameObject.activeSelf);
        // Closing the shop returns to the role panel, not to the main menu.
        Assert.True(UI.IsPanelActive("Role_Panel"));
    }

    [Fact]
    public void StartGame_on_locked_hero8_offers_its_gift_unpaid_stays_and_close_selects_hero1()
    {
        World.Boot();
        PublicMenuPanel menu = Menu();
        RoleRelatePanel heroes = Heroes();
        World.Panel<GiftXEPanel>("Panel_JijiaGift");
        // Hero 8 is selected while still locked, so StartGame offers its gift rather than
        // starting.
        heroes.ChangeCurRoleById(8);
        menu.StartGame();
        GiftXEPanel g = UI.GetPanel("Panel_JijiaGift").GetComponent<GiftXEPanel>();
        g.OnBuy();
        // The buy asks for charge 34 only; since no payment result arrives, the panel stays open
        // and RoleID stays 8.
        Assert.Equal(new[] { 34 }, Charges());
        Assert.True(g.gameObject.activeSelf);
        Assert.Equal(8, GameRecordUtil.GetInt("RoleID"));
        g.OnClose();
        Assert.False(g.gameObject.activeSelf);
        // Closing the gift unpaid falls back to hero 1, and the hero panel shows Lv1.
        Assert.Equal(1, GameRecordUtil.GetInt("RoleID"));
        Assert.Equal("Lv1", heroes.levelshow.text);
    }

    [Fact]
    public void level_complete_saves_chests_opens_the_next_mission_once_then_chest_then_hero_gift()
    {
        World.Boot();
        // Answering true to "isCanShowGift" lets the hero gift appear after the chest.
        AndroidJavaObject.SetAnswer(Pub, "isCanShowGift", true);
        TmpRecordMgr.Instance.CurrentMission = 1;
        // One chest is collected in this run on top of one saved chest, so completion should save
        // 1 + 1 = 2.
        TmpRecordMgr.Instance.playerStat.Chest = 1;
        GameRecordUtil.SetInt("ChestNum", 1);
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 50, UICurrencyType.None);
        GameBoxOpen open = Ui<GameBoxOpen>("game_BoxOpen");
        GameObject chest = new GameObject("box", typeof(Animator));
        chest.transform.parent = open.transform;
        BoxControl box = EngineHost.Place<BoxControl>(chest);
        // The box effect is moved under the chest so that it follows the box.
        open.BoxEff.transform.parent = box.transform;
        box.GiftParent = new GameObject("gifts", typeof(TweenPosition), typeof(TweenScale));
        box.GiftsItem = new GameObject[3];
        // Each gift slot has a sprite and a label child for the amount it shows.
        for (int i = 0; i < 3; i++)
        {
            box.GiftsItem[i] = new GameObject("gift", typeof(UISprite));
            new GameObject("n", typeof(UILabel)).transform.parent = box.GiftsItem[i].transform;
        }
        RoleGiftPanel gift = World.Panel<RoleGiftPanel>("RoleGiftPanel").GetComponent<RoleGiftPanel>();
        gift.roleXD_SX.AddComponent<Animator>();
        // Showing the complete panel and stepping once runs the save: the chest label reads 1,
        // ChestNum becomes 2, mission 2 opens, and the chest-open panel appears before any hero
        // gift.
        GameCompletePanel done = World.Show<GameCompletePanel>("game_COMPLETE");
        EngineHost.Step();
        Assert.Equal("1", done.chestLabel.text);
        Assert.Equal(2, GameRecordUtil.GetInt("ChestNum"));
        Assert.True(GameRecordUtil.IsMissionOpen(2));
        Assert.True(open.gameObject.activeSelf);
        Assert.False(UI.IsPanelActive("RoleGiftPanel"));
        // Opening the chest costs the 50 coins and one chest, and the buy-to-open option is
        // hidden.
        open.ClickOpenBox();
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.Equal(1, GameRecordUtil.GetInt("ChestNum"));
        Assert.False(open.BuyOpen.activeSelf);
        box.BoxOpenEff();
        box.ShowGift();
        EngineHost.StepSeconds(2.1f);
        // After the reveal has played, at least one of the listed reward kinds must hold
        // something, since the reward is not fixed.
        Assert.True(Held(UICurrencyType.Diamond, UICurrencyType.Coin, (UICurrencyType)3, UICurrencyType.Tools1_Apple, UICurrencyType.Tools2_Magnet, (UICurrencyType)13) > 0);
        Assert.False(open.gameObject.activeSelf);
        // Once the chest-open panel closes, the hero gift panel follows with its role model shown.
        Assert.True(UI.IsPanelActive("RoleGiftPanel"));
        Assert.True(UI.GetPanel("RoleGiftPanel").GetComponent<RoleGiftPanel>().roleXD_SX.activeSelf);
        // Hiding and re-showing the complete panel must not save chests again or reopen the chest
        // panel.
        UI.HidePanel("game_COMPLETE", false);
        UI.ShowPanel("game_COMPLETE");
        Assert.Equal(1, GameRecordUtil.GetInt("ChestNum"));
        Assert.False(open.gameObject.activeSelf);
    }

    [Fact]
    public void DieOverPanel2_close_offers_a_suggested_gift_unpaid_stays_and_its_close_leaves_once()
    {
        World.HeroLevel();
        AndroidJavaObject.SetAnswer(Pub, "isCanShowGift", true);
        World.Panel<MissionPanel>("Panel_MISSION_New");
        World.Panel<SuggestsPanel>("SuggestPanel");
        GameObject d = World.Panel<DieOverPanel2>("DieOver3Panel");
        new GameObject("all", typeof(TweenPosition)).transform.parent = d.transform;
        // reSurver is moved under a "bg" sprite because the panel sets the price icon on its
        // parent.
        d.GetComponent<DieOverPanel2>().reSurver.transform.parent = new GameObject("bg", typeof(UISprite)).transform;
        DieOverPanel2 over = World.Show<DieOverPanel2>("DieOver3Panel");
        Random.seed = 1; // the first Random.value is below 0.6: the offer shows
        // Closing the death panel goes to the suggested gift when the seeded roll lets the offer
        // show.
        over.OnClose();
        SuggestsPanel s = SuggestsPanel.Instance;
        Assert.False(over.gameObject.activeSelf);
        Assert.True(s.gameObject.activeSelf);
        Assert.StartsWith("Hero ", s.descLabel.text);
        s.OnBuy();
        // An unpaid buy records one charge, keeps the offer open and loads no level.
        Assert.Single(Charges());
        Assert.True(s.gameObject.activeSelf);
        Assert.Empty(EngineHost.LoadedLevels);
        // Closing the offer shows the mission panel, and a later show and hide of the offer loads
        // "opening" exactly once.
        s.OnClose();
        Assert.False(s.gameObject.activeSelf);
        Assert.True(UI.IsPanelActive("Panel_MISSION_New"));
        UI.ShowPanel("SuggestPanel");
        UI.HidePanel("SuggestPanel", false);
        Assert.Equal(new[] { "opening" }, EngineHost.LoadedLevels);
    }
}
