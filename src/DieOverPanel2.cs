/*
 * Drives the game-over panel that UIManager registers as DieOver3Panel. On enable it slides its
 * "all" child in with the tween data saved in Awake, shows or hides the first-pay gift button,
 * sets the upgrade label and tip, prices a revive in coins or 10 diamonds, and shows the animation
 * for the current role. From here the player can revive (OnRePlay or OnContinue), go through
 * UpdateOrStrong to the upgrade, pet or gift panels, open the super gift, or close. Closing
 * returns to the mission UI, but 60% of closes may detour through SuggestPanel first. Escape
 * closes the panel only when no HongBaoDialog, diamond purchase or super gift panel is showing.
 */
using UnityEngine;
using LanbeRa;
public class DieOverPanel2 : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of the slide-in tween.
    /// </summary>
    public float comeTime = 1.0f;
    /// <summary>
    /// The slide's curve and endpoints are read once in Awake so each OnEnable can replay the same
    /// slide from prePos to toPos.
    /// </summary>
    private GameObject all;
    private AnimationCurve curves;
    Vector3 prePos;
    Vector3 toPos;

    public UILabel reSurver;
    public GameObject guideObj;

    public GameObject updateTip;
    public GameObject RelifeTip;
    public UILabel updateLab;

    public GameObject SuperGift;

    public GameObject[] RolesAnim;

    int deadCostCoin;

    /// <summary>
    /// Same coin price table as DieOverPanel, indexed by the clamped relive count.
    /// </summary>
    int[] deadCostNum = new int[6] { 500, 1000, 2000, 2000, 2000, 2000 };
    void Awake()
    {
        // Needs a child named "all" that carries a TweenPosition; its curve and endpoints are
        // saved here and reapplied in OnEnable.
        all = this.transform.FindChild("all").gameObject;
        TweenPosition tp = all.GetComponent<TweenPosition>();
        curves = tp.animationCurve;
        prePos = tp.from;
        toPos = tp.to;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // The super gift button stays visible until the stored FirstPayGift value is 100;
        // OnSuperGift checks the same value.
        if (GameRecordUtil.GetInt("FirstPayGift") != 100)
        {
            SuperGift.SetActive(true);
        }
        else
            SuperGift.SetActive(false);

        // At max level the label reads "已满级" when IsDianXin is true, else "变强", and the upgrade
        // tip is hidden. Below max it reads "升级" and the tip shows. UpdateOrStrong branches on
        // this text.
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) >= ConfigManager.Instance.RoleMaxLevel)
        {
            if (AldeniaSDK.Instance.IsDianXin())
            {
                updateLab.text = "已满级";
            }
            else
                updateLab.text = "变强";
            updateTip.SetActive(false);
        }
        else
        {
            updateLab.text = "升级";
            if (!updateTip.activeSelf)
            {
                updateTip.SetActive(true);
            }
        }

        // ReliveCount 0 costs 500 coins, 1 costs 1000, and any count of 2 or more costs 2000.
        int reCount = TmpRecordMgr.Instance.ReliveCount;
        if (reCount + 1 > deadCostNum.Length)
        {
            reCount = deadCostNum.Length - 1;
        }
        deadCostCoin = deadCostNum[reCount];
        reSurver.text = "x" + deadCostCoin;
        // When coins are short, the label shows the 10-diamond fallback and the parent sprite
        // becomes "zuanshi"; deadCostCoin still holds the coin price for OnRePlay.
        if (GameRecordUtil.GetCurrency(UICurrencyType.Coin) < deadCostCoin)
        {
            reSurver.text = "x10";
            reSurver.transform.parent.GetComponent<UISprite>().spriteName = "zuanshi";
        }
        else
        {
            reSurver.transform.parent.GetComponent<UISprite>().spriteName = "jinbi";

        }
        Debug.Log("costCOin2" + deadCostCoin);

        // The position is reset before the tween starts, so the slide begins at prePos even if the
        // panel was last closed partway through.
        all.transform.localPosition = prePos;
        TweenPosition tp = TweenPosition.Begin(all, comeTime, toPos);
        tp.ResetToBeginning();
        tp.animationCurve = curves;
        tp.PlayForward();

        //根据角色ID添加相应的动画
        int roleID = GameRecordUtil.GetInt("RoleID");
        HeroKind herokind = (HeroKind)roleID;
        // Role kinds are grouped into animation slots 0, 1 and 2. Any other kind keeps its raw
        // RoleID, so it shows an animation only if that number is below RolesAnim.Length;
        // otherwise all are hidden.
        if (herokind == HeroKind.XiongDa || herokind == HeroKind.XD_FBI || herokind == HeroKind.XD_SX)
        {
            roleID = 0;
        }
        else if (herokind == HeroKind.GTQ_TZB || herokind == HeroKind.GuangTou)
        {
            roleID = 1;
        }
        else if (herokind == HeroKind.XiongEr || herokind == HeroKind.XE_JC || herokind == HeroKind.XE_JJ)
        {
            roleID = 2;
        }
        for (int i = 0; i < RolesAnim.Length; i++)
        {
            if (i == roleID)
            {
                if (!RolesAnim[i].activeSelf)
                    RolesAnim[i].SetActive(true);
            }
            else
            {
                if (RolesAnim[i].activeSelf)
                    RolesAnim[i].SetActive(false);
            }
        }

        // The guide pointer shows only while IsHasRoleLevelMoreThan2 is false.
        guideObj.SetActive(!GameRecordUtil.IsHasRoleLevelMoreThan2());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //如果弹窗正显示着，那就优先关闭弹窗
            if (HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
            {
                return;
            }
            GameObject curDialog = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (curDialog != null && curDialog.activeSelf)
            {
                return;
            }
            // The super gift panel opened by OnSuperGift also blocks the Escape close.
            curDialog = UIManager.instance.GetPanel("Panel_SuperGift");
            if (curDialog != null && curDialog.activeSelf)
            {
                return;
            }      
            OnClose();
        }
    }

    public void OnRePlay()
    {
        musicManager.self.onClickBtn();

        // Coins are tried first, then 10 diamonds; either success hides the panel and resurrects
        // the player, and otherwise a 120-diamond purchase opens. RelifeTip, which DieUpdatePanel
        // turns on after a free first upgrade, is hidden in every case.
        if (GameRecordUtil.CostCurrency(UICurrencyType.Coin, deadCostCoin, UICurrencyType.DeadRelive))
        {
            this.gameObject.SetActive(false);
            PlayerControl.self.Resurrect();
            PlayPanel.self.UpdateUI();
        }
        else if (GameRecordUtil.CostCurrency(UICurrencyType.Diamond, 10, UICurrencyType.DeadRelive))
        {
            this.gameObject.SetActive(false);
            PlayerControl.self.Resurrect();
            PlayPanel.self.UpdateUI();
        }
        else
        {
            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
        }
        RelifeTip.SetActive(false);
    }
    /// <summary>
    /// Hides the guide pointer, then follows the same routing as the upgrade button.
    /// </summary>
    public void GoStrong()
    {
        guideObj.SetActive(false);
        UpdateOrStrong();
    }
    /// <summary>
    /// //升级or变强按钮
    /// </summary>
    public void UpdateOrStrong()
    {
        // Same routing as DieOverPanel: "升级" opens RoleupPanel. Otherwise, unless IsDianXin is
        // true, the level is rechecked and the gift, pet or diamond purchase path follows, with
        // this object handed on as preWindow.
        if (updateLab.text.Contains("升级"))
        {
            GameObject roleupPanel = UIManager.instance.ShowPanel("RoleupPanel", 600);
            roleupPanel.GetComponent<DieUpdatePanel>().preWindow = this.gameObject;
            this.gameObject.SetActive(false);
        }
        else if (!AldeniaSDK.Instance.IsDianXin())
        {
            this.gameObject.SetActive(false);

            int roleID = GameRecordUtil.GetInt("RoleID");
            if (GameRecordUtil.GetRoleLevel(roleID) < ConfigManager.Instance.RoleMaxLevel)
            {
                GameObject roleupPanel = UIManager.instance.ShowPanel("RoleupPanel", 500);
                roleupPanel.GetComponent<DieUpdatePanel>().preWindow = this.gameObject;
                return;
            }
            int petNum = Pet_Manager.GetPetUnlockNum();

            if (AldeniaSDK.Instance.IsCanShowGift())
            {
                if (!GameRecordUtil.IsRoleOpen(3) || !GameRecordUtil.IsRoleOpen(2))
                {
                    // Random.Range(0, 100) gives 0 to 99, so with locked pets the gift bag opens
                    // on half the calls.
                    if (petNum >= (int)GameDefine.StrongerType.all || UnityEngine.Random.Range(0, 100) < 50)
                    {
                        UIManager.instance.ShowPanel("GiftBagPanel", 0);
                        GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearAll);
                        GiftBagPanel.self.preWindow = this.gameObject;
                    }
                    else
                    {
                        GameObject petBuyPanel = UIManager.instance.ShowPanel("PetBuyPanel", 600);
                        petBuyPanel.GetComponent<petupdatepanel>().preWindow = this.gameObject;
                    }

                    return;
                }
            }

            if (petNum < (int)GameDefine.StrongerType.all)
            {
                GameObject petBuyPanel = UIManager.instance.ShowPanel("PetBuyPanel", 600);
                petBuyPanel.GetComponent<petupdatepanel>().preWindow = this.gameObject;
                return;
            }

            // All pets are unlocked and the gift route was not taken, so a diamond purchase opens.
            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
            //钻石弹窗返回后，继续显示当前弹窗，因为复活仍然有效
            GameObject DiamondBuy = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (DiamondBuy != null)
                DiamondBuy.GetComponent<CurrencyBuyPanel_2>().preWindow = this.gameObject;
        }
    }

    /// <summary>
    /// Does nothing once FirstPayGift is 100; otherwise hides the button and opens Panel_SuperGift,
    /// which then blocks the Escape close.
    /// </summary>
    public void OnSuperGift()
    {
        if (GameRecordUtil.GetInt("FirstPayGift") == 100)
        {
            return;
        }
        SuperGift.SetActive(false);
        UIManager.instance.ShowPanel("Panel_SuperGift", 1100);
    }
    public void OnContinue()
    {
        musicManager.self.onClickBtn();


        // When GameDefine.DeadContinue is 0, reviving goes straight to a RoleRevive payment;
        // otherwise GameDefine.DeadCost diamonds are spent.
        if (GameDefine.DeadContinue == 0)
        {
            TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.RoleRevive, null, null);
        }
        else if (GameRecordUtil.CostCurrency(UICurrencyType.Diamond, GameDefine.DeadCost, UICurrencyType.DeadRelive))
        {
            this.gameObject.SetActive(false);
            PlayerControl.self.Resurrect();
        }
        else
        {
            int curDiam = GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
            // If buying the amount in ChargeConstant.Diamond_120 would still leave the balance
            // below DeadCost, the Diamond_200 package is requested instead.
            if (curDiam + ChargeConstant.Diamond_120 < GameDefine.DeadCost)
            {
                TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.Diamond_200, null, null);
            }
            else
            {
                TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.Diamond_120, null, null);
            }
        }
    }

    public void OnClose()
    {
        // Random.value falls between 0 and 1, so about 60% of closes can detour to SuggestPanel
        // when gifts may be shown and isHaveAllGift is false. SuggestPanel's hide callback then
        // runs ExecuteClose, so the close still completes.
        if (UnityEngine.Random.value < 0.6f)
        {
            if (AldeniaSDK.Instance.IsCanShowGift() &&
                !GameRecordUtil.isHaveAllGift())
            {
                UIManager.instance.HidePanel("DieOver3Panel", false);
                UIManager.instance.ShowPanel("SuggestPanel", 0);
                SuggestsPanel.Instance.SetHideCall(ExecuteClose);
                return;
            }
        }
        ExecuteClose();
    }

    /// <summary>
    /// Returns to the mission UI and logs the death with LeaveType.OverLeave.
    /// </summary>
    public void ExecuteClose()
    {
        musicManager.self.onClickBtn();

        UIManager.instance.Back2MainUI("Panel_MISSION_New", false);
        LogSender.Instance.sendDieLog((int)LeaveType.OverLeave);
    }
}
