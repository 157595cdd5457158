using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using LanbeRa;

#region Shop
/// <summary>
/// Serializable, so each group of widget references shows as one foldout in the inspector.
/// </summary>
[Serializable]
public class CombineControl
{
    //CombineControl
    public GameObject obj;//The prefab
    public UILabel Name;//Props of a name
    public UILabel CostCount;//Props worth
    public UILabel CapacityCount;//The props of capacity
}
[Serializable]
public class SelectWeaponIcon
{
    public UISprite Icon;
    public UISprite bg;
    //In computing ancient electronics select weapon icon, it is located in the upper right corner of the small component
}
[Serializable]
public class SelectRoleIcon
{
    public UITexture Icon;
    public UISprite bg;
}
[Serializable]
public class CombineModule
{
    public GameObject Shows;//Properties listed the prefab mount point
    public GameObject BtnObj;//The props check button object
    public GameObject Desc;//Props and role attributes of the prefab mount point
    public GameObject[] Focus;//Focus on these two little jie component

}
[Serializable]
public class GoodsShow
{
    public UILabel Diamond;//Gem
    public UILabel Coin;//Golden bean
    public UISprite Physyics;
}
[Serializable]
public class RoleProperty
{
    //Arrays of sprite, role of life and equal to various items
    public UISprite[] levels;
    public UISprite[] lives;
}

//Payment points for indirect buy, such as consumption, hero buy and disburse on increasing energy
[Serializable]
public class PayPoint
{
    //Payment points for indirect buy, such as consumption, hero buy and disburse on increasing energy
    public UIButton BuyRole;//God man need pay is played in the middle of the button
    public UILabel buyCost;//The label of diamond, indicates the God man of fair value
    public UIButton LevelFull;//Level, full button
    public UIButton LevelAdd;//Level, add button
    public UILabel AddCost;//Button over the diamond needs
}
[Serializable]
public class ToolsProperty
{
    public UISprite toolIcon;
    public UILabel toolname;
    public UILabel toolDes;
    public UILabel toolsPrice;
    public UILabel toolsCount;
    public GameObject buyBtn;//The buy button
    public GameObject Havelable;//can be selected

}
#endregion
#region ComUI
/// <summary>
/// Start and end values for one tween; TweenA holds a single float instead of a Vector3.
/// </summary>
[Serializable]
public class TweenR
{
    public Vector3 from;
    public Vector3 to;
}
[Serializable]
public class TweenP
{
    public Vector3 from;
    public Vector3 to;
}
[Serializable]
public class TweenA
{
    public float from;
    public float to;
}
[Serializable]
public class TweenS
{
    public Vector3 from;
    public Vector3 to;
}

/// <summary>
/// Field names mirror AppearControl; Rotate here is a single pair, while AppearControl holds an
/// array of Rotate objects.
/// </summary>
[Serializable]
public class AppearShow
{
    public float outTime1;
    public float outTime2;
    public float outTime3;
    public TweenP bottom;
    public TweenP left;
    public TweenP right;
    public TweenR Title;
    public TweenR Rotate;
}
[Serializable]
public class AppearControl
{
    public GameObject bottom;
    public GameObject left;
    public GameObject right;
    public GameObject Title;
    public GameObject[] Rotate;
}

[Serializable]
public class AppearShow_Tool
{
    public float outTime1;
    public float outTime2;
    public float outTime3;
    public float outTime4;

    public TweenP center1;
    public TweenP center2;
    public TweenP center3;
    public TweenP center4;
    public TweenP left;
}

[Serializable]
public class AppearControl_Tool
{
    public GameObject center1;
    public GameObject center2;
    public GameObject center3;
    public GameObject center4;
    public GameObject left;
}

[Serializable]
public class AppearShow_Lot
{
    public float outTime1;
    public float outTime2;
    public TweenA centerA;
    public TweenS centerS;
    public TweenR centerR;
    public TweenS rotateBtn;
}
[Serializable]
public class AppearControl_Lot
{
    public GameObject centerA;
    public GameObject centerS;
    public GameObject centerR;
    public GameObject rotateBtn;
}
[Serializable]
public class AppearShow_Miss
{
    public float outTime1;
    public float outTime2;
    public TweenP left;
    public TweenP top;
    public TweenP center;

