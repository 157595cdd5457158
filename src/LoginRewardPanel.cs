using UnityEngine;

/// <summary>
/// Daily login reward ("Panel_Login"). It is shown only when today's reward is due, so opening
/// marks it uncollected; collecting grants the coins of the login day (streak capped at the
/// last entry) and sets "TodayRewardGot".
/// </summary>
public class LoginRewardPanel : MonoBehaviour {
	public static LoginRewardPanel Instance;
	public int[] dayCoins = { 100, 200, 300, 400, 500, 600, 1000 };
	public UILabel dayLabel;

	void Awake() {
		Instance = this;
	}
	void OnEnable() {
		DataUtil.SetBool("TodayRewardGot", false);
		dayLabel.text = "" + Day();
	}
	int Day() {
		return Mathf.Clamp(DataUtil.GetInt("LoginDay"), 1, dayCoins.Length);
	}
	public void OnGetReward() {
		musicManager.self.onClickBtn();
		if (!DataUtil.GetBool("TodayRewardGot")) {
			GameRecordUtil.AddCurrency(UICurrencyType.Coin, dayCoins[Day() - 1], UICurrencyType.None);
			DataUtil.SetBool("TodayRewardGot", true);
		}
		OnClose();
	}
	public void OnClose() {
		gameObject.SetActive(false);
	}
}
