using UnityEngine;

/// <summary>
/// Help screen of the title ("Panel_Help").
/// </summary>
public class HelpPanel : MonoBehaviour {
	public void OnClose() {
		musicManager.self.onClickBtn();
		gameObject.SetActive(false);
	}
}
