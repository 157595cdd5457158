/*
 * Adds pickup and coin tests to the partial HeroTests class, reusing its Level, Pick, Spot, Touch
 * and Enter helpers. Each test picks up a prop, lets simulated time pass, and checks the hero, the
 * HUD and the run counters in TmpRecordMgr. The areas covered are nut and flight, magnet and
 * doubled coins, fruit and star counters, and the pickups that open panels (hongbao, hammer, boss
 * chest).
 */
using LanbeRa;
using UnityEngine;
using Xunit;

// Pickups and coins, on the level built in HeroTests.cs.
public partial class HeroTests
{
    [Fact]
    public void pickups_give_a_nut_and_flight_until_FlightOver()
    {
        PlayerControl p = Level();
        PropTrigger nut = Pick(eProp.nut);
        // One nut picked shows x1, and the nut prop object must be gone by the later check.
        Assert.Equal("x1", PlayPanel.self.nutLabel.text);
        Pick(eProp.flight);
        // While flight is active the throw button is hidden, and it must return once FlightOver
        // ends flight.
        Assert.False(PlayPanel.self.throwButton.activeSelf);
        // The hero is grounded through a collision first so the jump press is accepted. Half a
        // second later he must be more than 2 units higher, with the flight object showing.
        p.SendMessage("OnCollisionStay", Touch("ground", p.transform.position));
        float y = p.transform.position.y;
        PlayPanel.self.OnJumpPress(true);
        EngineHost.StepSeconds(0.5f);
        Assert.False(nut);
        Assert.True(p.flight.fligtObject.activeSelf);
        Assert.True(p.transform.position.y > y + 2);
        Spot<FlightOver>("landing").SendMessage("OnTriggerEnter", p.collider);
        Assert.False(p.flight.flightEnable);
        Assert.True(PlayPanel.self.throwButton.activeSelf);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void magnet_pulls_a_coin_whose_pickup_saves_doubled_coins_and_flies_to_the_counter()
    {
        PlayerControl p = Level();
        // With a DoubleCoin tool held, the big coin worth 5 score is expected to add 20 coins and
        // 5 score, with the HUD showing x20.
        GameRecordUtil.AddCurrency(UICurrencyType.Tools4_DoubleCoin, 1, UICurrencyType.None);
        CoinControl coin = Spot<CoinControl>("big coin");
        coin.type = eCoinType.big_coin;
        coin.score = 5;
        // The coin is placed 4 units from the hero, and 0.1 seconds under the magnet must pull it
        // within 1 unit.
        coin.transform.position = p.transform.position + new Vector3(4, 0, 0);
        Pick(eProp.magnet);
        EngineHost.StepSeconds(0.1f);
        Assert.True(Vector3.Distance(coin.transform.position, p.transform.position) < 1);
        // The camera is placed so the hero is on screen. The flying +20 label must start at the
        // hero's screen point, compared within one pixel after projecting both through their own
        // cameras.
        Camera.main.transform.position = p.transform.position + new Vector3(3, 1, -10);
        Enter(coin);
        Assert.Equal(20, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.Equal(5, TmpRecordMgr.Instance.playerStat.Score);
        Assert.Equal("x20", PlayPanel.self.coinLabel.text);
        CoinEffect fly = Object.FindObjectOfType<CoinEffect>();
        Assert.Equal("+20", fly.GetComponent<UILabel>().text);
        // The coin starts where the hero shows on screen.
        Vector3 hero = Camera.main.WorldToScreenPoint(p.transform.position), at = UICamera.currentCamera.WorldToScreenPoint(fly.transform.position);
        Assert.True(Mathf.Abs(hero.x - at.x) < 1 && Mathf.Abs(hero.y - at.y) < 1);
        EngineHost.StepSeconds(0.6f);
        // After 0.6 seconds the coin is destroyed and the flying label hidden. A CoinLabel added
        // afterwards must read the saved total of 20.
        Assert.False(coin);
        Assert.False(fly.gameObject.activeSelf);
        Assert.Equal("20", Spot<UILabel>("coins").gameObject.AddComponent<CoinLabel>().GetComponent<UILabel>().text);
        Assert.Empty(EngineHost.LogErrors);
    }

    [Fact]
    public void fruits_chest_honey_count_fruit_icons_pop_and_a_star_shows_below_three()
    {
        Level();
        ScoreManager s = ScoreManager.self;
        s.fruit.apple = EngineHost.CreatePrefab("a"); s.fruit.orange = EngineHost.CreatePrefab("o");
        s.fruit.banana = EngineHost.CreatePrefab("b"); s.fruit.watermelon = EngineHost.CreatePrefab("w");
        GameObject star = CameraControl.self.Star;
        star.SetActive(false);
        // There are ten pickups, including two watermelons and three stars, so the expected counts
        // are 1, 1, 1 and 2 fruit, one chest, one honey and three stars.
        foreach (eProp t in new[] { eProp.apple, eProp.orange, eProp.banana, eProp.watermelon, eProp.watermelon, eProp.Chest, eProp.Honey, eProp.star, eProp.star, eProp.star })
            Pick(t);
        PlayerStat st = TmpRecordMgr.Instance.playerStat;
        Assert.Equal(new[] { 1, 1, 1, 2, 1, 1, 3 }, new[] { st.Apple, st.Orange, st.Banana, st.WaterMelon, st.Chest, TmpRecordMgr.Instance.Honey, TmpRecordMgr.Instance.Star });
        // Only the five fruit pickups leave a popped icon under ScoreManager, and these must be
        // gone after 0.6 seconds.
        Assert.Equal(5, s.transform.childCount);
        // The star pickups made the star object show. With three held, a further star pickup must
        // leave it hidden.
        Assert.True(star.activeSelf);
        star.SetActive(false);
        Pick(eProp.star);
        Assert.False(star.activeSelf);
        EngineHost.StepSeconds(0.6f);
        Assert.Equal(0, s.transform.childCount);
    }

    [Fact]
    public void hongbao_opens_its_panel_freezing_play_until_JumpToNextPanel()
    {
        PlayerControl p = Level();
        World.Panel<hongbaoPanel>("hongbaoPanel");
        Pick(eProp.hongbao);
        // Right is held while the panel is open. With timeScale at 0 the hero's x must not change
        // until JumpToNextPanel restores play. After that he moves more than a unit in 0.3 seconds
        // and one reward is counted.
        PlayPanel.self.OnRightPress(true);
        float x = p.transform.position.x;
        EngineHost.StepSeconds(0.3f);
        Assert.True(UIManager.instance.IsPanelActive("hongbaoPanel"));
        Assert.False(UIManager.instance.IsPanelActive("game_running"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(x, p.transform.position.x);
        hongbaoPanel.self.JumpToNextPanel();
        EngineHost.StepSeconds(0.3f);
        Assert.False(UIManager.instance.IsPanelActive("hongbaoPanel"));
        Assert.True(UIManager.instance.IsPanelActive("game_running"));
        Assert.True(p.transform.position.x > x + 1);
        Assert.Equal(1, TmpRecordMgr.Instance.rewardNum);
    }

    [Fact]
    public void hammer_holds_the_hero_until_RoleSelectPanel_OnHammer_arms_him()
    {
        PlayerControl p = Level();
        World.Panel<RoleSelectPanel>("RoleSelectPanel");
        Pick(eProp.hammer);
        // This is the same hold-right check for the hammer: no movement until OnHammer closes the
        // panel and sets the hammer state.
        PlayPanel.self.OnRightPress(true);
        float x = p.transform.position.x;
        EngineHost.StepSeconds(0.3f);
        Assert.Equal(x, p.transform.position.x);
        UIManager.instance.GetPanel("RoleSelectPanel").GetComponent<RoleSelectPanel>().OnHammer();
        EngineHost.StepSeconds(0.3f);
        Assert.False(UIManager.instance.IsPanelActive("RoleSelectPanel"));
        Assert.True(p.isUseHammer && p.GetComponent<Animator>().GetBool("UseHammer"));
        Assert.True(p.transform.position.x > x + 1);
    }

    /// <summary>
    /// Mission 1 opens the first gift panel with charge code 33, and mission 2 opens the second
    /// with 34. Both are read as GiftXDPanel, which only works because GiftXEPanel derives from it.
    /// </summary>
    [Theory, InlineData(1, "Panel_DashengGift", 33), InlineData(2, "Panel_JijiaGift", 34)]
    public void boss_chest_offers_the_hero_gift_of_the_mission_unpaid_stays_open(int mission, string panel, int charge)
    {
        Level();
        World.Panel<GiftXDPanel>("Panel_DashengGift");
        World.Panel<GiftXEPanel>("Panel_JijiaGift");
        TmpRecordMgr.Instance.CurrentMission = mission;
        Pick(eProp.baoxiangBoss);
        GiftXDPanel g = UIManager.instance.GetPanel(panel).GetComponent<GiftXDPanel>();
        Assert.True(g.gameObject.activeSelf);
        g.OnBuy();
        Assert.Equal(new[] { charge }, MenuScene.Charges());
        Assert.True(g.gameObject.activeSelf);
        // Without a completed payment, the role numbered mission times 4 stays closed and the
        // panel stays open until OnClose.
        Assert.False(GameRecordUtil.IsRoleOpen(mission * 4));
        g.OnClose();
        Assert.False(g.gameObject.activeSelf);
    }
}
