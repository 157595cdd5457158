/// <summary>
/// Trigger kinds, numbered from explode 0 to spinBall 4 in declared order.
/// </summary>
public enum TriggerType
{
    explode,
    head,
    step,
    roundBall,
    spinBall
}
