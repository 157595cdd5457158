/*
 * Keeps Unity layer numbers both as plain indices and as bitmasks, where a mask sets bit n to
 * select layer n.
 */
using UnityEngine;

public class Layer {
    /// <summary>
    /// Covers two layers at once: bit 20 matches PlayerFlashIndex and bit 10 matches playerIndex,
    /// so a test hits either.
    /// </summary>
    public static  int player = (1 << 20) | (1 << 10);
    public static int TurnTrigger = 1 << 11;
    public static int CanThrough = 1 << 13;
    public static int CannotThrough = 1 << 16;
    public static int background = 1 << 24; 
    public static int platform = 1 << 22;
  
   public static  int  groundIndex= 9;
   public static int playerIndex = 10;
   public static int TurnTriggerIndex = 11;
   public static int monsterIndex = 12;
   public static int MonsterTriggerIndex = 14;
   public static int PropIndex = 15;
   public static int obstacleIndex = 17;
   public static int PlayerFlashIndex = 20;
   public static int coinIndex = 21;
   public static int platformIndex = 22;
   public static int monsterFlashIndex = 23;
   public static int backgroundIndex = 24;
   public static int MonsterAttackIndex = 28;
}
