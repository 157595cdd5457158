/*
 * Exercises the pet screen. It covers feeding and levelling a pet through the hatch panel, owned
 * versus unowned cards, the timed treasure search with its one-time reward, and the purchase
 * panel's paid and coin paths. Pet levels, currency and the current pet are persistent records, so
 * each test seeds them with Pet_Manager, PlayerPrefs and GameRecordUtil before building UI. The
 * static import of MenuScene supplies the Shown, Held, Ui and Charges helpers used unqualified
 * here.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuScene;

public class PetTests
{
    // A pet card as the pet screen holds it: petIndex set before Awake, the reward icon inside its tweened box.
    static pet_Item Card(int pet)
    {
        GameObject go = new GameObject("pet" + pet);
        // The object is inactive so petIndex can be set on the placed component before its Awake
        // reads it.
        go.SetActive(false);
        pet_Item c = EngineHost.Place<pet_Item>(go);
        c.petIndex = pet;
        // The reward icon gets a parent carrying TweenScale, matching the tweened box the card is
        // built with.
        c.rewardSprite.transform.parent = new GameObject("reward", typeof(TweenScale)).transform;
        c.buttonCallSprite.AddComponent<UISprite>();
        return Shown(c);
    }

    // The card refreshes on every tenth frame.
    static void Frames() { EngineHost.StepSeconds(0.2f); }

    [Fact]
    public void feed_through_PetHatchPanel_levels_up_skip_the_timer_and_choose_the_pet()
    {
        World.Boot();
        Pet_Manager.SetPetLevel(1, 1);
        // The pet is at level 1 with 19 experience, so one apple feed is expected to push it to
        // level 2. The later checks cover the level, one apple spent out of three, the LV.2 label
        // and the model switching from type1 to type2.
        PlayerPrefs.SetInt("PetExp1", 19);
        GameRecordUtil.AddCurrency(UICurrencyType.Tools1_Apple, 3, UICurrencyType.None);
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 5, UICurrencyType.None);
        EngineHost.Place<Pet_Panel>();
        World.Panel<PetHatchPanel>("PetHatchPanel");
        pet_Item card = Card(1);
        pet_update model = EngineHost.Place<pet_update>();
        model.petIIndex = 1;
        Frames();
        Assert.True(model.type1.activeSelf);
        // petUpdate opens the hatch panel for this card. OnApple then feeds one apple and the
        // panel closes.
        card.petUpdate();
        UIManager.instance.GetPanel("PetHatchPanel").GetComponent<PetHatchPanel>().OnApple();
        Frames();
        Assert.False(UIManager.instance.IsPanelActive("PetHatchPanel"));
        Assert.Equal(2, Pet_Manager.GetPetLevel(1));
        Assert.Equal(2, GameRecordUtil.GetCurrency(UICurrencyType.Tools1_Apple));
        Assert.Equal("LV.2", card.levelLabel.text);
        Assert.Equal("加 速", card.hatchLabel.text);
        Assert.True(card.effect1.activeSelf);
        Assert.True(model.type2.activeSelf && !model.type1.activeSelf);
        // After the level-up the hatch label shows its skip text, so this petUpdate is expected to
        // spend the 5 seeded diamonds, leaving 0, and return the label to its feed text. setCurPet
        // then makes pet 1 current and switches the call button sprite.
        card.petUpdate();
        card.setCurPet();
        Frames();
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Diamond));
        Assert.Equal("喂 养", card.hatchLabel.text);
        Assert.Equal(1, Pet_Manager.GetCurPet());
        Assert.Equal("yizhaohuan", card.buttonCallSprite.GetComponent<UISprite>().spriteName);
    }

    // An owned pet's card shows its buttons and level; a pet not owned yet hides them.
    [Fact]
    public void Slip1_owned_pet_card_shows_buttons_and_level_not_owned_hides_them()
    {
        World.Boot();
        Pet_Manager.SetPetLevel(1, 2);
        // Only pet 1 has a level, so pet 2 counts as not owned, and its card must hide both
        // buttons and the level label.
        pet_Item owned = Card(1), other = Card(2);
        Frames();
        Assert.True(owned.buttonHatch.activeSelf && owned.buttonCall.activeSelf);
        Assert.Equal("LV.2", owned.levelLabel.text);
        Assert.False(other.buttonHatch.activeSelf || other.buttonCall.activeSelf || other.levelLabel.gameObject.activeSelf);
    }

    // Issues 9 (2) and 14 (1): the search rolls a reward and counts down; skipped for 5 diamonds, the treasure is
    // granted once and the card goes back to searching.
    [Fact]
    public void Slip2_J17_treasure_search_counts_down_and_its_reward_is_collected_only_once()
    {
        World.Boot();
        Pet_Manager.SetPetLevel(3, 1);
        GameRecordUtil.AddCurrency(UICurrencyType.Diamond, 5, UICurrencyType.None);
        pet_Item card = Card(3);
        card.Search();
        Frames();
        Assert.True(card.searchCD.gameObject.activeSelf && card.buttonsearchSpeed.activeSelf);
        // The pattern allows the first frames of the countdown to have elapsed: the text reads
        // either 06:00:00 or one tick into 05:59:5x.
        Assert.Matches("^(06:00:00|05:59:5.)$", card.searchCD.text);
        Assert.False(card.getRewardButton.activeSelf || card.buttonSearch.activeSelf);
        // searchSpeed skips the remaining time for the 5 seeded diamonds, after which the card
        // shows its collect button.
        card.searchSpeed();
        Frames();
        Assert.Equal("获 得", card.searchLabel.text);
        Assert.True(card.getRewardButton.activeSelf);
        card.getReward();
        Frames();
        // The reward count is read from the petRewardNum_3 record, and the currencies summed by
        // Held must equal it. That means the reward was granted once and not twice.
        int num = DataUtil.GetInt("petRewardNum_3");
        Assert.True(num > 0);
        Assert.Equal(num, Held(UICurrencyType.Coin, UICurrencyType.Diamond, UICurrencyType.Tools1_Apple, UICurrencyType.Tools2_Magnet));
        Assert.Equal("寻 宝", card.searchLabel.text);
        Assert.False(card.getRewardButton.activeSelf);
    }

    [Fact]
    public void pet_purchase_offers_the_last_locked_pet_unpaid_money_then_coins_and_closes()
    {
        World.Boot();
        // Pets 2 to 7 are owned, leaving 1 and 8 locked, and the panel must offer the last locked
        // one, pet 8, first.
        for (int i = 2; i <= 7; i++) Pet_Manager.SetPetLevel(i, 1);
        petupdatepanel p = Ui<petupdatepanel>("PetBuyPanel");
        p.center.AddComponent<TweenRotation>();
        p.center.AddComponent<TweenScale>();
        // One preview prefab is created per pet id from 1 to 8, stored at indices 0 to 7.
        p.petShow = Enumerable.Range(1, 8).Select(i => EngineHost.CreatePrefab("pet" + i, typeof(Animation))).ToArray();
        GameObject back = new GameObject("back");
        back.SetActive(false);
        p.preWindow = back;
        UIManager.instance.ShowPanel("PetBuyPanel");
        Assert.Equal("Pet8", p.petName.text);
        Assert.Equal("15元购买", p.rmbLabel.text);
        // The paid buy records a single charge code, 40. With no payment completing, the pet stays
        // at level 0 and the panel stays open.
        p.buyPet();
        Assert.Equal(new[] { 40 }, Charges());
        Assert.Equal(0, Pet_Manager.GetPetLevel(8));
        Assert.True(p.gameObject.activeSelf);
        // Once pet 8 is owned, reopening the panel offers pet 1 for 2000. With exactly 2000 coins,
        // the buy leaves 0, grants level 1, closes the panel and reactivates preWindow.
        Pet_Manager.SetPetLevel(8, 1);
        UIManager.instance.HidePanel("PetBuyPanel", false);
        UIManager.instance.ShowPanel("PetBuyPanel");
        Assert.Equal("Pet1", p.petName.text);
        Assert.Equal("2000", p.diamondNum.text);
        GameRecordUtil.AddCurrency(UICurrencyType.Coin, 2000, UICurrencyType.None);
        p.buyPet();
        Assert.Equal(1, Pet_Manager.GetPetLevel(1));
        Assert.Equal(0, GameRecordUtil.GetCurrency(UICurrencyType.Coin));
        Assert.False(p.gameObject.activeSelf);
        Assert.True(back.activeSelf);
    }
}
