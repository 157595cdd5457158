/*
 * Main-menu bar that shows diamond and coin counts, starts the game, and sends clicks to other
 * panels through UIManager. StartGame checks that the saved role is unlocked. If it is not, it
 * opens a gift or purchase panel; otherwise it resumes the completion flow or opens the mission
 * panel. OnEnable refreshes the start label and the currency display each time the panel is shown.
 * Most buttons play the click sound, then show one panel and hide this one or the role panel.
 */
using UnityEngine;
using System;
using LanbeRa;
using LitJson;

public class PublicMenuPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static PublicMenuPanel self;
    public GoodsShow ShowCurrency;
    public UILabel startLabel;
    public UIButton BtnTeQuan;

    void Awake()
    {
        self = this;
    }

    void OnEnable()
    {
        if (startLabel != null)
        {
            // Chooses between the two label strings according to TmpRecordMgr.isOverNext, the same
            // flag StartGame uses to pick its resume branch.
            startLabel.text = TSingleton<TmpRecordMgr>.Instance.isOverNext ? "继续闯关" : "开始游戏";
        }
        UpdateCurrencyCount();
    }

    public void UpdateCurrencyCount()
    {
        // Appending an empty string turns the numeric currency into label text.
        ShowCurrency.Diamond.text = GameRecordUtil.GetCurrency(UICurrencyType.Diamond) + "";
        ShowCurrency.Coin.text = GameRecordUtil.GetCurrency(UICurrencyType.Coin) + "";
    }

    public void ClickBuyCoin()
    {
        GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
    }

    public void ClickBuyDiam()
    {
        GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
    }

    public void ClickBuyPhysi()
    {
    }

    static Action dv;

    public void ClickBtnTeQuan()
    {
        // Compares the levels of role ids 4 and 8 with the configured maximum to choose which gift
        // panel to open.
        bool dashengBelowMax = GameRecordUtil.GetRoleLevel(4) < ConfigManager.Instance.RoleMaxLevel;

        bool jijiaBelowMax = GameRecordUtil.GetRoleLevel(8) < ConfigManager.Instance.RoleMaxLevel;

        // The Jijia gift is shown only when role 4 is maxed and role 8 is not. Every other case,
        // including both maxed, shows the Dasheng gift.
        if (!dashengBelowMax && jijiaBelowMax)
            UIManager.instance.ShowPanel("Panel_JijiaGift", 1200);
        else
            UIManager.instance.ShowPanel("Panel_DashengGift", 1200);
    }

    // back key
    public void OnBack()
    {
        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
        UIManager.instance.HidePanel("Role_Panel", false);
        // The scene load is started first, and its AsyncOperation is handed to the loading panel,
        // which moves to "LogoMAIN" once the load is done.
        AsyncOperation async = Application.LoadLevelAsync("opening");
        GameObject loadingPanel = UIManager.instance.ShowPanel("Panel_LOADING", 500);
        loadingPanel.GetComponent<LoadingPanel>().setNextPanel(async, "LogoMAIN", false);

    }

    public void OnAction()
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.openRank();
    }

    public void OnLuckyBeta()
    {
        Debug.Log("大抽奖！！！");
        UIManager.instance.ShowPanel("Panel_Lottery", 1000);
        musicManager.self.onClickBtn();
    }

    public void OnSuperGift()
    {
        // When the FirstPayGift record equals 100, the super gift panel is not opened.
        if (GameRecordUtil.GetInt("FirstPayGift") == 100)
        {
            return;
        }
        UIManager.instance.ShowPanel("Panel_SuperGift", 1100);
    }

    public void OnBoxOpen()
    {
        Debug.Log("开宝箱！！！");
        UIManager.instance.ShowPanel("BoxOpenPanel", 400);
        musicManager.self.onClickBtn();
    }

    public void StartGame()
    {
        musicManager.self.onClickBtn();

        // The lock check uses the saved RoleID, while the choice of panel below uses
        // RoleRelatePanel's current hero.
        if (!GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt("RoleID")))
        {
            // This callback is passed to the gift panels so they can switch the current role back
            // to id 1. RoleBuySuggest does the same in its cancel handler.
            Action action = ()=> {
                RoleRelatePanel.self.ChangeCurRoleById(1);
            };

            int heroId = RoleRelatePanel.self.curHeroData.heroId;

            // Roles 4 and 8 get their own gift panels only when IsDianXin is false. Any other
            // locked role, or either one when IsDianXin is true, opens the generic RoleBuySuggest.
            if (heroId == 4 && !TSingleton<AldeniaSDK>.Instance.IsDianXin())
            {
                var panel = UIManager.instance.ShowPanel("Panel_DashengGift", 1200);
                var giftpanel = panel.GetComponent<GiftXDPanel>();
                if (giftpanel != null)
                    giftpanel.Setup(action);
            }
            else if (heroId == 8 && !TSingleton<AldeniaSDK>.Instance.IsDianXin())
            {
                var panel = UIManager.instance.ShowPanel("Panel_JijiaGift", 1200);
                var giftpanel = panel.GetComponent<GiftXEPanel>();
                if (giftpanel != null)
                    giftpanel.Setup(action);
            }
            else
            {
                UIManager.instance.ShowPanel("RoleBuySuggest", 600);
            }

            // A locked role never reaches the game start below.
            return;
        }

        if (TSingleton<TmpRecordMgr>.Instance.isOverNext)
        {
            GameObject pop = UIManager.instance.GetPanel("game_COMPLETE");
            gameObject.SetActive(false);
            UIManager.instance.HidePanel("Role_Panel", false);
            // Fetches the existing completion panel and calls its OnNext, so the run continues
            // from where it stopped.
            pop.GetComponent<GameCompletePanel>().OnNext();
        }
        else
        {
            GameObject panel = UIManager.instance.GetPanel("Panel_MISSION_New");//获取有存活的PET
            if (panel != null)
            {
                // Calls getPetShow on the existing mission panel before it is shown again.
                panel.GetComponent<MissionPanel>().getPetShow();
            }
            panel = UIManager.instance.ShowPanel("Panel_MISSION_New", 0);//不管怎样都开启另外个
            UIManager.instance.HidePanel("PublicMenuPanel", false);
            // Records this menu as the previous panel so the mission panel has something to return
            // to.
            panel.GetComponent<MissionPanel>().SetPrePanel(this.gameObject);
        }
        UIManager.instance.HidePanel("Role_Panel", false);

    }



    public void ClicktoPet()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.ShowPanel("Pet_Panel", 0);
        UIManager.instance.HidePanel("PublicMenuPanel", false);
        UIManager.instance.HidePanel("Role_Panel", false);

        // Logs the page change with the same category as ClicktoTools, but with its own page name.
        TSingleton<LogSender>.Instance.sendPageLog(1, "角色选择", "宠物界面", "备注");
    }

    public void ClicktoTools()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.ShowPanel("Tools_Panel", 0);
        UIManager.instance.HidePanel("PublicMenuPanel", false);
        UIManager.instance.HidePanel("Role_Panel", false);

        TSingleton<LogSender>.Instance.sendPageLog(1, "角色选择", "道具商城", "备注");
    }

    public void ClicktoWeapon()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.HidePanel("Role_Panel", false);
        Debug.Log("武器系统！");
    }
}
