/// <summary>
/// An award holding itemId, count and probability exactly as passed to the constructor.
/// </summary>
public class LotteryAward
{
    public int itemId;
    public int count;
    public int probability;

    public LotteryAward(int itemId, int count, int probability)
    {
        this.itemId = itemId;
        this.count = count;
        this.probability = probability;
    }
}
