/// <summary>
/// A pet's treasure-search reward table: chance[0..1] percents, rewardType[0..2], num[0..2].
/// </summary>
public class PetReward
{
    public string[] chance;
    public string[] rewardType;
    public string[] num;
}
