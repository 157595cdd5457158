public static class ChargeConstant
{
    // Diamonds in the ChargeID.Diamond_120 pack.
    public const int Diamond_120 = 120;
    // Diamonds in the ChargeID.Diamond_200 pack.
    public const int Diamond_200 = 200;
}
