/*
 * Tests the title screen and the top menu against stubbed Android SDK objects. Tests preset
 * answers on AndroidJavaObject by class and method, then read AndroidJavaObject.Calls to see which
 * SDK methods the screen invoked. Title builds the login reward panel, places OpeningScene and
 * steps one frame so its start-up runs. Login records written to DataUtil before that call decide
 * the login day and whether the reward panel opens.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// Java class names of the publisher and billing SDKs, used both to preset answers and to match
    /// recorded calls.
    /// </summary>
    const string Pub = "com.game.publisher.PublisherSDK", Bill = "com.game.billing.PaymentSDK";

    // The title screen as the scene holds it: the mail count label sits on its badge sprite.
    static OpeningScene Title()
    {
        // The reward panel has to exist before the scene's first step, because a new login day
        // shows it.
        World.Panel<LoginRewardPanel>("Panel_Login");
        OpeningScene o = EngineHost.Place<OpeningScene>();
        // A badge sprite parent lets tests check that the whole badge is shown, not only the
        // label.
        o.mailCntLbl.transform.parent = new GameObject("mailBadge", typeof(UISprite)).transform;
        EngineHost.Step();
        return o;
    }

    static void LoggedInToday()
    {
        // The last login is set to now with today's reward taken, so the start-up counts no new
        // day and the reward panel stays closed.
        DataUtil.SetString("LastLoginTime", DateTime.Now.ToString());
        DataUtil.SetBool("TodayRewardGot", true);
    }

    static void Blank(params string[] names)
    {
        // Each name is registered as an empty prefab under "UI/", so the panel can be shown with
        // no content.
        foreach (string n in names) EngineHost.RegisterPrefab("UI/" + n, EngineHost.CreatePrefab(n));
    }

    static UILabel Label(GameObject parent, string name)
    {
        GameObject g = EngineHost.CreatePrefab(name, typeof(UILabel));
        g.transform.parent = parent.transform;
        return g.GetComponent<UILabel>();
    }

    static bool Called(string cls, string method)
    {
        // True when any recorded SDK call matches both the class and the method.
        return AndroidJavaObject.Calls.Any(c => c.ClassName == cls && c.Method == method);
    }

    [Fact]
    public void title_screen_sets_up_from_the_sdks_and_Escape_exits()
    {
        World.Boot();
        LoggedInToday();
        // Answers must be set before Title, because start-up queries them.
        AndroidJavaObject.SetAnswer(Pub, "getUID", "7788");
        AndroidJavaObject.SetAnswer(Bill, "isMusic", true);
        AndroidJavaObject.SetAnswer(Pub, "isCP", true);
        AndroidJavaObject.SetAnswer(Pub, "getUnReadMailCount", 3);
        OpeningScene o = Title();
        Assert.True(Called(Bill, "init"));
        // The uid label puts a fixed prefix before the uid the SDK returns.
        Assert.Equal("游戏ID:7788", o.Uid.text);
        Assert.False(o.musicOff.activeSelf);
        // Music on means the musicOff marker is hidden and effect volume is 1.
        Assert.Equal(1f, GameRecordUtil.EffectVolumn);
        Assert.False(o.MoreGame.activeSelf);
        Assert.False(o.KefuObj.activeSelf);
        Assert.False(o.Login360.activeSelf);
        Assert.Equal("3", o.mailCntLbl.text);
        // Three unread mails show "3" and make the badge parent visible.
        Assert.True(o.mailCntLbl.parent.gameObject.activeSelf);
        Assert.False(EngineHost.QuitRequested);
        EngineHost.SetKeyDown(KeyCode.Escape);
        // One step after Escape requests quit and calls the billing SDK's exitGame.
        EngineHost.Step();
        Assert.True(EngineHost.QuitRequested);
        Assert.True(Called(Bill, "exitGame"));
    }

    [Fact]
    public void first_login_starts_day_one_and_shows_the_reward()
    {
        World.Boot();
        Title();
        // With no stored login, the first start sets day 1, stores a time and opens the reward
        // panel showing day "1".
        Assert.Equal(1, DataUtil.GetInt("LoginDay"));
        Assert.NotEqual("", DataUtil.GetString("LastLoginTime"));
        Assert.True(UIManager.instance.IsPanelActive("Panel_Login"));
        Assert.Equal("1", LoginRewardPanel.Instance.dayLabel.text);
    }

    [Theory]
    [InlineData(23, 3, false)]
    [InlineData(24, 4, true)]
    [InlineData(48, 1, true)]
    [InlineData(24, 4, true, true)]
    public void Rule_login_day_count_across_24_and_48_hours(int hoursAgo, int day, bool newDay, bool online = false)
    {
        World.Boot();
        if (online)
        {
            // The time server answers milliseconds since 1970 after a two-character prefix.
            EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // The answer carries the current time, so the network clock agrees with the local one.
            EngineHost.WebAnswers["http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1"] = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
        string last = DateTime.Now.AddHours(-hoursAgo).ToString();
        DataUtil.SetString("LastLoginTime", last);
        DataUtil.SetInt("LoginDay", 3);
        DataUtil.SetBool("TodayRewardGot", true);
        Title();
        Assert.Equal(day, DataUtil.GetInt("LoginDay"));
        // LastLoginTime is rewritten only when a new day is counted.
        Assert.Equal(newDay, DataUtil.GetString("LastLoginTime") != last);
        Assert.Equal(newDay, UIManager.instance.IsPanelActive("Panel_Login"));
    }

    [Fact]
    public void title_buttons_toggle_settings_music_and_open_help_and_about()
    {
        World.Boot();
        LoggedInToday();
        World.Panel<HelpPanel>("Panel_Help");
        World.Panel<AboutPanel>("Panel_ABOUT");
        AndroidJavaObject.SetAnswer(Bill, "isMusic", true);
        AndroidJavaObject.SetAnswer(Bill, "getAboutStr", "about text");
        OpeningScene o = Title();
        o.OnSetting();
        Assert.False(o.settingHide.activeSelf);
        // Each OnSetting call flips settingHide, and two calls restore it.
        o.OnSetting();
        Assert.True(o.settingHide.activeSelf);
        o.OnMusic();
        Assert.True(o.musicOff.activeSelf);
        // Music off drops effect volume to 0, and the second OnMusic hides musicOff again.
        Assert.Equal(0f, GameRecordUtil.EffectVolumn);
        o.OnMusic();
        Assert.False(o.musicOff.activeSelf);
        o.OnHelp();
        Assert.True(UIManager.instance.IsPanelActive("Panel_Help"));
        o.OnAbout();
        // The about text is checked after a step, with the panel filled from the SDK's getAboutStr
        // answer.
        EngineHost.Step();
        AboutPanel about = UIManager.instance.GetPanel("Panel_ABOUT").GetComponent<AboutPanel>();
        Assert.Equal("about text", about.aboutInfo.text);
        about.OnClose();
        Assert.False(UIManager.instance.IsPanelActive("Panel_ABOUT"));
    }

    [Theory]
    [InlineData("OnKefu", Pub, "openKefu")]
    [InlineData("OnMoreGame", Bill, "startMoreGame")]
    [InlineData("OnOpenMail", Pub, "openMailPage")]
    [InlineData("OnCDKey", Pub, "openCDKey")]
    [InlineData("OnAction", Pub, "openRank")]
    [InlineData("OnClose", Bill, "exitGame")]
    public void title_service_buttons_call_the_sdk(string button, string cls, string method)
    {
        World.Boot();
        LoggedInToday();
        OpeningScene o = Title();
        // Each button's SDK call must be absent before its message is sent, so the call can only
        // come from that button.
        Assert.False(Called(cls, method));
        o.SendMessage(button);
        Assert.True(Called(cls, method));
    }

    [Fact]
    public void OnLoading_after_the_login_reward_shows_the_role_panel()
    {
        World.Boot();
        Blank("Role_Panel");
        World.Panel<MissionPanel>("Panel_MISSION_New");
        OpeningScene o = Title();
        // Before the login reward is taken, OnLoading leaves the title screen active.
        o.OnLoading();
        Assert.True(o.gameObject.activeSelf);
        LoginRewardPanel.Instance.OnGetReward();
        // Taking the reward grants 100 coins.
        Assert.Equal(100, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        o.OnLoading();
        Assert.False(o.gameObject.activeSelf);
        Assert.True(UIManager.instance.IsPanelActive("Role_Panel"));
        Assert.NotNull(UIManager.instance.GetPanel("Panel_MISSION_New"));
        // Leaving the title shows Role_Panel. The mission panel is created but stays hidden.
        Assert.False(UIManager.instance.IsPanelActive("Panel_MISSION_New"));
    }

    [Fact]
    public void top_menu_shows_currencies_buys_navigates_and_goes_back()
    {
        World.Boot();
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 1234, UICurrencyType.None);
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 56, UICurrencyType.None);
        Blank("Role_Panel", "LogoMAIN", "Panel_Lottery", "Panel_DashengGift");
        World.Panel<Pet_Panel>("Pet_Panel");
        World.Panel<LoadingPanel>("Panel_LOADING");
        GameObject buy = World.Panel<CurrencyBuyPanel_2>("CurrencyBuyPanel_2");
        // A "center" child goes under the buy panel before it is used.
        EngineHost.CreatePrefab("center").transform.parent = buy.transform;
        GameObject menu = World.Panel<PublicMenuPanel>("PublicMenuPanel");
        GoodsShow show = menu.GetComponent<PublicMenuPanel>().ShowCurrency;
        show.Coin = Label(menu, "coin");
        // The currency display gets real labels so the balances can be read.
        show.Diamond = Label(menu, "diamond");
        UIManager.instance.ShowPanel("Role_Panel");
        PublicMenuPanel m = World.Show<PublicMenuPanel>("PublicMenuPanel");
        Assert.Equal("1234", m.ShowCurrency.Coin.text);
        Assert.Equal("56", m.ShowCurrency.Diamond.text);
        Assert.Equal("开始游戏", m.startLabel.text);
        m.ClickBuyDiam();
        Assert.Equal("钻石购买", CurrencyBuyPanel_2.self.title.text);
        Assert.Equal("10元", CurrencyBuyPanel_2.self.paycost.text);
        m.ClickBtnTeQuan();
        m.OnLuckyBeta();
        // After ClickBtnTeQuan and OnLuckyBeta, both the gift panel and the lottery panel are
        // active.
        Assert.True(UIManager.instance.IsPanelActive("Panel_DashengGift") && UIManager.instance.IsPanelActive("Panel_Lottery"));
        m.ClicktoPet();
        Assert.True(UIManager.instance.IsPanelActive("Pet_Panel"));
        // Opening the pet panel hides both Role_Panel and the top menu.
        Assert.False(UIManager.instance.IsPanelActive("Role_Panel") || m.gameObject.activeSelf);
        Pet_Panel.self.OnClose();
        // Closing the pet panel brings both back.
        Assert.True(UIManager.instance.IsPanelActive("Role_Panel") && m.gameObject.activeSelf);
        Assert.False(UIManager.instance.IsPanelActive("Pet_Panel"));
        m.OnBack();
        Assert.False(m.gameObject.activeSelf);
        Assert.Equal("opening", EngineHost.LoadedLevels.Last());
        // OnBack hides the menu, loads the "opening" level and shows the loading panel.
        Assert.True(UIManager.instance.IsPanelActive("Panel_LOADING"));
        EngineHost.Step();
        Assert.True(UIManager.instance.IsPanelActive("LogoMAIN"));
        // One step later the loading panel gives way to LogoMAIN.
        Assert.False(UIManager.instance.IsPanelActive("Panel_LOADING"));
    }
}
