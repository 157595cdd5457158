using UnityEngine;
using LanbeRa;

/// <summary>
/// Gift pack offer (gifts.xml); closing reopens preWindow, or DieOver3Panel over a DieOverPanel.
/// </summary>
public class GiftBagPanel : MonoBehaviour {
	public enum GiftType { BearAll = 1, BearMaster = 2, BearMechine = 3, PetAll = 4 }

	public static GiftBagPanel self;
	public GameObject preWindow;
	private GiftType giftType;
	private GiftConfig config;

	void Awake() {
		self = this;
	}
	public void SetGiftType(GiftType type) {
		giftType = type;
		config = ConfigManager.Instance.GetGiftConfig(type);
	}
	public void OnBuy() {
		musicManager.self.onClickBtn();
		TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)config.payID, PayCallBack, giftType);
	}
	// An unpaid answer keeps the offer open.
	void PayCallBack(ChargeID id, bool isSuccess, object data) {
		if (isSuccess)
			OnClose();
	}
	public void OnClose() {
		gameObject.SetActive(false);
		if (preWindow != null) {
			if (preWindow.GetComponent<DieOverPanel>() != null)
				UIManager.instance.ShowPanel("DieOver3Panel", 0);
			else
				preWindow.SetActive(true);
			preWindow = null;
		}
	}
}
