/// <summary>
/// RMB is 0: DieOverPanel2 reads DeadContinue == 0 as the real-money path.
/// </summary>
public enum PayMethod
{
    RMB,
    Diamond,
    free
}
