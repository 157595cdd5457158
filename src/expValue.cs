/// <summary>
/// A pet's experience after the last level-up step and the experience its next level needs.
/// </summary>
public class expValue
{
    public int cupEXP;
    public int needEXP;
}
