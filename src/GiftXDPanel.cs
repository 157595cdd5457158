using UnityEngine;
using System;
using LanbeRa;

/// <summary>
/// Gift offer of hero 4 ("Panel_DashengGift"): buys the hero through its Heros.xml charge. The
/// action given to Setup runs when the offer is closed without a purchase.
/// </summary>
public class GiftXDPanel : MonoBehaviour {
	private Action onClose;

	protected virtual int HeroId { get { return 4; } }

	public void Setup(Action onClose) {
		this.onClose = onClose;
	}
	public void OnBuy() {
		musicManager.self.onClickBtn();
		HeroData data = ConfigManager.Instance.GetHeroConfig(HeroId);
		TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)data.payID, PayCallBack, null);
	}
	// An unpaid answer keeps the offer open.
	void PayCallBack(ChargeID id, bool isSuccess, object data) {
		if (!isSuccess)
			return;
		onClose = null;
		gameObject.SetActive(false);
	}
	public void OnClose() {
		musicManager.self.onClickBtn();
		gameObject.SetActive(false);
		Action call = onClose;
		onClose = null;
		if (call != null)
			call();
	}
}
