using System.Collections.Generic;

/// <summary>
/// Records of the current run; not saved.
/// </summary>
public class TmpRecordMgr : LanbeRa.TSingleton<TmpRecordMgr>
{
    public PlayerStat playerStat = new PlayerStat();
    public int CurrentMission;
    public bool isOverNext;
    public bool isBoos;
    public int OldRoleId;
    public int OldHp;
    public int ChangeRoleId = -1;
    public int ReliveCount;
    public int RescuePet;
    public int Star;
    public int Honey;
    public int rewardNum;
    // Items used up in this run, by item id.
    public Dictionary<int, int> costItems = new Dictionary<int, int>();

    public void AddCostItem(int itemId, int count)
    {
        int usedCount;
        costItems.TryGetValue(itemId, out usedCount);
        costItems[itemId] = usedCount + count;
    }
}
