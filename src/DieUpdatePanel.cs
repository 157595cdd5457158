/*
 * Runs the role upgrade panel, RoleupPanel, which other windows open after storing themselves in
 * preWindow. On enable it slides in and calls UpdateChangeData for the stored RoleID to fill the
 * current and next-level star and heart rows and the prices. It then shows that role's model,
 * starts the light effect, and shows the gift object only while role 4 is below max level. The
 * left and right buttons cycle RoleID through 1 to Roles.Length and refresh in the same order.
 * OnUpdate grants level 2 for free and otherwise starts a payment for the next level; OnClose
 * reopens a panel chosen by preWindow's component type.
 */
using System.Linq;
using UnityEngine;
using LanbeRa;

public class DieUpdatePanel : MonoBehaviour
{
    /// <summary>
    /// Instance set in Awake; the last panel to wake wins.
    /// </summary>
    public static DieUpdatePanel self;
    public UILabel updateCost;
    public UILabel[] updateCostDes;
    public UILabel fillCost;
    public UILabel[] fillCostDes;

    public GameObject ComeinLight;
    public GameObject StayLight;

    public RoleProperty curLevel;
    public RoleProperty nextLevel;
    public UILabel Morelevel;
    public UILabel updateBuyLabel;
    /// <summary>
    /// Role models indexed by RoleID - 1; their count is also the role count used when cycling left
    /// and right.
    /// </summary>
    [HideInInspector]
    public GameObject[] Roles;

    public GameObject hurtEffect;

    public GameObject guideObj;
    public GameObject closeObj;

    public GameObject updateEffect;

    private GameObject all;
    private AnimationCurve curves;
    Vector3 prePos;
    Vector3 toPos;

    public float comeTime = 1.0f;

    public GameObject btn1;
    public GameObject btn2;

    public UILabel updateCost2;
    public UILabel fillCost2;

    public GameObject DaShengGiftObj;

    /// <summary>
    /// Last level index shown, of role curUseRole; a higher index of the same role on the next
    /// refresh plays the upgrade effect.
    /// </summary>
    public int curUseLevel;
    /// <summary>
    /// Starts at -1 so the first UpdateChangeData call can never match it and never plays the
    /// upgrade effect.
    /// </summary>
    int curUseRole = -1;

    /// <summary>
    /// Window that opened this panel; OnClose chooses what to reopen from its components and then
    /// clears it.
    /// </summary>
    [HideInInspector]
    public GameObject preWindow;

    /// <summary>
    /// Set when OnUpdate grants the free level 2; the next OnClose from DieOverPanel2 turns on
    /// RelifeTip once and resets it.
    /// </summary>
    bool isFirstUpdate=false;

    public UILabel roleNameLab;

    void Awake()
    {
        self = this;
        all = this.transform.FindChild("all").gameObject;
        TweenPosition tp = all.GetComponent<TweenPosition>();
        curves = tp.animationCurve;
        prePos = tp.from;
        toPos = tp.to;

        // Max-fill prices are written once here. UpdateChangeData blanks them at max level and
        // rewrites them only when the config level is above 1.
        fillCost.text = ConfigManager.Instance.GetPayConfig(ChargeID.RoleAdd_Max).GetYuan() + "元";
        for (int i = 0; i < fillCostDes.Length; i++)
        {
            fillCostDes[i].text = string.Format ("资费{0}元",ConfigManager.Instance.GetPayConfig(ChargeID.RoleAdd_Max).GetYuan());
        }
        fillCost2.text = ConfigManager.Instance.GetPayConfig(ChargeID.RoleAdd_Max).GetYuan() + "元";
    }

    void UpdateRolesShow()
    {
        int roleId = GameRecordUtil.GetInt("RoleID");
        for (int i = 0; i < Roles.Length; i++)
        {
            // Roles is zero-based while RoleID starts at 1, so RoleID 2 shows Roles[1]. The name
            // comes from RoleRelatePanel.self at the same index, so that instance must exist.
            if (i + 1 == roleId)
            {
                if (!Roles[i].activeSelf)
                    Roles[i].SetActive(true);
            }
            else
            {
                if (Roles[i].activeSelf)
                    Roles[i].SetActive(false);
            }

        }
        roleNameLab.text = RoleRelatePanel.self.RoleName[roleId - 1];
    }

    /// <summary>
    /// Shows the gift object only while role 4 is below max level; OnEnable calls this last.
    /// </summary>
    public void Finalize()
    {
        if (DaShengGiftObj != null)
        {
            DaShengGiftObj.SetActive(GameRecordUtil.GetRoleLevel(4) < ConfigManager.Instance.RoleMaxLevel);
        }
    }

