using UnityEngine;
using System;
using System.Collections.Generic;
using LanbeRa;

/// <summary>
/// Suggested gift ("SuggestPanel"): one Suggests.xml offer picked at random when it opens; the
/// hide call set by the opener runs once when it hides.
/// </summary>
public class SuggestsPanel : MonoBehaviour {
	public static SuggestsPanel Instance;
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel descLabel;
	private SuggestsConfig config;
	private Action hideCall;

	void Awake() {
		Instance = this;
	}
	void OnEnable() {
		List<SuggestsConfig> list = ConfigManager.Instance.GetSuggestGoodsList();
		config = list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : null;
		if (config != null) {
			icon.spriteName = config.icon;
			nameLabel.text = config.name;
			descLabel.text = config.desc;
		}
	}
	public void SetHideCall(Action call) {
		hideCall = call;
	}
	public void OnBuy() {
		musicManager.self.onClickBtn();
		if (config != null)
			TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)config.payID, PayCallBack, null);
	}
	// An unpaid answer keeps the offer open.
	void PayCallBack(ChargeID id, bool isSuccess, object data) {
		if (isSuccess)
			OnClose();
	}
	public void OnClose() {
		UIManager.instance.HidePanel("SuggestPanel", false);
	}
	void OnDisable() {
		Action call = hideCall;
		hideCall = null;
		if (call != null)
			call();
	}
}
