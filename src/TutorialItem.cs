/*
 * Keeps a UI marker over a world-space target every frame and can pause time while it is shown;
 * Close sets time back to normal and hides the marker.
 */
using UnityEngine;

public class TutorialItem : MonoBehaviour {
    private Transform target;
    public bool doPause;	

	private void OnEnable() {
		if (doPause)
		{
			Time.timeScale = 0f;
		}

	}

	private void Update() {
		// SetTarget must be called before the first Update.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(target.position);
		Vector3 uiPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
		uiPos.z = 0f;
		transform.position = uiPos;
	}

	public void SetTarget(Transform newTarget) {
		target = newTarget;
	}

	public void Close() {
		Time.timeScale = 1f;
		gameObject.SetActive(false);
	}
}
