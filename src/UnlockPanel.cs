/*
 * Dialog for unlocking one mission, paid with diamonds or real money depending on
 * GameDefine.lockPan, or all missions at once for diamonds. Show records the mission and displays
 * its star requirement. payCallBack marks missions open, refreshes their MissionPanel entries,
 * raises unlockEvent and hides the dialog. When there are too few diamonds, a diamond purchase is
 * started instead.
 */
using UnityEngine;
using System;

public class UnlockPanel : MonoBehaviour {

	public GameObject panel;
    public UILabel starRequestLabel;

    private int unlockMissionIndex;

    public GameObject Diam;
    public UILabel rmbCost;
    public UILabel rmbCostDes;
    public GameObject DiamAll;
    public UILabel rmbCostAll;
    public static UnlockPanel self;
    public int AllUnlockCost =280;
    public event Action unlockEvent;
    #region unity methods

    void Awake()
    {
        self = this;
    }

    void Start() {
        rmbCostAll.gameObject.SetActive(false);
        DiamAll.SetActive(true);
        DiamAll.GetComponentInChildren<UILabel>().text=""+AllUnlockCost;
        
    }

    void OnEnable(){
		// Diamond mode shows the diamond cost, and the other mode shows the configured yuan price
		// and its fee text.
		if(GameDefine.lockPan==PayMethod.Diamond){
			rmbCost.gameObject.SetActive(false);
			rmbCostDes.gameObject.SetActive(false);
			Diam.SetActive(true);
			Diam.GetComponentInChildren<UILabel>().text=""+GameDefine.LockCost;
		}else{
			Diam.SetActive(false);
			rmbCost.gameObject.SetActive(true);
			rmbCostDes.gameObject.SetActive(true);
			rmbCost.text = ConfigManager.Instance.GetPayConfig(ChargeID.LevelUnLock).GetYuan()+"元";
			rmbCostDes.text = string.Format("资费{0}元",ConfigManager.Instance.GetPayConfig(ChargeID.LevelUnLock).GetYuan());
		}
	}

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			//if i hava redpack cant esc 
			if(HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
				return ;
            Dismiss();
        }
    }

    #endregion

    #region events

    public void Show(int missionIndex) {
        LevelData data = ConfigManager.Instance.GetLevelConfig(missionIndex);
        int requestStar = data.unlockStar;

        unlockMissionIndex = missionIndex;

        starRequestLabel.text = "" + requestStar;
        panel.SetActive(true);
    }

    public void Dismiss() {
        musicManager.self.onClickBtn();
        panel.SetActive(false);
    }

    public void Unlock() {
        musicManager.self.onClickBtn();
        LogSender.Instance.sendPageLog(2, "关卡选择", "解锁关卡", "备注");
        if(GameDefine.lockPan == PayMethod.RMB)
        {
            //RMB pay....
            PaymentManager.Instance.StartPayment(ChargeID.LevelUnLock, null, null);
        }else if(GameDefine.lockPan ==PayMethod.Diamond)
        {
            // On success payCallBack opens unlockMissionIndex, so Show must have run first to set
            // it.
            if(GameRecordUtil.CostCurrency(UICurrencyType.Diamond,GameDefine.LockCost,UICurrencyType.ChapterUnlock))
            {
                payCallBack();
            LogSender.Instance.sendCurrencyCostLog(UICurrencyType.Diamond, GameDefine.LockCost, UICurrencyType.ChapterUnlock );
            }else
            {
                GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);       
            }
        }
    }	

    #endregion
    public void UnlockAll()
        {
            if (GameRecordUtil.CostCurrency(UICurrencyType.Diamond, AllUnlockCost, UICurrencyType.UnlockAll))
            {
                payCallBack(true);
                LogSender.Instance.sendPageLog(2, "关卡选择", "解锁全部关卡", "备注");
            }
            else 
            {
                int cur = GameRecordUtil.GetCurrency(UICurrencyType.Diamond);              
                // Buys the 120-diamond pack when it covers the shortfall, and the 300 pack
                // otherwise. For example, with 200 diamonds and a cost of 280, 320 is enough, so
                // 120 is chosen.
                if (cur + 120 < AllUnlockCost)
                    GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 300, true, true);
                else
                    GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
            }
        }
        public void payCallBack(bool isAll = false){
            if (isAll)
            {
                int num = ConfigManager.Instance.LevelSize;
                // Missions are numbered from 1, and LevelList[i-1] holds mission i. An entry is
                // refreshed only if its mission was still closed and LevelList is long enough.
                for (int i = 1; i <= num; i++)
                {
                    if (!GameRecordUtil.IsMissionOpen(i))
                    {
                        GameRecordUtil.SetMissionOpen(i);
                        if (MissionPanel.self.LevelList.Length >= i && MissionPanel.self.LevelList[i - 1] != null)
                        {
                            MissionPanel.self.LevelList[i - 1].UpdateUI();
                        }
                    }
                }
            }
            else
            {
                GameRecordUtil.SetMissionOpen(unlockMissionIndex);
            }
            // Listeners run after the missions are marked open, so they see the new state.
            if (unlockEvent != null)
            {
                unlockEvent();
            }
            panel.SetActive(false);
		}
}
