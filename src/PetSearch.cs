/// <summary>
/// PetSearch.xml row: treasure-search rewards of a search level. Lists are '_'-separated:
/// chance of slots 0 and 1 in percent (slot 2 takes the rest), rewardType (1 coin, 2 diamond,
/// 3 magnet, 4 apple) and num per slot.
/// </summary>
public class PetSearch
{
    public int level;
    public string chance;
    public string rewardType;
    public string num;
}
