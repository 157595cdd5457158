/*
 * Flies a UI coin from a point in the 3D scene to the target transform along a Bezier curve, then
 * hides it. Init converts the player's position, or a given world position, through the main
 * camera's screen space into the UI camera's world space. MoveToFixedPosition then builds the
 * curve in the parent's local space and restores the trail length. Update moves the coin along the
 * curve for duration seconds. When the curve ends, the trail time is set to zero and the coroutine
 * waits the cached trail time before deactivating the object.
 */
using UnityEngine;
using System.Collections;

public class CoinEffect : MonoBehaviour
{
    public float duration;


    Bezier mBZ;
    float mBZTime;
    float mTrailTime;
    /// <summary>
    /// Reads and writes the time of the first TrailRenderer found on this object or its children;
    /// with no trail it reads 0 and ignores writes.
    /// </summary>
    float TrailTime
    {
        get
        {
            TrailRenderer trail = gameObject.GetComponentInChildren<TrailRenderer>();
            return trail != null ? trail.time : 0;
        }
        set
        {
            TrailRenderer trail = gameObject.GetComponentInChildren<TrailRenderer>();
            if (trail != null)
            {
                trail.time = value;
            }
        }
    }
    void Awake()
    {
        // Caches the trail time set on the prefab so it can be restored after DelayHide sets it to
        // zero.
        mTrailTime = TrailTime;
    }

    public void Reset()
    {
        // Deactivates the coin at once if a flight is under way or has already run, since mBZTime
        // stays above zero after the curve ends.
        if (mBZ != null || mBZTime >0)
        {
            OnMoveOver();
        }
    }
    public void Init()
    {
        Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(PlayerControl.self.transform.position);
        Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(playerScreenPos);
        // Flattens the point onto the UI plane at z 0 before it becomes the curve's start.
        worldPos.z = 0;
        transform.position = worldPos;

        MoveToFixedPosition();
    }

    public void Init(Vector3 pos)
    {
        Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(pos);
        Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(playerScreenPos);
        worldPos.z = 0;
        transform.position = worldPos;

        MoveToFixedPosition();
    }
    public void MoveToFixedPosition()
    {
        Vector3 startPos = gameObject.transform.localPosition;
        Vector3 targetPos = transform.parent.InverseTransformPoint(target.position);
        // The curve runs from the current local position to the target's position in the same
        // parent space. Its control points are the start offset by 120 right and 120 up, and the
        // parent's origin; e.g. a start of (10, 20, 0) gives a first control point of (130, 140,
        // 0).
        mBZ = new Bezier(startPos, startPos + new Vector3(120f, 120, 0), Vector3.zero, targetPos);
        mBZTime = 0;

        TrailTime = mTrailTime;
    }

    void Update()
    {
        if (mBZ != null)
        {
            mBZTime = mBZTime + Time.deltaTime;

            gameObject.transform.localPosition = mBZ.GetPointAtTime(mBZTime / duration);

            // Clearing mBZ once elapsed time reaches duration stops further movement, so the hide
            // coroutine starts only once.
            if (mBZTime >= duration)
            {
                mBZ = null;

                StartCoroutine(DelayHide());
            }
        }
    }
    IEnumerator DelayHide()
    {
        TrailTime = 0;
        yield return new WaitForSeconds(mTrailTime);
        OnMoveOver();
    }
    void OnMoveOver()
    {
        gameObject.SetActive(false);
    }

    public Transform target;
}
