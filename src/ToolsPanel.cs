using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item shop "Tools_Panel": the Goodss.xml goods bought with coins (short of coins: the coin pack offer);
/// closing goes back to the hero menu.
/// </summary>
public class ToolsPanel : MonoBehaviour
{
    public ToolsProperty[] tools;
    List<ToolsData> goods = new List<ToolsData>();

    void OnEnable()
    {
        goods = ConfigManager.Instance.GetGoodsList();
        for (int i = 0; i < tools.Length && i < goods.Count; i++)
        {
            tools[i].toolIcon.spriteName = goods[i].icon;
            tools[i].toolname.text = goods[i].desc;
            tools[i].toolsPrice.text = goods[i].price.ToString();
            tools[i].toolsCount.text = GameRecordUtil.GetCurrency((UICurrencyType)goods[i].itemId).ToString();
        }
    }

    // The buy button of one item row.
    public void OnBuy(GameObject button)
    {
        musicManager.self.onClickBtn();
        for (int i = 0; i < tools.Length && i < goods.Count; i++)
        {
            if (tools[i].buyBtn != button)
                continue;
            ToolsData data = goods[i];
            if (GameRecordUtil.CostCurrency(UICurrencyType.Coin, (int)data.price, (UICurrencyType)data.itemId))
            {
                ItemManager.Instance.GetItem(data.itemId).AddCount(data.num);
                OnEnable();
            }
            else
                GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
        }
    }

    public void OnClose()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.Back2MainUI("Role_Panel", false);
    }
}
