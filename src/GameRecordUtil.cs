using System;
using UnityEngine;

/// <summary>
/// Saved progress (PlayerPrefs): currencies and items, hero levels, open missions, volumes and
/// plain values. Hero 1 is owned at level 1 and mission 1 is open from the start.
/// </summary>
public static class GameRecordUtil
{
    public static event Action<float> MusicEvent;
    public static event Action<float> EffectEvent;

    // First run: the save holds the starting hero, role and mission.
    public static void Init()
    {
        if (PlayerPrefs.HasKey("RoleID"))
            return;
        SetInt("RoleID", 1);
        PlayerPrefs.SetInt("RoleLevel1", 1);
        SetMissionOpen(1);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key, key == "RoleID" ? 1 : 0);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetCurrency(UICurrencyType type)
    {
        return PlayerPrefs.GetInt("Currency" + (int)type, 0);
    }

    public static void AddCurrency(UICurrencyType type, int count, UICurrencyType reason)
    {
        PlayerPrefs.SetInt("Currency" + (int)type, GetCurrency(type) + count);
    }

    public static bool CostCurrency(UICurrencyType type, int count, UICurrencyType reason)
    {
        if (GetCurrency(type) < count)
            return false;
        AddCurrency(type, -count, reason);
        return true;
    }

    // showDialog: open the purchase panel for this pack; otherwise pay for the pack.
    public static void BuyCurrency(UICurrencyType type, int count, bool showDialog, bool b)
    {
        ChargeID id = PackOf(type, count);
        // The panel shows what the pack grants.
        if (id == ChargeID.Diamond_200)
            count = ChargeConstant.Diamond_200;
        if (!showDialog)
        {
            if (id != ChargeID.None)
                PaymentManager.Instance.StartPayment(id, OnPaid, type);
            return;
        }
        // Set before ShowPanel when the panel exists hidden, since its OnEnable reads the values;
        // a new or already open panel is refreshed after.
        GameObject go = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
        bool enables = go != null && !go.activeSelf;
        if (enables)
            go.GetComponent<CurrencyBuyPanel_2>().SetCurrencyType(type, count, id);
        go = UIManager.instance.ShowPanel("CurrencyBuyPanel_2");
        if (!enables && go != null)
        {
            go.GetComponent<CurrencyBuyPanel_2>().SetCurrencyType(type, count, id);
            go.SendMessage("OnEnable");
        }
    }

    // The smallest pack holding at least count, else the largest.
    static ChargeID PackOf(UICurrencyType type, int count)
    {
        if (type == UICurrencyType.Coin)
            return ChargeID.Coins_10000;
        if (type == UICurrencyType.Diamond)
            return count <= 120 ? ChargeID.Diamond_120 : ChargeID.Diamond_200;
        return ChargeID.None;
    }

    static void OnPaid(ChargeID id, bool isSuccess, object data)
    {
        CurrencyBuyPanel_2 panel = CurrencyBuyPanel_2.self;
        if (!isSuccess || panel == null || !panel.gameObject.activeSelf)
            return;
        panel.UpdateCount();
        panel.EffectShowLogic((UICurrencyType)data != UICurrencyType.Diamond);
    }

    public static int GetRoleLevel(int heroId)
    {
        return PlayerPrefs.GetInt("RoleLevel" + heroId, heroId == 1 ? 1 : 0);
    }

    public static void AddRoleLevel(int heroId, int count)
    {
        PlayerPrefs.SetInt("RoleLevel" + heroId, GetRoleLevel(heroId) + count);
    }

    public static bool IsRoleOpen(int heroId)
    {
        return GetRoleLevel(heroId) > 0;
    }

    // True once any hero has been raised to level 2 or more.
    public static bool IsHasRoleLevelMoreThan2()
    {
        for (int i = 1; i <= ConfigManager.Instance.RoleCount; i++)
            if (GetRoleLevel(i) >= 2)
                return true;
        return false;
    }

    public static bool IsMissionOpen(int missionId)
    {
        return PlayerPrefs.GetInt("Mission" + missionId, missionId == 1 ? 1 : 0) == 1;
    }

    public static void SetMissionOpen(int missionId)
    {
        PlayerPrefs.SetInt("Mission" + missionId, 1);
    }

    // Everything the gift packs give is owned: every hero at the top level and every pet.
    public static bool isHaveAllGift()
    {
        for (int i = 1; i <= ConfigManager.Instance.RoleCount; i++)
            if (GetRoleLevel(i) < ConfigManager.Instance.RoleMaxLevel)
                return false;
        return Pet_Manager.GetPetUnlockNum() >= (int)GameDefine.StrongerType.all;
    }

    public static float MusicVolumn
    {
        get { return PlayerPrefs.GetFloat("MusicVolumn", 1f); }
        set
        {
            PlayerPrefs.SetFloat("MusicVolumn", value);
            if (MusicEvent != null)
                MusicEvent(value);
        }
    }

    public static float EffectVolumn
    {
        get { return PlayerPrefs.GetFloat("EffectVolumn", 1f); }
        set
        {
            PlayerPrefs.SetFloat("EffectVolumn", value);
            if (EffectEvent != null)
                EffectEvent(value);
        }
    }
}
