/*
 * Shows a timed revive offer after the player dies. On enable it picks a coin price from the
 * relive count, shows a 10-diamond price instead when coins are short, and resets a circular
 * countdown. Update drains the circle over CountDown seconds and closes the panel when time runs
 * out or when Escape is pressed with no blocking dialog open. OnContinue spends coins first and
 * then diamonds to resurrect; if neither is enough it pauses the game and opens a diamond
 * purchase, and OnClose restores Time.timeScale. UpdateOrStrong routes the upgrade button to the
 * upgrade, gift or pet panels, handing each this panel as preWindow.
 */
using System;
using System.Linq;
using UnityEngine;
using LanbeRa;

public class DieOverPanel : MonoBehaviour
{

    /// <summary>
    /// Length of the countdown in seconds; OnEnable resets it to 10 on the Windows player.
    /// </summary>
    public float CountDown = 60.0f;
    public int FreeCount = 3;
    public GameObject CirclePointer;
    public UISprite Circlebg;
    private float showTime;

    /// <summary>
    /// Coin revive prices indexed by TmpRecordMgr.Instance.ReliveCount; counts past the end reuse
    /// the last entry.
    /// </summary>
    int[] deadCostNum = new int[6] { 500, 1000, 2000, 2000, 2000,2000};
    public GameObject Shadow;
    public GameObject Free;
    public GameObject Diam;
    public UILabel updatelab;
    /// <summary>
    /// Coin price chosen in OnEnable and charged by OnContinue.
    /// </summary>
    int deadCostCoin;
    void Start()
    {
    }


    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            CountDown = 10;
        }

        if (GuideControl.self != null && GuideControl.self.isInDemo)
            GuideControl.Leave();

        
        // The label text picks UpdateOrStrong's branch later: at max level it reads "已满级" when
        // IsDianXin is true and "变强" otherwise; below max it reads "升级".
        if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) >= ConfigManager.Instance.RoleMaxLevel)
        {
            if (!AldeniaSDK.Instance.IsDianXin())
            {
                updatelab.text = "变强";
            }
            else
                updatelab.text = "已满级";
        }
        else
        {
            updatelab.text = "升级";

        }
        // Time.timeSinceLevelLoad is scaled time, so the countdown stops advancing while
        // OnContinue holds Time.timeScale at 0.
        showTime = Time.timeSinceLevelLoad;
        CirclePointer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Circlebg.fillAmount = 1;

        Shadow.SetActive(true);
        Diam.SetActive(true);
        int reCount = TmpRecordMgr.Instance.ReliveCount;
        // Clamp example: ReliveCount 7 gives 7 + 1 > 6, so the index becomes 5 and the price is
        // 2000; ReliveCount 0 costs 500.
        if (reCount + 1 > deadCostNum.Length)
        {
            reCount = deadCostNum.Length - 1;
        }
        deadCostCoin = deadCostNum[reCount];

        UILabel countLab = Diam.GetComponentInChildren<UILabel>();
        countLab.text = string.Empty + deadCostCoin;

        UISprite countSp = Diam.GetComponentInChildren<UISprite>();
        // When coins are short, the label shows 10 (the diamond price OnContinue falls back to)
        // and the icon becomes "zuanshi"; deadCostCoin keeps the coin price.
        if (GameRecordUtil.GetCurrency(UICurrencyType.Coin) < deadCostCoin)
        {
            countLab.text = string.Empty + 10;
            countSp.spriteName = "zuanshi";
        }
        else
        {
            countSp.spriteName = "jinbi";

        }

        Free.SetActive(false);
    }

    void Update()
    {
        float elapsed = Time.timeSinceLevelLoad - showTime;

        // When time is up the panel closes through OnClose.
        if (elapsed > CountDown)
        {
            elapsed = CountDown;
            OnClose();
        }
        else
        {
            // Example: with CountDown 60 and 15 s elapsed, the pointer turns -90 degrees and the
            // fill drops to 0.75.
            CirclePointer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -360 * elapsed / CountDown));
            Circlebg.fillAmount = 1 - elapsed / CountDown;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //如果弹窗正显示着，那就优先关闭弹窗
            if (HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
            {
                return;
            }
            // The diamond purchase dialog that OnContinue or UpdateOrStrong may open also blocks
            // the Escape close.
            GameObject curDialog = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (curDialog != null && curDialog.activeSelf)
            {
                return;
            }
            OnClose();
        }
    }

    public void OnContinue()
    {

        musicManager.self.onClickBtn();

        // Coins are tried first at deadCostCoin, then 10 diamonds; either success hides the panel,
        // resurrects the player and refreshes the play UI.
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
            // With neither currency enough, the game is paused and a 120-diamond purchase opens;
            // OnClose sets the time scale back to 1.
            Time.timeScale = 0;
            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
        }




    }

    public void OnUpdate()
    {
        UpdateOrStrong();
    }

    /// <summary>
    /// Routes on the label text set in OnEnable. "升级" opens RoleupPanel. Otherwise, unless
    /// IsDianXin is true, it rechecks the role level, then picks the gift, pet or diamond purchase
    /// path.
    /// </summary>
    public void UpdateOrStrong()
    {
        if (updatelab.text.Contains("升级"))
        {
            GameObject panel = UIManager.instance.ShowPanel("RoleupPanel", 600);
            panel.GetComponent<DieUpdatePanel>().preWindow = this.gameObject;
            this.gameObject.SetActive(false);
        }
        else if (!AldeniaSDK.Instance.IsDianXin())
        {
            // Every panel opened below receives this object as preWindow.
            this.gameObject.SetActive(false);

            int roleID = GameRecordUtil.GetInt("RoleID");
            if (GameRecordUtil.GetRoleLevel(roleID) < ConfigManager.Instance.RoleMaxLevel)
            {
                GameObject panel = UIManager.instance.ShowPanel("RoleupPanel", 500);
                panel.GetComponent<DieUpdatePanel>().preWindow = this.gameObject;
                return;
            }
            int petNum = Pet_Manager.GetPetUnlockNum();

            if (AldeniaSDK.Instance.IsCanShowGift())
            {
                if (!GameRecordUtil.IsRoleOpen(3) || !GameRecordUtil.IsRoleOpen(2))
                {
                    // Random.Range with ints returns 0 to 99, so when some pets are still locked,
                    // GiftBagPanel opens on half the calls and PetBuyPanel on the rest.
                    if (petNum >= (int)GameDefine.StrongerType.all || UnityEngine.Random.Range(0, 100) < 50)
                    {
                        UIManager.instance.ShowPanel("GiftBagPanel", 0);
                        GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearAll);
                        GiftBagPanel.self.preWindow = this.gameObject;
                    }
                    else
                    {
                        GameObject panel = UIManager.instance.ShowPanel("PetBuyPanel", 600);
                        panel.GetComponent<petupdatepanel>().preWindow = this.gameObject;
                    }
                    return;
                }
            }

            // Without the gift route, PetBuyPanel opens only while some pets are locked; once all
            // are unlocked, a diamond purchase opens instead.
            if (petNum < (int)GameDefine.StrongerType.all)
            {
                GameObject panel = UIManager.instance.ShowPanel("PetBuyPanel", 600);
                panel.GetComponent<petupdatepanel>().preWindow = this.gameObject;
                return;
            }

            GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
            //钻石弹窗返回后，继续显示当前弹窗，因为复活仍然有效
            GameObject DiamondBuy = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
            if (DiamondBuy != null)
                DiamondBuy.GetComponent<CurrencyBuyPanel_2>().preWindow = this.gameObject;
        }
    }

    /// <summary>
    /// Hides this panel under its registered name and shows DieOver3Panel; the time scale of 1
    /// undoes the pause set in OnContinue.
    /// </summary>
    public void OnClose()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.HidePanel("DieOverPanel", false);
        UIManager.instance.ShowPanel("DieOver3Panel", 0);
        Time.timeScale = 1;
    }
}