    void OnEnable()
    {
        updateEffect.SetActive(false);
        all.transform.localPosition = prePos;
        TweenPosition tp = TweenPosition.Begin(all, comeTime, toPos);
        tp.ResetToBeginning();
        tp.animationCurve = curves;
        tp.PlayForward();

        // Both values are made zero-based: RoleID 1 at level 1 becomes role 0, level 0.
        int role = GameRecordUtil.GetInt("RoleID") - 1;
        int roleLevel = GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) - 1;
        UpdateChangeData(role, roleLevel);
        guideObj.SetActive(!GameRecordUtil.IsHasRoleLevelMoreThan2());
        UpdateRolesShow();
        // Turning the lights off and then calling OnLightComin restarts the light sequence each
        // time the panel opens.
        OnLightClose();
        OnLightComin();

        Finalize();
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
            OnClose();
        }
    }



    /// <summary>
    /// Called by name through Invoke from OnLightComin.
    /// </summary>
    void OnLightStay()
    {
        ComeinLight.SetActive(false);
        StayLight.SetActive(true);
    }

    public void OnLightComin()
    {
        StayLight.SetActive(false);
        ComeinLight.SetActive(true);
        // After 0.5 s the come-in light gives way to the stay light.
        Invoke("OnLightStay", 0.5f);
    }

    public void OnLightClose()
    {
        StayLight.SetActive(false);
        ComeinLight.SetActive(false);
    }
    /// <summary>
    /// 改变具体数据
    /// </summary>
    /// <param name="roleIndex">多个角色ID中的哪个角色</param>
    /// <param name="level">角色的等级</param>
    public void UpdateChangeData(int roleIndex, int level)
    {
        //显示组合按钮
        if (!GameRecordUtil.IsHasRoleLevelMoreThan2())
        {
            btn1.SetActive(true);
            btn2.SetActive(false);
        }
        else
        {
            btn1.SetActive(false);
            btn2.SetActive(true);
        }

        if (level+1 >= ConfigManager.Instance.RoleMaxLevel)
        {
            btn1.SetActive(false);
            btn2.SetActive(false);
        }

        // Plays the upgrade effect only when the same role's level index has risen since the last
        // call; turning it off and then on restarts it. Example: role 0 shown at level 1 and then
        // at level 2 plays it, but switching roles does not.
        if (curUseLevel < level && curUseRole == roleIndex)
        {
            updateEffect.SetActive(false);
            updateEffect.SetActive(true);
        }

        curUseLevel = level;
        curUseRole = roleIndex;
        // level is zero-based, so the config is fetched for level + 1; a null config leaves the
        // whole display unchanged.
        HeroLevelConfig cfg = ConfigManager.Instance.GetHeroLevelConfig(level + 1);
        Debug.Log("roleID:::::::" + roleIndex + "level:::" + level);
        if (cfg != null)
        {//特效                
            // Spawns a hurt effect at the heart icon lives[level], destroys it after 1.5 s, and
            // replays that icon's TweenScale; lives needs at least level + 1 entries.
            GameObject effect = GameObject.Instantiate(hurtEffect, curLevel.lives[level].transform.position, Quaternion.identity) as GameObject;
            GameObject.DestroyObject(effect, 1.5f);

            //放大icon
            TweenScale ts = curLevel.lives[level].GetComponent<TweenScale>();
            ts.enabled = true;
            ts.ResetToBeginning();
            ts.PlayForward();

            effect.layer = 8;

            // At max level both rows show the same stars and hearts from cfg, the remaining-level
            // counter hides, and every price label is blanked.
            if (level + 1 >= ConfigManager.Instance.RoleMaxLevel)
            {
                Morelevel.transform.parent.gameObject.SetActive(false);
                updateBuyLabel.text = "满级";
                level = ConfigManager.Instance.RoleMaxLevel - 1;
                ComFunction.self.ChangeImgName(curLevel.levels, cfg.level,
                 "xing02", "xing01", true);
                ComFunction.self.ChangeImgName(nextLevel.levels, cfg.level,
                 "xing02", "xing01", true);
                ComFunction.self.ChangeImgName(curLevel.lives, cfg.life, "aixin", "aixin01", false);

                ComFunction.self.ChangeImgName(nextLevel.lives, cfg.life, "aixin", "aixin01", false);
                updateCost.text = string.Empty;
                for (int i = 0; i < updateCostDes.Length; i++)
                {
                    updateCostDes[i].text = string.Empty;
                }
                fillCost.text = string.Empty;
                for (int i = 0; i < fillCostDes.Length; i++)
                {
                    fillCostDes[i].text = string.Empty;
                }
                updateCost2.text = string.Empty;
                fillCost2.text = string.Empty;
            }
            else
            {
                updateBuyLabel.text = "升级";
                // The rows and prices below are refreshed only when the stored RoleID is open.
                if (GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt("RoleID")))
                {
                    if (!Morelevel.transform.parent.gameObject.activeSelf)
                    {
                        Morelevel.transform.parent.gameObject.SetActive(true);
                    }

                    // Example: with RoleMaxLevel 5 and cfg.level 3, the counter shows 2.
                    Morelevel.text = (ConfigManager.Instance.RoleMaxLevel - cfg.level) + string.Empty;


                    ComFunction.self.ChangeImgName(curLevel.levels, cfg.level,
                 "xing02", "xing01", true);
                    ComFunction.self.ChangeImgName(nextLevel.levels, cfg.level + 1,
                  "xing02", "xing01", true);

                    // Level 1 upgrades are free, matching OnUpdate. From level 2 on, the charge ID
                    // is RoleAdd2 offset by cfg.level - 2: level 2 uses RoleAdd2 and level 3 uses
                    // the ID after it.
                    if (cfg.level > 1)
                    {
                        updateCost.text = ConfigManager.Instance.GetPayConfig((ChargeID)((int)ChargeID.RoleAdd2 + (cfg.level - 2))).GetYuan() + "元";
                        for (int i = 0; i < updateCostDes.Length; i++)
                        {
                            updateCostDes[i].text = string.Format("资费{0}元", ConfigManager.Instance.GetPayConfig((ChargeID)((int)ChargeID.RoleAdd2 + (cfg.level - 2))).GetYuan());
                        }
                        updateCost2.text = ConfigManager.Instance.GetPayConfig((ChargeID)((int)ChargeID.RoleAdd2 + (cfg.level - 2))).GetYuan() + "元";
                        fillCost.text = ConfigManager.Instance.GetPayConfig(ChargeID.RoleAdd_Max).GetYuan() + "元";
                        for (int i = 0; i < fillCostDes.Length; i++)
                        {
                            fillCostDes[i].text = string.Format ("资费{0}元",ConfigManager.Instance.GetPayConfig(ChargeID.RoleAdd_Max).GetYuan());
                        }
                        fillCost2.text = ConfigManager.Instance.GetPayConfig(ChargeID.RoleAdd_Max).GetYuan()+"元";
                    }
                    else
                    {
                        updateCost.text = "免费";
                        for (int i = 0; i < updateCostDes.Length; i++)
                        {
                            updateCostDes[i].text = string.Empty;
                        }
                        for (int i = 0; i < fillCostDes.Length; i++)
                        {
                            fillCostDes[i].text = string.Empty;
                        }
                        updateCost2.text = "免费";
                    }


                    // Inside this branch level + 1 is below max, so cfg is replaced by the next
                    // level's config before nextLife is read.
                    int life = cfg.life;
                    if (level + 1 < ConfigManager.Instance.RoleMaxLevel)
                    {
                        cfg = ConfigManager.Instance.GetHeroLevelConfig(level + 2);
                    }
                    int nextLife = cfg.life;
                    ComFunction.self.ChangeImgName(curLevel.lives, life, "aixin", "aixin01", false);
                    ComFunction.self.ChangeImgName(nextLevel.lives, nextLife, "aixin", "aixin01", false);
                }
            }
        }
    }

    /// <summary>
    /// Hides RoleupPanel and then reopens a panel based on preWindow. Nothing reopens if preWindow
    /// is null or is an active GameCompletePanel. A StrongerTipsPanel leads to StrongerTipsPanel2,
    /// and either die panel leads to DieOver3Panel, after turning on RelifeTip when the first
    /// upgrade was free.
    /// </summary>
    public void OnClose()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.HidePanel("RoleupPanel", false);

        if (preWindow == null)
        {

            return;
        }

        if (preWindow.GetComponent<GameCompletePanel>() != null && preWindow.activeSelf)
        {
            return;
        }
        if (preWindow.GetComponent<StrongerTipsPanel>() != null)
        {
            UIManager.instance.ShowPanel("StrongerTipsPanel2", 500);
        }
        else if (preWindow.GetComponent<DieOverPanel>() != null)
        {
            UIManager.instance.ShowPanel("DieOver3Panel", 0);
        }
        else if (preWindow.GetComponent<DieOverPanel2>() != null)
        {
            if (isFirstUpdate)
            {
                isFirstUpdate = false;
                GameObject panel = UIManager.instance.GetPanel("DieOver3Panel");
                if (panel != null)
                {
                    panel.GetComponent<DieOverPanel2>().RelifeTip.SetActive(true);
                }
            }
            UIManager.instance.ShowPanel("DieOver3Panel", 0);
        }
        preWindow = null;
    }

    public void OnUpdate()
    {
        musicManager.self.onClickBtn();

        // A first press during the guide hides the guide and starts a ping-pong pulse on the close
        // button.
        if (guideObj.activeSelf)
        {
            guideObj.SetActive(false);
            TweenScale ts = TweenScale.Begin(closeObj, 0.3f, new Vector3(1.2f, 1.2f, 1));
            ts.style = UITweener.Style.PingPong;
        }

        int roleID = GameRecordUtil.GetInt("RoleID");


        int curLevel = GameRecordUtil.GetRoleLevel(roleID);
        if (curLevel >= ConfigManager.Instance.RoleMaxLevel)
        {
            UITipsShow.self.showAlertTip("当前角色已满级！");
            return;
        }
        // Going from level 1 to 2 costs nothing: the level is added locally, the display is
        // redrawn, an open Role_Panel gets UpdateAll, and the effect restarts. Higher levels start
        // a payment with RoleAdd2 offset by curLevel - 2; for example, level 3 pays RoleAdd2 + 1.
        if (curLevel == 1)
        {
            GameRecordUtil.AddRoleLevel(roleID, 1);
            OnPaymentResult();
            isFirstUpdate = true;
            GameObject uiPanel = UIManager.instance.GetPanel("Role_Panel");
            if (uiPanel != null && uiPanel.activeSelf)
            {
                uiPanel.GetComponent<RoleRelatePanel>().SendMessage("UpdateAll");
            }

            updateEffect.SetActive(false);
            updateEffect.SetActive(true);

        }
        else
        {
            TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)(((int)ChargeID.RoleAdd2) + (curLevel - 2)), null, null);
        }
    }

    /// <summary>
    /// Steps RoleID down, wrapping from 1 to Roles.Length, then redraws the data, guide, model and
    /// light in the same order OnEnable uses.
    /// </summary>
    public void OnRoleLeft()
    {
        int roleID = GameRecordUtil.GetInt("RoleID");
        GameRecordUtil.SetInt("RoleID", roleID - 1);
        if (roleID - 1 <= 0)
        {
            GameRecordUtil.SetInt("RoleID", Roles.Length);
        }
        UpdateChangeData(GameRecordUtil.GetInt("RoleID") - 1, GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) - 1);
        guideObj.SetActive(!GameRecordUtil.IsHasRoleLevelMoreThan2());
        UpdateRolesShow();
        OnLightComin();
    }
    /// <summary>
    /// Steps RoleID up, wrapping from Roles.Length back to 1, then redraws the same way as
    /// OnRoleLeft.
    /// </summary>
    public void OnRoleRight()
    {
        int roleID = GameRecordUtil.GetInt("RoleID");
        GameRecordUtil.SetInt("RoleID", roleID + 1);
        if (roleID + 1 > Roles.Length)
        {
            GameRecordUtil.SetInt("RoleID", 1);
        }
        UpdateChangeData(GameRecordUtil.GetInt("RoleID") - 1, GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) - 1);
        guideObj.SetActive(!GameRecordUtil.IsHasRoleLevelMoreThan2());
        UpdateRolesShow();
        OnLightComin();

    }

    /// <summary>
    /// Redraws from the stored level, converted to zero-based indices as in OnEnable.
    /// </summary>
    public void OnPaymentResult()
    {
        int roleid = GameRecordUtil.GetInt("RoleID");
        int curLevel = GameRecordUtil.GetRoleLevel(roleid);
        Debug.Log("level:" + curLevel);
        UpdateChangeData(GameRecordUtil.GetInt("RoleID") - 1, curLevel - 1);
    }

    /// <summary>
    /// Starts the full-upgrade payment unless the role is already at max level.
    /// </summary>
    public void OnUpdateAll()
    {
        musicManager.self.onClickBtn();
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) >= ConfigManager.Instance.RoleMaxLevel)
        {
            UITipsShow.self.showAlertTip("当前角色已满级！");
            return;
        }
        TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.RoleAdd_Max, null, null);
    }

    /// <summary>
    /// Opens GiftBagPanel with the BearMaster gift type and sends a page log.
    /// </summary>
    public void OnDaShengGift()
    {
        UIManager.instance.ShowPanel("GiftBagPanel", 1000);
        GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearMaster);

        LogSender.Instance.sendPageLog(2, "角色选择", "熊大礼包", "备注");
    }
}
