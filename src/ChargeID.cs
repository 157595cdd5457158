/// <summary>
/// Pay points: each value is an id in Paycosts.xml. Values used only as numbers: 33 and 34 the
/// XD_SX and XE_JJ heroes (Heros.xml, Suggests.xml, gifts.xml), 35..40 pets (petupdatepanel),
/// 41 the all-pets gift (gifts.xml).
/// </summary>
public enum ChargeID
{
    None = 0,
    RoleRevive = 1,
    Diamond_120 = 2,
    Diamond_200 = 3,
    Coins_10000 = 4,
    LevelUnLock = 5,
    // Level 2 to 3; 7 and 8 buy 3 to 4 and 4 to 5.
    RoleAdd2 = 6,
    RoleAdd_Max = 9,
    AllRoleUnlock = 10,
    FirstBulletGift = 11,
    BulletGift = 12,
    FirstPayGift = 13
}
