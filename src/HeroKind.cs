/// <summary>
/// Value = hero id (Heros.xml heroId).
/// </summary>
public enum HeroKind
{
    XiongDa = 1,
    GuangTou = 2,
    XiongEr = 3,
    XD_SX = 4,
    GTQ_TZB = 5,
    XD_FBI = 6,
    XE_JC = 7,
    XE_JJ = 8
}
