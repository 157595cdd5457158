/*
 * Drives a follow camera from LateUpdate, so it moves after targets have moved in their own
 * updates. Awake registers the static instance and calls InitPlayer, and SetTarget snaps the
 * camera to a target plus the adjustments offset. The player is followed with a horizontal dead
 * zone of fixInnerW and a vertical one of limitY, or with a flight mode, or with a backToPlayer
 * glide that ends by showing the running UI panel. Any other target is tracked directly on x.
 * OnGround and OnEntranceFinished reset the tracked point from outside.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public static CameraControl self;
	private Transform target;

	public Vector3 adjustments;

	public float maxMoveDistance;

	public float limitY; // 超出这个范围相机跟着移动
	public float xDamping;
	public float yDamping;

	/// <summary>
	/// The tracked point, which lags the target inside the dead zones; the camera aims at it plus
	/// adjustments.
	/// </summary>
	private Vector3 targetPosition;

	private Vector3 wantedPosition;

	private float yDis;

	private float yMovement;

	private Transform tr;
	[HideInNormalInspector]
	public bool doFollow = false;
	[HideInNormalInspector]
	public bool backToPlayer = false;

    public MonoBehaviour vignet;
    public MonoBehaviour bloom;

	public float fixInnerW;

    public GameObject Star;

	void Awake()
	{
		self = this;

		tr = transform;

		doFollow = true;

		InitPlayer.initPlayer();
	}

    void OnDestroy()
    {
    }

    public Transform Target {
        get { return target; }
    }

    public void SetTarget(GameObject targetObject) {
        target = targetObject.transform;
        targetPosition = target.position;
        tr.position = target.position + adjustments;
    }

	void LateUpdate()
	{
        UpdateCameraPosition();
	}

	private void UpdateCameraPosition()
	{
		// Following stops on death, on mission completion, or while doFollow is off, and the
		// camera stays where it is.
		if (target == null || GameState.state == eGameState.dead || GameState.state == eGameState.mission_complete || !doFollow)
        {
			return;
		}

        if (target != PlayerControl.self.transform)
        {
            targetPosition = target.position;
            yDis = target.position.y - tr.position.y;
            if (Mathf.Abs(yDis) > limitY)
            {
                // Worked example: with limitY 2 and the target 5 above the camera, yMovement is 3,
                // so the camera jumps up 3 at once and the gap stays at the 2-unit edge.
                yMovement = yDis - Mathf.Sign(yDis) * limitY;
                targetPosition.y += yMovement;
                tr.position += Vector3.up * yMovement;
            }
            wantedPosition = Vector3.Lerp(tr.position, targetPosition + adjustments, xDamping * Time.deltaTime);
            // x is forced to the target's x after the lerp, so only y and z are smoothed by
            // xDamping.
            wantedPosition.x = targetPosition.x;
            tr.position = wantedPosition;
        }
        else
        {
           
            if (backToPlayer)
            {
                targetPosition = target.position;
                wantedPosition = Vector3.Lerp(tr.position, targetPosition + adjustments, xDamping * Time.deltaTime);
                wantedPosition.x = targetPosition.x;
                // MoveTowards caps the glide at maxMoveDistance per second; reaching
                // wantedPosition is what ends the glide.
                tr.position = Vector3.MoveTowards(tr.position, wantedPosition, maxMoveDistance * Time.deltaTime);
                if (tr.position == wantedPosition)
                {
                    backToPlayer = false;
                    //打开游戏中
                    if (null != BossTalkPanel.Instance && BossTalkPanel.Instance.gameObject.activeSelf)
                    {
                        LanbeRa.Log.Info("boss talk exist");
                    }
                    else
                    {
                        UIManager.instance.ShowPanel("game_running");
                    }
                   
                }
            }
            else if (PlayerControl.self.flight.flightEnable)
            {
                UpdateFlightPosition();
            }
            else
            {
                UpdatePosition();
            }

        }
	}

	private void UpdatePosition()
	{
		// Dead zone example: with fixInnerW 1 and tracked x 10, the player can move between 9 and
		// 11 without moving the camera; at 12 the tracked x becomes 11.
		if (target.position.x < targetPosition.x - fixInnerW)
		{
			targetPosition.x = target.position.x + fixInnerW;
		}
		else if (target.position.x > targetPosition.x + fixInnerW)
        {
			targetPosition.x = target.position.x - fixInnerW;
		}

		yDis = target.position.y - tr.position.y;
		if (Mathf.Abs(yDis) > limitY)
        {
			yMovement = yDis - Mathf.Sign(yDis) * limitY;
			targetPosition.y += yMovement;
			tr.position += Vector3.up * yMovement;
		}

		wantedPosition = Vector3.Lerp(tr.position, targetPosition + adjustments, xDamping * Time.deltaTime);
		wantedPosition.x = targetPosition.x;
		tr.position = wantedPosition;
	}

    void UpdateFlightPosition()
    {
        // In flight the whole position, x included, is smoothed toward the target with no dead
        // zone.
        wantedPosition = Vector3.Lerp(tr.position, target.position + adjustments, xDamping * Time.deltaTime);
        tr.position = wantedPosition;
    }

	public void OnGround(float _yAxis)
	{
		// Only the tracked y changes; the camera reaches it through the damped lerp on later
		// frames.
		targetPosition.y = _yAxis;
	}

	public void OnEntranceFinished()
	{
		// Tracking restarts from the camera's own position with z zeroed, so the first follow
		// steps begin from the current x.
		targetPosition = tr.position;
		targetPosition.z = 0;
		doFollow = true;
	}

	/// <summary>
	/// Each time the camera is enabled, the vignet and bloom behaviours are switched off.
	/// </summary>
	void OnEnable()
	{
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

	public void ChangeTarget(GameObject go)
	{
		// Unlike SetTarget, this neither snaps the camera nor resets targetPosition, so the camera
		// reaches the new target through normal smoothing.
		target = go.transform;
	}
}
