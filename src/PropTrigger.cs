/*
 * A pickup that applies its eProp effect when the player enters. Effects include player power-ups,
 * counters in TmpRecordMgr, fruit and coin effects, role changes and reward panels. It then plays
 * its sound and destroys itself, and its parent too for role-change items. isDead keeps a second
 * entry from applying the effect again.
 */
using System;
using UnityEngine;
using System.Collections;
using LanbeRa;


public class PropTrigger : MonoBehaviour
{
	public eProp type;							//道具类型
    public AudioClip soundEffect;
	
	/// <summary>
	/// Set after Destroy, which is deferred, so further entries in the same frame return early.
	/// </summary>
	bool isDead;
    public GameObject StarAnim;
    public GameObject BianShen;

    public void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject != PlayerControl.self.gameObject || isDead)
            return;
        switch (type)
	    {
		    case eProp.magnet:
				PlayerControl.self.MangetStart();
				PlayPanel.self.UpdateUI();
				break;
		    case eProp.heart:
				ScoreManager.self.Create(0, eCoinType.heart);
				break;
		    // A lucky coin only plays the sound and is removed.
		    case eProp.luckyCoin:
				break;
			
		    case eProp.flight:
                PlayerControl.self.FlightEnable();
				break;

		    case eProp.doughnut:
				PlayerControl.self.OnHeal(100);
				break;
            case eProp.star:
                // The effect shows only while fewer than 3 stars are counted before this one, so
                // the first three pickups show it. The counter increments every time.
                if (TSingleton<TmpRecordMgr>.Instance.Star < 3)
                    CameraControl.self.Star.SetActive(true);
                TSingleton<TmpRecordMgr>.Instance.Star++;
                break;
		    case eProp.nut:
                TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount++; 
                PlayPanel.self.UpdateUI();
                ScoreManager.self.CreateNut();
                GuideControl.Enter(GuideControl.GuideType.Attack);
                break;
            case eProp.apple:
                TSingleton<TmpRecordMgr>.Instance.playerStat.Apple++; ;
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.apple, 0.5f);
                break;
            case eProp.orange:
                TSingleton<TmpRecordMgr>.Instance.playerStat.Orange++; ;
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.orange, 0.5f);
                break;
            case eProp.banana:
                TSingleton<TmpRecordMgr>.Instance.playerStat.Banana++; ;
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.banana, 0.5f);
                break;
            case eProp.watermelon:
                TSingleton<TmpRecordMgr>.Instance.playerStat.WaterMelon++; 
                ScoreManager.self.CraateFruit(ScoreManager.self.fruit.watermelon, 0.5f);
                break;
            case eProp.Chest:
                TSingleton<TmpRecordMgr>.Instance.playerStat.Chest++; 
                break;
            case eProp.Honey:
                TSingleton<TmpRecordMgr>.Instance.Honey++; 
                break;

            // Both role items use the same numbers that the baoxiangBoss case checks with
            // GetRoleLevel, and schedule EnterAttackGuide through BackgroundWorker.
            case eProp.JinGubang:
                InitPlayer.ChangeRole(4);
                BackgroundWorker.Instance.Play(2, EnterAttackGuide);
                break;
            case eProp.JiJiaMao:
                InitPlayer.ChangeRole(8);
                BackgroundWorker.Instance.Play(2, EnterAttackGuide);
                break;
            case eProp.hongbao:
                // The first pickup, when rewardNum is 0, always shows hongbaoPanel. Later ones
                // show it only under one of the three conditions. Otherwise an existing panel is
                // told to jump ahead. rewardNum increments in every case.
                UIManager.instance.HidePanel("game_running", false);
                if (TSingleton<TmpRecordMgr>.Instance.rewardNum == 0)
                    UIManager.instance.ShowPanel("hongbaoPanel", 0);
                else
                {
                    if (TSingleton<AldeniaSDK>.Instance.IsCP() || GameDefine.isPopWindows == false || TSingleton<AldeniaSDK>.Instance.IsDianXin())
                        UIManager.instance.ShowPanel("hongbaoPanel", 0);
                    else
                    {
                        if (hongbaoPanel.self != null)
                            hongbaoPanel.self.JumpToNextPanel();
                    }
                }
                TSingleton<TmpRecordMgr>.Instance.rewardNum++;

                break;
            // Stops the player and opens role selection.
            case eProp.hammer:
                PlayerControl.self.stay();
                UIManager.instance.ShowPanel("RoleSelectPanel", 0);
                break;
            case eProp.baoxiangBoss:
                // A gift panel opens only when both roles are below max level and IsDianXin is
                // false. Mission 1 opens the Dasheng gift and mission 2 the Jijia gift. Any other
                // mission picks one at random, since Range(0,2) returns 0 or 1.
                if (GameRecordUtil.GetRoleLevel(4) < ConfigManager.Instance.RoleMaxLevel && GameRecordUtil.GetRoleLevel(8) < ConfigManager.Instance.RoleMaxLevel && !TSingleton<AldeniaSDK>.Instance.IsDianXin())
                {
                    if (TSingleton<TmpRecordMgr>.Instance.CurrentMission == 1)
                        UIManager.instance.ShowPanel("Panel_DashengGift", 0);
                    else if (TSingleton<TmpRecordMgr>.Instance.CurrentMission == 2)
                        UIManager.instance.ShowPanel("Panel_JijiaGift", 0);
                    else
                    {
                        if(UnityEngine.Random .Range(0,2)==0)
                            UIManager.instance.ShowPanel("Panel_DashengGift", 0);
                        else
                            UIManager.instance.ShowPanel("Panel_JijiaGift", 0);
                    }
                }
                break;
	    }
		// Sound and removal happen for every type, including luckyCoin and unmatched ones.
		NGUITools.PlaySound(soundEffect,GameRecordUtil.EffectVolumn);
        Destroy(gameObject);
        // Role items also remove their parent object.
        if (type == eProp.JinGubang || type == eProp.JiJiaMao)
            Destroy(transform.parent.gameObject);
		isDead = true;
    }


    /// <summary>
    /// Spawns StarAnim at the world point of screen position (640, 360) on the UI camera, then
    /// destroys this pickup 1.5 s later.
    /// </summary>
    IEnumerator showStar()
    {
        Vector3 AniPos = gameObject.transform.position;
        AniPos.z -= 10f;
        Vector3 uiPos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(640f, 360f, 0));
        GameObject ani = (GameObject)Instantiate(StarAnim, uiPos, StarAnim.transform.rotation);

        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }

    public void EnterAttackGuide()
    {
        GuideControl.Enter(GuideControl.GuideType.Attack);
    }

    /// <summary>
    /// Shows a score effect here and deactivates after 0.1 s. Invoke finds test by name, so
    /// renaming test breaks this.
    /// </summary>
    public void show()
    {
        ScoreManager.self.Create(0, transform.position); 
        Invoke("test", 0.1f);
        
    }
    public void test()
    {
        gameObject.SetActive(false);
    }
}
