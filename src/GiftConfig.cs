/// <summary>
/// gifts.xml row, id = (int)GiftBagPanel.GiftType; payID is the ChargeID of the pack.
/// </summary>
public class GiftConfig
{
    public int id;
    public int payID;
}
