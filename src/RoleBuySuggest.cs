/*
 * Confirmation dialog for buying the role saved under RoleID. On each enable it fills the head
 * icon, the name and two price labels from the hero config, and sets RoleRelatePanel's OnRoleBuy
 * as the buy handler. OnDisable clears that handler again, so it is bound only while the dialog is
 * showing.
 */
using UnityEngine;

public class RoleBuySuggest : MonoBehaviour
{
    public UISprite HeadSprite;
    public UILabel NameLabel;
    public UILabel CostLabel;
    public UILabel CostLabel2;
    public delegate void OnClickBuyCallBack();

    public static RoleBuySuggest Instance;
    private int heroId;
    private HeroData data;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        heroId = GameRecordUtil.GetInt("RoleID");
        data = ConfigManager.Instance.GetHeroConfig(heroId);
        HeadSprite.spriteName = data.headImage;
        NameLabel.text = data.desc;

        // payType 3 is priced in money through the pay config. rmbcost is divided by 100 using
        // integer division, so 600 shows 6 and 650 also shows 6. Types 1 and 2 show payID directly
        // as a diamond or coin amount. Any other type leaves the labels as they were.
        if (data.payType == 3)
        {
            PayCost config = ConfigManager.Instance.GetPayConfig((ChargeID)data.payID);
            CostLabel.text = "是否花费" + (config.rmbcost / 100) + "元";
            CostLabel2.text = (config.rmbcost / 100) + "元购买";

        }
        else if (data.payType == 1)
        {
            CostLabel.text = "是否花费" + data.payID + "钻石";
            CostLabel2.text = data.payID + "钻石购买";
        }
        else if (data.payType == 2)
        {
            CostLabel.text = "是否花费" + data.payID + "金币";
            CostLabel2.text = data.payID + "金币购买";
        }

        //获取到监听；
		SetClickCallBack(new OnClickBuyCallBack(RoleRelatePanel.self.OnRoleBuy));
    }

    public void ClickBtnCancel()
    {
        UIManager.instance.HidePanel("RoleBuySuggest", false);
        // Cancelling switches the current role back to id 1.
        RoleRelatePanel.self.ChangeCurRoleById(1);
    }

    public OnClickBuyCallBack mClickBuy;

    public void SetClickCallBack(OnClickBuyCallBack mCall)
    {
        mClickBuy = mCall;
    }
    public void OnBuy()
    {
        // The handler runs before the panel is hidden. Hiding fires OnDisable, which sets
        // mClickBuy to null.
        if (mClickBuy != null)
		{
			mClickBuy();
		}

        UIManager.instance.HidePanel("RoleBuySuggest", false);
    }

    void OnDisable()
    {
        mClickBuy = null;
    }
}
