using System;
using System.Collections.Generic;
using UnityEngine;
using LanbeRa;

/// <summary>
/// Level complete ("game_COMPLETE"): the run's results; once per run it saves the chests and
/// opens the next mission, then runs the after-level popups one by one (ExecuteNext).
/// </summary>
public class GameCompletePanel : MonoBehaviour
{
    public static GameCompletePanel self;
    public UILabel coinLabel;
    public UILabel scoreLabel;
    public UILabel enemyLabel;
    public UILabel chestLabel;
    public UISprite[] stars = new UISprite[0];
    Queue<Action> popups = new Queue<Action>();

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        TmpRecordMgr rec = TSingleton<TmpRecordMgr>.Instance;
        PlayerStat stat = rec.playerStat;
        int star = Mathf.Clamp(rec.Star, 0, 3);
        coinLabel.text = "" + stat.Coin;
        scoreLabel.text = "" + stat.Score;
        enemyLabel.text = "" + stat.Enemy;
        chestLabel.text = "" + stat.Chest;
        ComFunction.self.ChangeImgName(stars, star, "xing02", "xing01", true);
        // isOverNext marks a finished run waiting to go on; its rewards are saved already.
        if (rec.isOverNext)
            return;
        rec.isOverNext = true;
        int id = rec.CurrentMission;
        GameRecordUtil.SetInt("ChestNum", GameRecordUtil.GetInt("ChestNum") + stat.Chest);
        if (ConfigManager.Instance.GetLevelConfig(id + 1) != null)
            GameRecordUtil.SetMissionOpen(id + 1);
        popups.Clear();
        if (stat.Chest > 0)
            popups.Enqueue(() => UIManager.instance.ShowPanel("game_BoxOpen", 500));
        SuggestsConfig gift = GiftOffer();
        if (gift != null)
            popups.Enqueue(() => RoleGiftPanel.Create(gift));
        ExecuteNext();
    }

    // The offer of the first locked gift hero (4, then 8), where gifts may be shown.
    static SuggestsConfig GiftOffer()
    {
        if (!AldeniaSDK.Instance.IsCanShowGift() || AldeniaSDK.Instance.IsDianXin())
            return null;
        foreach (int hero in new int[] { 4, 8 })
        {
            HeroData data = ConfigManager.Instance.GetHeroConfig(hero);
            if (data != null && !GameRecordUtil.IsRoleOpen(hero))
                return ConfigManager.Instance.GetSuggestsConfig(data.payID);
        }
        return null;
    }

    public void ExecuteNext()
    {
        if (popups.Count > 0)
            popups.Dequeue()();
    }

    public void OnNext()
    {
        musicManager.self.onClickBtn();
        if (!MissionPanel.StartMission(TSingleton<TmpRecordMgr>.Instance.CurrentMission + 1))
            UIManager.instance.Back2MainUI("Panel_MISSION_New", false);
    }

    public void OnBack()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.Back2MainUI("Role_Panel", false);
    }
}
