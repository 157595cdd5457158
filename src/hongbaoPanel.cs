using UnityEngine;

/// <summary>
/// Red packet panel shown in a level after a pickup hid the HUD; play is frozen while it is open.
/// JumpToNextPanel leaves it and gives the HUD back.
/// </summary>
public class hongbaoPanel : MonoBehaviour {
	public static hongbaoPanel self;

	void Awake() {
		self = this;
	}
	void OnEnable() {
		Time.timeScale = 0;
	}
	public void JumpToNextPanel() {
		gameObject.SetActive(false);
		Time.timeScale = 1;
		UIManager.instance.ShowPanel("game_running", 0);
	}
}
