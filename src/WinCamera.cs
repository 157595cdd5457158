/*
 * Awake registers the static instance; each enable switches off the main camera and the vignet and
 * bloom behaviours.
 */
using UnityEngine;

public class WinCamera : MonoBehaviour
{
	public static WinCamera self;
    public MonoBehaviour vignet;
    public MonoBehaviour bloom;

	void Awake()
	{
		self = this;
	}

	void OnEnable()
	{
		Camera.main.enabled = false;
		HandleCameraAction();
	}

	void OnDisable()
	{
	}

	void HandleCameraAction()
    {
        vignet.enabled = false;
        bloom.enabled = false;
	}
}
