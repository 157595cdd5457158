using UnityEngine;

/// <summary>
/// "StrongerTipsPanel2": get-stronger tips. The level-up button opens RoleupPanel, which reopens
/// this panel when it closes.
/// </summary>
public class StrongerTipsPanel : MonoBehaviour {
	public void OnUpdate() {
		musicManager.self.onClickBtn();
		UIManager.instance.ShowPanel("RoleupPanel", 600).GetComponent<DieUpdatePanel>().preWindow = gameObject;
		gameObject.SetActive(false);
	}
	public void OnClose() {
		musicManager.self.onClickBtn();
		gameObject.SetActive(false);
	}
}
