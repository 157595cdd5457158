/// <summary>
/// Kinds of box or stone, numbered 0 to 6; unknow is last.
/// </summary>
public enum BoxType
{
    breakableBox,
    explodableBox,
    stone,
    bombStone,
    randomBox,
    headOnlyStone,
    unknow
}