    public TweenR title;
}
[Serializable]
public class AppearControl_Miss
{
    public GameObject left;
    public GameObject top;
    public GameObject center;

    public GameObject title;
}
#endregion
/// <summary>
/// Links a heroId to costume ids stored as one underscore-separated string, e.g. "3_7_12" gives [3,
/// 7, 12].
/// </summary>
[Serializable]
public class RoleChangeList
{
    /// <summary>
    /// The public parameterless constructor meets the new() constraint of ReadXmlData.
    /// </summary>
    public RoleChangeList() { }
    public int heroId;
    public string idList;
    /// <summary>
    /// Parses again on every read and returns a new list, or null when idList is null. Any piece
    /// that is not a number makes int.Parse throw FormatException. That includes the empty piece
    /// from "3__7" or from a trailing underscore, and an empty idList, because Split then yields
    /// one empty string.
    /// </summary>
    public List<int> idLists
    {
        get
        {
            if (idList == null)
                return null;
            string[] pieces = idList.Split('_');
            List<int> list = new List<int>();
            foreach (var s in pieces)
            {

                list.Add(int.Parse(s));
            }
            return list;
        }
    }
};

 [Serializable]
public class BossTalk
{
    public int missionId;//missionId
    public string bossImage;
    public string bossString;//The id of hero behind ":" is dialogue
 
    public string playerString;//The id of hero behind ":" is dialogue
    public string firstTalk;//This time your opponent is not the first time you face

    /// <summary>
    /// Returns null only when the string is exactly empty. Otherwise each '_' starts a new line of
    /// dialogue, e.g. "a_b" gives two lines.
    /// </summary>
    public string[] bossDialogue
    {
        get
        {
            if (bossString!=string.Empty )//Dialogue
            {
                return bossString.Split('_');
            }
            return null;
        }
    }
    public string[] playerDialogue
    {
        get
        {
            if (playerString!=string.Empty )//Dialogue
            {
                return playerString.Split('_');
            }
            return null;
        }
    }
}
public class ConfigManager : MonoBehaviour
{
    #region Read lottery
    /// <summary>
    /// Filled on access through the properties below, and kept for the rest of the run once the
    /// tables have loaded.
    /// </summary>
    List<LotteryData> juniordata;
    List<LotteryData> secondarydata;
    List<LotteryData> seniordata;
    #endregion
    #region field   properties     private Attribute  
    private static ConfigManager mInstance = null;
    public static ConfigManager Instance
    {
        get { return mInstance; }
    }
    /// <summary>
    /// False while InitConfig runs. It becomes true only after every table has been attempted, even
    /// if some files failed and were left empty.
    /// </summary>
    public bool IsLoaded { get; private set; }
    /// <summary>
    /// Keyed by asset name. Dictionary.Add throws ArgumentException if two objects under Resources
    /// "config" share a name.
    /// </summary>
    public Dictionary<string, MonoBehaviour> LevelMonoConfigs = new Dictionary<string, MonoBehaviour>();
    private Dictionary<int, HeroData> heroConfigDict = new Dictionary<int, HeroData>();
    //role grade, the corresponding life, magazine change and so on, you can choose a configuration replacement    (See magazine to replace bullet data configuration)
    private Dictionary<int, HeroLevelConfig> heroLevelConfigDict = new Dictionary<int, HeroLevelConfig>();

