using UnityEngine;

/// <summary>
/// Pet tip ("pet_tips"): ShowPanel shows the tip of the type (tips, indexed by TipsType) and
/// hides the panel after showTime seconds.
/// </summary>
public class PopPetTips : MonoBehaviour {
	public enum TipsType { DialogRunning }

	public static PopPetTips self;
	public GameObject[] tips;
	public float showTime = 2f;

	void Awake() {
		self = this;
	}
	public void ShowPanel(TipsType type) {
		for (int i = 0; i < tips.Length; i++)
			tips[i].SetActive(i == (int)type);
		CancelInvoke("OnClose");
		Invoke("OnClose", showTime);
	}
	public void OnClose() {
		UIManager.instance.HidePanel("pet_tips", false);
	}
}
