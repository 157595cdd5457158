using UnityEngine;

/// <summary>
/// Toast notices: each tip is a copy of alertItem (a UILabel with AlertItem) under this object.
/// </summary>
public class UITipsShow : MonoBehaviour {
	public static UITipsShow self;
	public GameObject alertItem;

	void Awake() {
		self = this;
	}
	public void showAlertTip(string tip) {
		NGUITools.AddChild(gameObject, alertItem).GetComponent<AlertItem>().showTip(tip);
	}
}
