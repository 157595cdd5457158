/*
 * Tests the shop and purchase panels inside a booted test world. Each test calls World.Boot first
 * and opens panels through UIManager and the statically imported MenuScene helpers (Ui, Shown,
 * Menu, BuyPanel, Unlock, Charges, Held). It then presses the panels' buttons and checks
 * currencies, unlock records, panel visibility and the ordered list of billing charge ids that
 * Charges returns. A purchase is fulfilled only after World.PayAnswer(true), so most assertions
 * also check that nothing was granted while a charge is still unpaid.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuScene;

public class ShopTests
{
    /// <summary>
    /// Shortcut to the UIManager singleton that shows and looks up panels by name.
    /// </summary>
    static UIManager UI { get { return UIManager.instance; } }

    [Fact]
    public void gift_offers_stay_open_when_unpaid_and_close()
    {
        World.Boot();
        Shown(Ui<GameCompletePanel>("game_COMPLETE"));
        GiftBagPanel bag = World.Show<GiftBagPanel>("GiftBagPanel");
        bag.SetGiftType(GiftBagPanel.GiftType.PetAll);
        bag.OnBuy();
        RoleAllUnLockPanel all = World.Show<RoleAllUnLockPanel>("RoleAllUnLockPanel");
        Assert.Equal(0f, Time.timeScale);
        all.OnBuy();
        World.Panel<RoleGiftPanel>("RoleGiftPanel").GetComponent<RoleGiftPanel>().roleXE_JJ.AddComponent<Animator>();
        RoleGiftPanel.Create(ConfigManager.Instance.GetSuggestsConfig(34));
        RoleGiftPanel gift = UI.GetPanel("RoleGiftPanel").GetComponent<RoleGiftPanel>();
        Assert.True(gift.roleXE_JJ.activeSelf && !gift.roleXD_SX.activeSelf);
        gift.OnBuy();
        // Charge ids appear in the order the buttons were pressed: pet pack 41, all roles 10, role
        // gift 34.
        Assert.Equal(new[] { 41, 10, 34 }, Charges());
        Assert.True(bag.gameObject.activeSelf && all.gameObject.activeSelf && gift.gameObject.activeSelf);
        // Unpaid, so no pet counts as unlocked and role 8 stays closed.
        Assert.Equal(0, Pet_Manager.GetPetUnlockNum());
        Assert.False(GameRecordUtil.IsRoleOpen(8));
        bag.OnClose();
        all.OnClose();
        gift.OnClose();
        Assert.False(bag.gameObject.activeSelf || all.gameObject.activeSelf || gift.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    // The chest of BoxOpenPanel: BoxControl beside an Animator, with count prize slots (icon and count label).
    static BoxControl Chest(GameObject panel, int count)
    {
        GameObject go = new GameObject("box", typeof(Animator));
        go.transform.parent = panel.transform;
        BoxControl b = EngineHost.Place<BoxControl>(go);
        // Every chest gets three prize slots whatever count is. BoxOpenCount decides how many of
        // them are drawn.
        b.GiftParent = new GameObject("gifts", typeof(TweenPosition), typeof(TweenScale));
        b.GiftsItem = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            b.GiftsItem[i] = new GameObject("gift" + i, typeof(UISprite));
            // Prize and the prize parse in the open-box test read this child label through
            // GetComponentInChildren.
            new GameObject("n", typeof(UILabel)).transform.parent = b.GiftsItem[i].transform;
        }
        b.BoxOpenCount = count;
        return b;
    }

    /// <summary>
    /// Renders a slot as its sprite name, a space and its count label, for example "jinbi x50".
    /// </summary>
    static string Prize(GameObject g) { return g.GetComponent<UISprite>().spriteName + " " + g.GetComponentInChildren<UILabel>().text; }

    [Fact]
    public void ClickOpenBox_spends_50_coins_grants_the_prize_and_lowers_the_chest_count()
    {
        World.Boot();
        // Two chests and exactly 50 coins, the price of one opening, so the coin display must read
        // 0 right after the click.
        GameRecordUtil.SetInt("ChestNum", 2);
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 50, UICurrencyType.None);
        PublicMenuPanel menu = Menu();
        BuyPanel();
        BoxOpenPanel p = Ui<BoxOpenPanel>("BoxOpenPanel", "all");
        BoxControl box = Chest(p.gameObject, 1);
        p.BoxEff = new GameObject("eff");
        p.BoxEff.transform.parent = box.transform;
        UI.ShowPanel("BoxOpenPanel");
        // One step lets the panel refresh, so its count reads "x2" from ChestNum 2.
        EngineHost.Step();
        Assert.Equal("x2", p.BoxCount.text);
        // Substring(1) drops the leading "x", so a label of "x50" gives a prize of 50.
        int prize = int.Parse(box.GiftsItem[0].GetComponentInChildren<UILabel>().text.Substring(1));
        p.ClickOpenBox();
        Assert.Equal("0", menu.ShowCurrency.Coin.text);
        Assert.False(p.BuyOpen.activeSelf);
        box.ShowGift();
        // ShowGift plus 2.1 seconds of engine time complete the opening. Afterwards the chest
        // count drops to x1 and the buy button returns.
        EngineHost.StepSeconds(2.1f);
        Assert.Equal("x1", p.BoxCount.text);
        Assert.True(p.BuyOpen.activeSelf);
        // Every currency started at zero and the opening coins were spent. The sum over all six
        // prize kinds therefore equals the prize count, whichever kind was drawn.
        Assert.Equal(prize, Held(UICurrencyType.Diamond, UICurrencyType.Coin, (UICurrencyType)3, UICurrencyType.Tools1_Apple, UICurrencyType.Tools2_Magnet, (UICurrencyType)13));
        Assert.Equal("" + GameRecordUtil.GetCurrency(UICurrencyType.Coin), menu.ShowCurrency.Coin.text);
        // With coins at zero the second open cannot be paid. ChestNum stays 1 and the coin
        // purchase panel opens instead.
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, -GameRecordUtil.GetCurrency(UICurrencyType.Coin), UICurrencyType.None);
        p.ClickOpenBox();
        Assert.Equal(1, GameRecordUtil.GetInt("ChestNum"));
        Assert.Equal("金币购买", CurrencyBuyPanel_2.self.title.text);
    }

    [Fact]
    public void BoxControl_draws_every_prize_from_the_table_by_its_weight()
    {
        World.Boot();
        // A chest with three drawn slots, not attached to any real panel.
        BoxControl box = Chest(new GameObject("panel"), 3);
        EngineHost.Step();
        // Cumulative weights 25,15,15,25,10,5,5 of the prizes coin 50, coin 100, diamond 2, item 3, apple, magnet, item 13.
        int[] edge = { 25, 40, 55, 80, 90, 95, 100 };
        string[] prize = { "jinbi x50", "jinbi x100", "zuanshi x2", " x1", "pingguo x1", "citie-icon x1", " x1" };
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int s = 0; s < 60; s++)
        {
            // The same seed is set before InitGift and again before the replay, so the test's own
            // Random.Range calls repeat the chest's three draws in order.
            UnityEngine.Random.seed = s;
            box.InitGift();
            UnityEngine.Random.seed = s;
            for (int i = 0; i < 3; i++)
            {
                int roll = UnityEngine.Random.Range(0, 100);
                // A roll in 0 to 99 maps to the first cumulative edge above it. For example, roll
                // 47 is below 55 and gives "zuanshi x2". Items 3 and 13 have empty sprite names,
                // hence " x1".
                Assert.Equal(prize[Array.FindIndex(edge, e => roll < e)], Prize(box.GiftsItem[i]));
                seen.Add(Prize(box.GiftsItem[i]));
            }
        }
        // Over 60 seeds every distinct prize string must appear. " x1" occurs twice in the table,
        // so Distinct leaves six.
        Assert.Equal(prize.Distinct().Count(), seen.Count);
    }

    [Fact]
    public void UnlockPanel_shows_the_stars_and_unlocks_with_diamonds_or_money_and_the_level_list_follows()
    {
        World.Boot();
        UnlockPanel u = Unlock();
        MissionPanel m = Ui<MissionPanel>("Panel_MISSION_New");
        // Eight level buttons. Button i stands for level i + 1.
        m.LevelList = Enumerable.Range(0, 8).Select(i => EngineHost.Place<MissionLevelItem>()).ToArray();
        Shown(m);
        EngineHost.Step();
        // Unlock by diamonds at a cost of 30, with exactly 30 diamonds held, so the balance must
        // end at 0.
        GameDefine.lockPan = PayMethod.Diamond;
        GameDefine.LockCost = 30;
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 30, UICurrencyType.None);
        u.Show(3);
        // Level 3 needs 6 stars, as the label shows.
        Assert.Equal("6", u.starRequestLabel.text);
        Assert.True(u.panel.activeSelf);
        u.Unlock();
        Assert.True(GameRecordUtil.IsMissionOpen(3));
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
        Assert.False(u.panel.activeSelf);
        // 'L' marks a locked button. Only index 0 (level 1) and index 2 (just unlocked level 3)
        // are open.
        Assert.Equal("oLoLLLLL", string.Concat(m.LevelList.Select(l => l.lockObj.activeSelf ? 'L' : 'o')));
        GameDefine.lockPan = PayMethod.RMB;
        u.Show(4);
        u.Unlock();
        // The money path places charge 5. While unpaid, level 4 stays locked and the panel stays
        // open.
        Assert.Equal(new[] { 5 }, Charges());
        Assert.False(GameRecordUtil.IsMissionOpen(4));
        Assert.True(u.panel.activeSelf);
        World.PayAnswer(true);
        // After a paid answer, a second Unlock opens level 4, clears button index 3's lock and
        // hides the panel.
        u.Unlock();
        Assert.True(GameRecordUtil.IsMissionOpen(4));
        Assert.False(m.LevelList[3].lockObj.activeSelf || u.panel.activeSelf);
    }

    // "Unlock all" opens every level and refreshes every level button, the last one too.
    [Fact]
    public void Slip4_UnlockAll_for_280_diamonds_opens_and_refreshes_every_level_button()
    {
        World.Boot();
        MissionPanel m = Ui<MissionPanel>("Panel_MISSION_New");
        m.LevelList = Enumerable.Range(0, 8).Select(i => EngineHost.Place<MissionLevelItem>()).ToArray();
        Shown(m);
        // Before buying, even the last button (level 8) shows its lock.
        Assert.True(m.LevelList[7].lockObj.activeSelf);
        UnlockPanel u = Unlock();
        // Exactly the 280-diamond price, so the balance must end at 0.
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 280, UICurrencyType.None);
        u.UnlockAll();
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
        Assert.All(Enumerable.Range(1, 8), i => Assert.True(GameRecordUtil.IsMissionOpen(i)));
        Assert.All(m.LevelList, l => Assert.False(l.lockObj.activeSelf));
    }

    [Fact]
    public void currency_purchase_confirms_the_price_stays_unpaid_and_shows_the_balance()
    {
        World.Boot();
        PublicMenuPanel menu = Menu();
        BuyPanel();
        menu.ClickBuyDiam();
        CurrencyBuyPanel_2 b = CurrencyBuyPanel_2.self;
        Assert.Equal("钻石购买", b.title.text);
        Assert.Equal("x120", b.buyCount.text);
        Assert.Equal("10元", b.paycost.text);
        b.ClickBuy();
        Assert.Equal(new[] { 2 }, Charges());
        // Unpaid: the balance label still reads x0 and the diamond effect stays hidden.
        Assert.Equal("x0", b.CurCurrency.text);
        Assert.False(b.EffectObjDiam.activeSelf);
        b.OnClose();
        Assert.False(b.gameObject.activeSelf);
        // Short of the 280 for every level, the larger pack: shown and granted alike.
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 7, UICurrencyType.None);
        Unlock().UnlockAll();
        Assert.Equal("x200", b.buyCount.text);
        World.PayAnswer(true);
        b.ClickBuy();
        // A paid answer adds the 200 pack to the 7 diamonds already held: 7 + 200 = 207.
        Assert.Equal(207, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
        CurrencyBuyPanel c = Shown(Ui<CurrencyBuyPanel>("CurrencyBuyPanel", "center"));
        // The other currency panel reads the same balance.
        Assert.Equal("x207", c.CurDiam.text);
        c.OnClose();
        Assert.False(c.gameObject.activeSelf);
    }

    // Billing answers unpaid unless the test itself answers paid: only then is the charge granted.
    [Theory, InlineData(false), InlineData(true)]
    public void PaymentManager_grants_a_charge_only_on_a_paid_answer(bool paid)
    {
        World.Boot();
        if (paid) World.PayAnswer(true);
        bool? told = null;
        // Charge 33 reports back through its callback. When unpaid the callback still runs with ok
        // false, which is why told equals paid rather than staying null.
        PaymentManager.Instance.StartPayment((ChargeID)33, (id, ok, d) => told = ok, null);
        PaymentManager.Instance.StartPayment(ChargeID.Diamond_120, null, null);
        Assert.Equal(paid, told);
        Assert.Equal(new[] { 33, 2 }, Charges());
        // A paid answer grants charge 33 as role 4 at level 5 and Diamond_120 as 120 diamonds.
        // When unpaid both stay at 0.
        Assert.Equal(paid ? 5 : 0, GameRecordUtil.GetRoleLevel(4));
        Assert.Equal(paid ? 120 : 0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
    }
}
