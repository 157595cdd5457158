/*
 * Writes the saved coin total from GameRecordUtil into this object's UILabel each time the object
 * is enabled.
 */
using UnityEngine;

public class CoinLabel : MonoBehaviour
{
    void OnEnable()
    {
        UpdateUI();
    }

    void OnDisable()
    {

    }

    void UpdateUI()
    {
        GetComponent<UILabel>().text = "" + GameRecordUtil.GetCurrency(UICurrencyType.Coin);
    }
}
