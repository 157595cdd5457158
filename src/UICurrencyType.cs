/// <summary>
/// Wallet kinds (Diamond 1, Coin 2, tools at 10 + tool number; these are also item ids) and spend
/// reasons (from 101).
/// </summary>
public enum UICurrencyType
{
    None = 0,
    Diamond = 1,
    Coin = 2,
    Tools1_Apple = 11,
    Tools2_Magnet = 12,
    Tools4_DoubleCoin = 14,
    Tools5_Orange = 15,
    Tools6_Banana = 16,
    Tools7_Watermelon = 17,
    BoxOpen = 101,
    DeadRelive,
    ChapterUnlock,
    UnlockAll,
    PetWeiYangJiaSu,
    PetXunBaoJiaSu,
    Pet1_金猪,
    Pet2,
    Pet3,
    Pet4,
    Pet5,
    Pet6,
    Pet7,
    Pet8
}
