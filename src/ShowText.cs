using UnityEngine;

/// <summary>
/// Typewriter text: StartShow reveals one character per interval on label; setting isShowEnd
/// true shows the whole text.
/// </summary>
public class ShowText : MonoBehaviour {
	public UILabel label;
	public float interval = 0.05f;
	private string text = "";
	private int shown;
	private float timer;
	private bool showEnd = true;

	public bool isShowEnd {
		get { return showEnd; }
		set {
			showEnd = value;
			if (value) {
				shown = text.Length;
				label.text = text;
			}
		}
	}
	public void StartShow(string s) {
		text = s ?? "";
		shown = 0;
		timer = 0;
		showEnd = false;
		label.text = "";
	}
	void Update() {
		if (showEnd)
			return;
		timer += Time.deltaTime;
		while (timer >= interval && shown < text.Length) {
			timer -= interval;
			shown++;
		}
		label.text = text.Substring(0, shown);
		showEnd = shown >= text.Length;
	}
}
