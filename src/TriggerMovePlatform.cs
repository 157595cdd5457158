/*
 * Moves target from start to end once anything enters this trigger. Update advances time by speed
 * per second and lerps between the two points, either once or back and forth. A ResurrectPoint
 * reset puts target back at start and waits for the next trigger.
 */
using UnityEngine;

public class TriggerMovePlatform : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public Transform target;
    public float speed;
    public bool pingpong;

    private bool isTriggered;
    private float time;
    public MoveCollider moveCollider;

    void Awake()
    {
        isTriggered = false;
        // Snaps target to start so motion always begins there.
        target.position = start.position;
    }

    void OnTriggerEnter(Collider other)
    {
        // Later entries are ignored so time is not restarted mid-move.
        if (isTriggered)
        {
            return;
        }
        isTriggered = true;
        time = 0;
    }

    void Update()
    {
        if (!isTriggered)
        {
            return;
        }
        time = time + Time.deltaTime * speed;
        Vector3 oldPosition = target.position;
        if (pingpong)
        {
            // PingPong runs from 0 to 1 and back; e.g. speed 0.5 after 3 s gives time 1.5, so
            // target sits midway, heading back to start.
            target.position = Vector3.Lerp(start.position, end.position, Mathf.PingPong(time, 1));
        }
        else
        {
            // Lerp clamps time at 1, so target stops at end.
            target.position = Vector3.Lerp(start.position, end.position, time);
        }
    }

    //-------------------------------------------------------------
    // 重置相关

    private void InitReset(ResurrectPoint rp)
    {
        // Subscribed when a ResurrectPoint broadcasts InitReset to this object.
        rp.resetAction += ResetState;
    }
    private void ResetState()
    {
        target.position = start.position;
        isTriggered = false;
    }
}
