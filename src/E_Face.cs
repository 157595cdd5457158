/// <summary>
/// Facing as a sign: Left is -1, Right is 1.
/// </summary>
public enum E_Face
{
    Left = -1,
    Right = 1
}
