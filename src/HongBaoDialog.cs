using UnityEngine;

/// <summary>
/// Red packet dialog; panels ignore Escape while it is showing. Instance is set only while it is
/// enabled, so a hidden dialog blocks nothing.
/// </summary>
public class HongBaoDialog : MonoBehaviour {
	public static HongBaoDialog Instance;

	void OnEnable() {
		Instance = this;
	}
	void OnDisable() {
		Instance = null;
	}
}
