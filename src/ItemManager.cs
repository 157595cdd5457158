using System.Collections.Generic;

/// <summary>
/// Items by id (= UICurrencyType value; what the player holds of it is GameRecordUtil's count).
/// </summary>
public class ItemManager : LanbeRa.TSingleton<ItemManager>
{
    // Heroes as spend reasons: after every UICurrencyType member.
    const int RoleItemBase = 200;
    Dictionary<int, LTItem> items = new Dictionary<int, LTItem>();

    public void Init()
    {
        items.Clear();
        Add(new LTItem((int)UICurrencyType.Diamond, "zuanshi"));
        Add(new LTItem((int)UICurrencyType.Coin, "jinbi"));
        Add(new LTItem((int)UICurrencyType.Tools1_Apple, "pingguo"));
        Add(new LTItem((int)UICurrencyType.Tools2_Magnet, "citie-icon"));
    }

    void Add(LTItem item)
    {
        items[item.id] = item;
    }

    // An id without an icon still grants its count.
    public LTItem GetItem(int id)
    {
        LTItem item;
        if (!items.TryGetValue(id, out item))
            Add(item = new LTItem(id, string.Empty));
        return item;
    }

    public UICurrencyType RoleId2ItemId(int heroId)
    {
        return (UICurrencyType)(RoleItemBase + heroId);
    }
}
