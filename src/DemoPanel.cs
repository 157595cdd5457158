/*
 * Singleton panel for the tutorial demo that picks the attack button sprites and forwards demo
 * button presses to the player or pet. Each on* handler acts only while a guide step is present,
 * as reported by GuideControl.GetInDemoControl or GuideJumpHit.self. It performs the action, then
 * ends the step through GuideControl.Leave or GuideJumpHit.self.Close. Sprites are chosen from the
 * saved role ID, which TmpRecordMgr's ChangeRoleId replaces unless that is -1.
 */
using UnityEngine;
using LanbeRa;

public class DemoPanel : MonoBehaviour {
    public UISprite throwSprite;

    public static DemoPanel self;
    public GameObject guideObj;
    public UISprite attackImage;
    void Awake()
    {
        self = this;
    }

    /// <summary>
    /// Sets throwSprite from the role: IDs 2, 5, 4 and 8 each have their own sprite. Any other role
    /// uses the hammer sprite when the player is using the hammer, and the default sprite
    /// otherwise.
    /// </summary>
    public void UpdateAttackImage()
    {
       int role = GameRecordUtil.GetInt("RoleID");
       // -1 means no role change is pending, so the saved RoleID stands; any other value takes its
       // place.
       if (TSingleton<TmpRecordMgr>.Instance.ChangeRoleId != -1)
       {
           role = TSingleton<TmpRecordMgr>.Instance.ChangeRoleId;
       }
       if (role == 2)
       {
           throwSprite.spriteName = "weapongun";
       }
       else if (role == 5)
       {
           throwSprite.spriteName = "特种部队抢";
       }
       else if (role == 4)
       {
           throwSprite.spriteName = "金箍棒";
       }
       else if (role == 8)
       {
           throwSprite.spriteName = "激光炮"; 
       }
       else if (PlayerControl.self.isUseHammer)
       {
           throwSprite.spriteName = "chuizi";
       }
       else 
       {
           throwSprite.spriteName = "榛果";
       }

       // Resizes the sprite to its native pixel size, since sprites of different sizes are swapped
       // in here.
       throwSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Makes the same role-to-sprite choice as UpdateAttackImage, applied to attackImage instead of
    /// throwSprite.
    /// </summary>
    public void ChangeAttackImage()
    {
        int role = GameRecordUtil.GetInt("RoleID");
        if (TSingleton<TmpRecordMgr>.Instance.ChangeRoleId != -1)
        {
            role = TSingleton<TmpRecordMgr>.Instance.ChangeRoleId;
        }
        if (role == 2)
        {
            attackImage.spriteName = "weapongun";
        }
        else if (role == 5)
        {
            attackImage.spriteName = "特种部队抢";
        }
        else if (role == 4)
        {
            attackImage.spriteName = "金箍棒";
        }
        else if (role == 8)
        {
            attackImage.spriteName = "激光炮";
        }
        else if (PlayerControl.self.isUseHammer)
        {          
            attackImage.spriteName = "chuizi";      
        }
        else
        {
            attackImage.spriteName = "榛果";
        }

        attackImage.MakePixelPerfect();
    }

    public static bool isInDemo()
    {
        // True while either the GuideControl demo step or the GuideJumpHit prompt is present.
        return(null != GuideControl.GetInDemoControl() || null != GuideJumpHit.self); 
    }

    public void onRight()
    {
        if (null != GuideControl.GetInDemoControl())
        {
            // Setting speed to 1 gets the player moving before the guide step is left.
            PlayerControl.self.speed = 1;
            GuideControl.Leave();
        }
    }

    public void onJump()
    {
        if (null != GuideControl.GetInDemoControl())
        {
            // The same 0.1 wanted jump time is set for both the control guide and the jump-hit
            // prompt; only the way the guide is closed differs.
            PlayerControl.self.wantedJumpTime = 0.1f;
            GuideControl.Leave();
        }
        else if (null != GuideJumpHit.self)
        {
            PlayerControl.self.wantedJumpTime = 0.1f;
            GuideJumpHit.self.Close();
        }
    }

    public void onThrow()
    {
        if (null != GuideControl.GetInDemoControl())
        {
            PlayerControl.self.ApplyThrow();
            GuideControl.Leave();
        }
    }

    public void onAttackBoss()
    {
        if (null != GuideControl.GetInDemoControl())
        {
            PlayerControl.self.ApplyThrow();
            GuideControl.Leave();

            // Sets the time scale back to normal speed after the boss attack step.
            Time.timeScale = 1.0f;
        }
    }
    
    public void onOK()
    {

    }

    public void onPetSkill()
    {
        if (null != GuideControl.GetInDemoControl())
        {
            // Triggers the pet's skill through PetControl.instance before leaving the step.
            PetControl.instance.OnAplaySkill();
            GuideControl.Leave();
        }
    }
}
