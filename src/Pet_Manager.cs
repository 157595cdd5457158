using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Saved pets: level per pet 1..8 (0 = not owned, top 3), the current pet (0 = none), feeding
/// experience and the treasure-search rewards of StreamingAssets/PetSearch.xml.
/// </summary>
public static class Pet_Manager
{
    public static expValue expValue = new expValue();
    static Dictionary<int, PetReward> rewards;

    public static int GetPetLevel(int petIndex)
    {
        return PlayerPrefs.GetInt("PetLevel" + petIndex, 0);
    }

    public static void SetPetLevel(int petIndex, int level)
    {
        PlayerPrefs.SetInt("PetLevel" + petIndex, level);
    }

    public static int GetPetUnlockNum()
    {
        int unlockNum = 0;
        for (int i = 1; i <= (int)GameDefine.StrongerType.all; i++)
            if (GetPetLevel(i) > 0)
                unlockNum++;
        return unlockNum;
    }

    public static int GetCurPet()
    {
        return PlayerPrefs.GetInt("CurPet", 0);
    }

    public static void SetCurPet(int petIndex)
    {
        PlayerPrefs.SetInt("CurPet", petIndex);
    }

    // Fruits eaten per feeding: one per level, at least one.
    public static int GetPetNeedApple(int petIndex)
    {
        return Mathf.Max(1, GetPetLevel(petIndex));
    }

    // Adds experience (saved under the PetLevel name); each full needExp of the current level
    // raises the pet one level, up to 3. expValue holds the result; true if the level rose.
    public static bool PetLevelUP(int petIndex, int addExp)
    {
        string key = Enum.GetName(typeof(PetLevel), petIndex);
        int level = GetPetLevel(petIndex);
        int exp = PlayerPrefs.GetInt(key) + addExp;
        int need = ConfigManager.Instance.GetPetConfig(petIndex, level).needExp;
        bool up = false;
        while (level < 3 && exp >= need)
        {
            exp -= need;
            level++;
            up = true;
            need = ConfigManager.Instance.GetPetConfig(petIndex, level).needExp;
        }
        if (up)
            SetPetLevel(petIndex, level);
        PlayerPrefs.SetInt(key, exp);
        expValue = new expValue { cupEXP = exp, needEXP = need };
        return up;
    }

    // Reads PetSearch.xml once: per search level, '_'-separated chance, rewardType and num.
    public static void ReadRewardXml()
    {
        if (rewards != null)
            return;
        rewards = new Dictionary<int, PetReward>();
        string path = Application.streamingAssetsPath + "/PetSearch.xml";
        if (!File.Exists(path))
            return;
        Dictionary<int, PetSearch> rows = new Dictionary<int, PetSearch>();
        XmlReader.ReadXmlData(File.ReadAllText(path), "level", rows);
        foreach (PetSearch row in rows.Values)
            rewards[row.level] = new PetReward { chance = row.chance.Split('_'), rewardType = row.rewardType.Split('_'), num = row.num.Split('_') };
    }

    // The rewards of the pet's search level (from its level-1 row); null if none.
    public static PetReward findRewardInfo(int petIndex)
    {
        ReadRewardXml();
        PetXmlData data = ConfigManager.Instance.GetPetConfig(petIndex, 1);
        PetReward reward;
        if (data == null || !rewards.TryGetValue(data.searchLevel, out reward))
            return null;
        return reward;
    }
}