    private Dictionary<int, LotteryData> lotteryConfigDict = new Dictionary<int, LotteryData>();
    //Stage of static data reading  
    private Dictionary<int, GameLevelData> gameLevelConfigDict = new Dictionary<int, GameLevelData>();
    private Dictionary<int, ToolsData> goodsConfigDict = new Dictionary<int, ToolsData>();
    private Dictionary<int, SuggestsConfig> suggestsConfigDict = new Dictionary<int, SuggestsConfig>();
    private Dictionary<int, LevelData> levelConfigDict = new Dictionary<int, LevelData>();
    private Dictionary<int, TaskConfig> taskConfigDict = new Dictionary<int, TaskConfig>();
    private Dictionary<int, PayCost> payConfigDict = new Dictionary<int, PayCost>();
    public Dictionary<int, PetXmlData> petXmlDataDict = new Dictionary<int, PetXmlData>();
    public List<int> petIdList = new List<int>();
    private Dictionary<int, PetSearch> petSearchDict = new Dictionary<int, PetSearch>();
    private Dictionary<int, GiftConfig> giftConfigDict = new Dictionary<int, GiftConfig>();
    private Dictionary<int, RoleChangeList> roleChangeList = new Dictionary<int, RoleChangeList>();
    private Dictionary<int, BossTalk> bossTalkList = new Dictionary<int, BossTalk>();
    // The maximum number of role stage, in order to reduce resource requirements can be according to this Settings
    public int RoleMaxLevel = 5;
    #endregion
    #region Reading each configuration table  principle  
    /// <summary>  
    /// Initialization Reader  
    /// </summary>  
    /// <param name="filename"></param>  
    /// <param name="keyName"></param>  
    /* Every Key == that file. For instance:
     * level_01 == level_01.xml -> Is has diferent columns: 
     * <recordset>
     * <level_01 name="Easy" id="1" lines="2" col="10"/>
     * <level_01 name="Easy" id="2" lines="4" col="3"/>
     * </recordset>
     * 
     * KeyName == The key for each file. In this example, only Level(1 or 2) use as a key information.
     */
    public static IEnumerator ReadXmlData<TKEY, TRECORD>(string filename, string keyName, Dictionary<TKEY, TRECORD> dictRecord) where TRECORD : new()
    {
        string path = Application.streamingAssetsPath + "/" + filename + ".xml";
        WWW www = null;
        if (Application.platform == RuntimePlatform.Android)
            www = new WWW(path);
        else
            www = new WWW("file://" + path);
        yield return www;
        // On failure the dictionary stays as the caller cleared it (empty). The error is only
        // logged, and the caller goes on to the next table.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(string.Format("Error Message : {0}", www.error));
            www.Dispose();
            yield break;
        }
        XmlReader.ReadXmlData<TKEY, TRECORD>(www.text, keyName, dictRecord);
        www.Dispose();
    }

    #endregion
    #region load  init 
    /// <summary>  
    /// load file here.  
    /// </summary>  
    void Awake()
    {
        // A later copy, for example from reloading the start scene, destroys itself so that only
        // the first instance survives.
        if (Instance != null)
        {
            GameObject.DestroyObject(gameObject);
            return;
        }

        GameObject.DontDestroyOnLoad(gameObject);
        mInstance = this;
        // InitGlobal runs synchronously, so LevelMonoConfigs is filled during Awake, before any
        // XML table finishes.
        mInstance.InitGlobal();
        // Runs on the object kept by DontDestroyOnLoad, so scene changes do not stop the load.
        mInstance.StartCoroutine(InitConfig());
        
    }

    private void InitGlobal()
    {
        Localization.language = "Chinese";
        DataUtil.Load();
        GameRecordUtil.Init();
        TSingleton<ItemManager>.Instance.Init();//Initialize the props management control part 
        LoadLevelMonoConfig();
    }

    IEnumerator InitConfig()
    {
        // Each table is cleared just before its own read. Until IsLoaded is true, readers may see
        // some tables full and others empty.
        IsLoaded = false;
        heroConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("Heros", "heroId", heroConfigDict));//according to heroId
        heroLevelConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("HeroLevels", "level", heroLevelConfigDict));
        goodsConfigDict.Clear(); 
        yield return StartCoroutine(ReadXmlData("Goodss", "id", goodsConfigDict));
        suggestsConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("Suggests", "id", suggestsConfigDict));
        giftConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("gifts", "id", giftConfigDict));
        lotteryConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("Lotterys", "Id", lotteryConfigDict));
        gameLevelConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("gameLevels", "id", gameLevelConfigDict));
        levelConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("chapters", "id", levelConfigDict));
        taskConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("tasks", "id", taskConfigDict));
        payConfigDict.Clear();
        yield return StartCoroutine(ReadXmlData("Paycosts", "id", payConfigDict));
        petXmlDataDict.Clear();
        yield return StartCoroutine(ReadXmlData("Pet", "id", petXmlDataDict));
        petSearchDict.Clear();
        yield return StartCoroutine(ReadXmlData("PetSearch", "level", petSearchDict));
        roleChangeList.Clear();
        yield return StartCoroutine(ReadXmlData("RoleChangeLists", "heroId", roleChangeList));
        bossTalkList.Clear();
        yield return StartCoroutine(ReadXmlData("BossTalk", "missionId", bossTalkList));
        // Built only after the Pet table has loaded. It keeps each distinct petId once, in
        // dictionary order, e.g. records for pet 1 level 1, pet 1 level 2 and pet 2 level 1 give
        // [1, 2].
        petIdList.Clear();
        foreach (var item in petXmlDataDict)
        {
            if (!petIdList.Contains(item.Value.petId))
            {
                petIdList.Add(item.Value.petId);
            }
        }
        IsLoaded = true;
    }

    void LoadLevelMonoConfig()//The static data monomer such as group  copy  number 
    {
        MonoBehaviour[] monoConfigs = Resources.LoadAll<MonoBehaviour>("config");
        for (int i = 0; i < monoConfigs.Length; i++)
            LevelMonoConfigs.Add(monoConfigs[i].name, monoConfigs[i]);
    }

    #endregion

    #region get config data  

    /// <summary>  
    /// load level config.  
    /// </summary>  
    public  T GetConfig<T>(string _key) where T : MonoBehaviour
    {
        // Also returns null when the stored object is not a T.
        if (!LevelMonoConfigs.ContainsKey(_key))
            return null;
        return LevelMonoConfigs[_key] as T;
    }

    /// <summary>  
    /// get the lottery config.  
    /// </summary>  
    /// 
    public List<LotteryData> Juniorlottery//Junior is lottery  
    {
        get
        {
            if (juniordata == null || !IsLoaded)
            {
                juniordata = GetLotteryConfig(LotteryUI.LotteryType.Junior);
            }
            return juniordata;
        }
    }
    public List<LotteryData> Secondarylottery//Secondary lottery  
    {
        get
        {
            if (secondarydata == null || !IsLoaded)
            {
                secondarydata = GetLotteryConfig(LotteryUI.LotteryType.Secondary);
            }
            return secondarydata;
        }
    }
    public  List<LotteryData> Seniorlottery//The senior lottery  
    {
        get
        {
            if (seniordata == null || !IsLoaded)
            {
                seniordata = GetLotteryConfig(LotteryUI.LotteryType.Senior);
            }
            return seniordata;
        }
    }
    List<LotteryData> GetLotteryConfig(LotteryUI.LotteryType type)  //get the related categories to win the list  
   
    {
        List<LotteryData> list = new List<LotteryData>();
        // Expects lottery Ids to run from 1 to Count with no gaps. A missing Id throws
        // KeyNotFoundException, and Ids above Count are never read.
        for (int id = 1; id <= lotteryConfigDict.Count ; id++)
        {
            if (lotteryConfigDict[id].prop == (int)type)
            {
                if (list.Contains(lotteryConfigDict[id]))
                    continue;
                list.Add(lotteryConfigDict[id]);
            }
        }
        return list;
    }
    public Dictionary<int, GameLevelData> GetGameLevelsConfig()  //Get the copy  
    {
        // Returns the live dictionary, not a copy.
        return gameLevelConfigDict;
    }
    public HeroData GetHeroConfig(int id)
    {
        return heroConfigDict.ContainsKey(id) ? heroConfigDict[id] : null;
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by a caller affect every other reader.
    /// </summary>
    public Dictionary<int, HeroData> GetHeroConfig()
    {
        return heroConfigDict;
    }

    public string GetHeroHead(int id)
    {
        HeroData data = heroConfigDict.ContainsKey(id) ? heroConfigDict[id] : null;
        if (data!=null)
        {
            return data.headImage;
        }
        return string.Empty;
    }
    public int RoleCount
    {
        get
        {
            int lengh = heroConfigDict.Count;
            // Falls back to 8 while the hero table is empty or still loading.
            return lengh > 0 ? lengh : 8;
        }
    }

    /// <summary>  
    /// Get the hero level  config.  
    /// </summary>  
    /// <returns></returns>  
    public HeroLevelConfig GetHeroLevelConfig(int level)
    {
        return heroLevelConfigDict.ContainsKey(level) ? heroLevelConfigDict[level] : null;
    }

    public ToolsData GetGoodsConfig(int id)
    {
        return goodsConfigDict.ContainsKey(id) ? goodsConfigDict[id] : null;
    }

    /// <summary>
    /// A new list on each call; adding or removing items leaves the table unchanged, but the
    /// records themselves are shared.
    /// </summary>
    public List<ToolsData> GetGoodsList()
    {
        return new List<ToolsData>(goodsConfigDict.Values);
    }

    public List<SuggestsConfig> GetSuggestGoodsList()
    {
        return new List<SuggestsConfig>(suggestsConfigDict.Values);
    }

    /// <summary>
    /// Linear scan; when several entries share a payID, the first one in dictionary order wins.
    /// </summary>
    public SuggestsConfig GetSuggestsConfig(int payId)
    {
        foreach (KeyValuePair<int, SuggestsConfig> pair in suggestsConfigDict)
        {
            if (pair.Value.payID == payId)
            {
                return pair.Value;
            }
        }
        return null;
    }

    public LevelData GetLevelConfig(int missionId)
    {
        return levelConfigDict.ContainsKey(missionId) ? levelConfigDict[missionId] : null;
    }

    /// <summary>
    /// Two lookups: mission id to chapter record, then its taskId to the task. Returns null if
    /// either is missing.
    /// </summary>
    public TaskConfig GetTaskConfig(int missionId)
    {
        if (!levelConfigDict.ContainsKey(missionId))
        {
            return null;
        }
        LevelData levelData = levelConfigDict[missionId];

        if (!taskConfigDict.ContainsKey(levelData.taskId))
        {
            return null;
        }
        return taskConfigDict[levelData.taskId];
    }

    public int LevelSize
    {
        get
        {
            if (!IsLoaded)
            {
                Log.Error("ConfigManager doesn't load sucess");
                // Before loading ends this returns 40; afterwards it returns the number of chapter
                // records.
                return 40;//The default return
            }
            return levelConfigDict.Count;
        }
    }

    public PayCost GetPayConfig(ChargeID id)
    {
        int iid = (int)id;
        return payConfigDict.ContainsKey(iid) ? payConfigDict[iid] : null;
    }

    public GiftConfig GetGiftConfig(GiftBagPanel.GiftType type)
    {
        GiftConfig config = null;
        // The key is the numeric value of the GiftType enum.
        giftConfigDict.TryGetValue((int)type, out config);
        return config;
    }

    /// <summary>
    /// Linear scan over every record; the first match in dictionary order is returned.
    /// </summary>
    public PetXmlData GetPetConfig(int petid, int petLevel)
    {
        foreach (PetXmlData data in petXmlDataDict.Values)
        {
            if (data.petId == petid && data.level == petLevel)
                return data;
        }
        return null;
    }

    public PetSearch GetPetSearchConfig(int petId)
    {
        // The search level comes from the pet's level-1 record, so a pet with no level-1 entry
        // gets null.
        PetXmlData petData = GetPetConfig(petId, 1);
        if (petData != null)
        {
            foreach (PetSearch data in petSearchDict.Values)
            {
                if (petData.searchLevel == data.level)
                    return data;
            }
        }
        return null;
    }

    public List<int> GetRoleChangeList(int id)
    {
        // On a miss, TryGetValue overwrites changeList with null, so the new instance is dropped and
        // the result is null.
        RoleChangeList changeList = new RoleChangeList();
        roleChangeList.TryGetValue(id, out changeList);
        return changeList != null ? changeList.idLists : null;
    }

    public BossTalk GetBossTalkData(int  id)
    {
        // On a miss, TryGetValue sets data to null, so an unknown id returns null rather than an
        // empty BossTalk. IsHaveBossTalk checks first.
        BossTalk data = new BossTalk();
        bossTalkList.TryGetValue(id, out data);
        return data;
    }
    public bool IsHaveBossTalk(int id)
    {
        return bossTalkList.ContainsKey(id);
    }
    #endregion
}
