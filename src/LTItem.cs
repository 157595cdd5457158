/// <summary>
/// An item (id = UICurrencyType value): its icon and the grant of a count of it.
/// </summary>
public class LTItem
{
    public int id;
    public string spriteName;

    public LTItem(int id, string spriteName)
    {
        this.id = id;
        this.spriteName = spriteName;
    }

    public void AddCount(int count)
    {
        GameRecordUtil.AddCurrency((UICurrencyType)id, count, UICurrencyType.None);
    }
}
