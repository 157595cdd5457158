using UnityEngine;

/// <summary>
/// Hammer pickup choice ("RoleSelectPanel"), shown with the hero held still: take the hammer or
/// keep throwing nuts; either gives the hero back.
/// </summary>
public class RoleSelectPanel : MonoBehaviour {
	public void OnHammer() {
		PlayerControl.self.setUseHammer(true);
		OnClose();
	}
	public void OnClose() {
		musicManager.self.onClickBtn();
		UIManager.instance.HidePanel("RoleSelectPanel", false);
		PlayerControl.self.unstay();
	}
}
