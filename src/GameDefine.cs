/*
 * Holds mutable static values shared across the game: two costs, two payment methods and two bool
 * flags, read without an instance.
 */
using UnityEngine;

public static class GameDefine
{
    public enum StrongerType { all = 8 } // 8 pets
    public static int DeadCost;
    public static PayMethod DeadContinue=PayMethod.free;
    public static  PayMethod lockPan;
    public static int  LockCost;
    public static bool isShowGift=false;
    public static bool isPopWindows=false;
}
