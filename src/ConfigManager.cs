using UnityEngine;
using LanbeRa;
public class PayCost
{
    public int id;
    public int rmbcost;
    public int payType;
    /// <summary>
    /// rmbcost is in hundredths, and integer division drops the remainder, so 650 gives 6.
    /// </summary>
    public int GetYuan()
    {
        return rmbcost / 100;
    }
    /// <summary>
    /// Keeps the fraction, so 650 gives 6.5.
    /// </summary>
    public float GetYuanFloat()
    {
        return rmbcost / 100f;
    }
}
/// <summary>
/// prop holds the tier that GetLotteryConfig compares with LotteryUI.LotteryType to split the prize
/// table into three lists.
/// </summary>
public class LotteryData //Lottery
{
    public int Id;
    public int prop; //Reward group
    public int currencyType; //Reward currency type
    public string icon; //Prop icon
    public string desc; //Prop description
    public int count; //Number
    public int probability; //Chance
}
public class GameLevelData//Stage
{
    public int id; //Key
    public int level;
    public string levelname; //Stage name
    public bool bosslevel; //Is boss level
    public int levelcounts; //It is currently open with several levels
    public string levelicon;
    public int starAllreward; //Three stars to reward physical strength
};
public class HeroData
{
    public int heroId; //heroId
    public string prefab; //Resource name
    public string uiPrefab; //UI model resource name
    public string desc; //Description
    public int payType; //Payment mode
    public int payID; //Paypoints
    public string headImage; //The role of the file name for icon
};
public class HeroLevelConfig
{
    public int level; //level
    public int life; //Energy value
    public int bulletSize; //Bullets replaced the size
};
public class ToolsData
{
    public int id; //Key
    public string icon; //Picture
    public int num; //Quantity
    public string desc; //Copy
    public float price; //Price
    public int itemId;//gemstone
    public bool isHave; //Are existing
    public bool isOnce; //Point to the store for sale only once, not certified not count new give
    public int payID; //Pay to the store to point
    public string posKey; //The pause interface buy position
};
/// <summary>
/// GetSuggestsConfig looks these up by payID, not by id.
/// </summary>
public class SuggestsConfig
{
    public int id; //Key
    public string icon; //Picture
    public int payID; //Pay to the store to point
    public string name;
    public string desc;
};
/// <summary>
/// taskId links to a TaskConfig id, which GetTaskConfig follows from the mission id.
/// </summary>
public class LevelData
{
    public int id;
    public int unlockStar;
    public int star; //Abounding star required
    public int life; //Consume vitality
    public int reward; //Awards
    public int taskId; //Task Id
    public string scname;
};
public class TaskConfig
{
    public int id; //Key
    public int type; //Tasks, type wins a pass way, 0 or 3, 3 is divided into tasks, 1 is the score task, 2 kill monster task
    public int need; //Level to complete tasks to the target value, such as clearance, as long as a winning pass, the score mission points value, kill the monster task is to kill the number, calculated is the total number of the whole level
    public int rewardType; //Task Success grant type, 1 energy 2 gold
    public int rewardCount; //Task Success to bring the number
};
