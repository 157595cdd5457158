/// <summary>
/// Sent with "OnExplode"; only stoneExplode also breaks the box types that Box.OnExplode leaves
/// to its default branch (headOnlyStone, unknow).
/// </summary>
public enum ExplodeType
{
    normal,
    stoneExplode
}
