/// <summary>
/// Leave kinds; the only value is OverLeave, which is 0.
/// </summary>
public enum LeaveType
{
    OverLeave
}
