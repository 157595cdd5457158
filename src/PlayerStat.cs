/// <summary>
/// Counters of the current run (TmpRecordMgr.playerStat).
/// </summary>
public class PlayerStat
{
    public int NutCount;
    public int Chest;
    public int Coin;
    public int Score;
    public int Soul;
    public int Enemy;
    public int SecretRoom;
    public int Apple;
    public int Orange;
    public int Banana;
    public int WaterMelon;
}
