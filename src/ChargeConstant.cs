public static class ChargeConstant
{
    // Diamonds in the ChargeID.Diamond_120 pack.
    public const int Diamond_120 = 120;
}
