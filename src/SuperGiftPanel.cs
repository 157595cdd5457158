using UnityEngine;
using LanbeRa;

/// <summary>
/// First-pay gift ("Panel_SuperGift"); once bought, FirstPayGift is 100 and no opener shows it.
/// </summary>
public class SuperGiftPanel : MonoBehaviour {
	public void OnBuy() {
		musicManager.self.onClickBtn();
		TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.FirstPayGift, PayCallBack, null);
	}
	// An unpaid answer keeps the offer open.
	void PayCallBack(ChargeID id, bool isSuccess, object data) {
		if (isSuccess)
			OnClose();
	}
	public void OnClose() {
		musicManager.self.onClickBtn();
		gameObject.SetActive(false);
	}
}
