using UnityEngine;

/// <summary>
/// Lottery screen ("Panel_Lottery"). LotteryType values are Lotterys.xml prop.
/// </summary>
public class LotteryUI : MonoBehaviour {
	public enum LotteryType { Junior = 1, Secondary = 2, Senior = 3 }

	public void OnClose() {
		musicManager.self.onClickBtn();
		UIManager.instance.HidePanel("Panel_Lottery", false);
	}
}
