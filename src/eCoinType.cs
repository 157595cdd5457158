/// <summary>
/// Pickup kinds, numbered from gold 0 to heart 3 in declared order.
/// </summary>
public enum eCoinType
{
    gold,
    silver,
    big_coin,
    heart
}
