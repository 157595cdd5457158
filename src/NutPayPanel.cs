using UnityEngine;
using LanbeRa;

/// <summary>
/// Ammo shop shown when the hero throws with no nuts; play is frozen while it is open.
/// </summary>
public class NutPayPanel : MonoBehaviour {
	public static NutPayPanel self;
	public GameObject effect;
	public UILabel paycost;
	private ChargeID payID = ChargeID.BulletGift;

	void Awake() {
		self = this;
	}
	void OnEnable() {
		Time.timeScale = 0;
	}
	public void setPayID(ChargeID id) {
		payID = id;
		PayCost p = ConfigManager.Instance.GetPayConfig(id);
		if (p != null)
			paycost.text = p.GetYuanFloat() + "元";
	}
	public void OnBuy() {
		musicManager.self.onClickBtn();
		TSingleton<PaymentManager>.Instance.StartPayment(payID, PayCallBack, null);
	}
	// An unpaid answer keeps the offer open.
	void PayCallBack(ChargeID id, bool isSuccess, object data) {
		if (isSuccess)
			OnClose();
	}
	public void OnClose() {
		gameObject.SetActive(false);
		Time.timeScale = 1;
		UIManager.instance.ShowPanel("game_running", 0);
	}
}
