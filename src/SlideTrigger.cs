/*
 * Starts the player's spline slide, using this object's SplineController and slideTime, while the
 * player stays in this trigger.
 */
using UnityEngine;

public class SlideTrigger : MonoBehaviour
{
    public bool isBounce;
    private bool isTriggered;
    public float slideTime = 1;

    void Awake()
    {
        isTriggered = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject != PlayerControl.self.gameObject)
        {
            return;
        }
        // Slides only when isBounce is set or the player's speed is zero or more; start_slide is
        // called again on each physics step the player stays.
        if (isBounce || PlayerControl.self.speed >= 0)
        {
            PlayerControl.self.start_slide(gameObject.GetComponent<SplineController>(), slideTime);
            // slideInit is set only on the first qualifying step; isTriggered is never cleared, so
            // later visits skip it.
            if (!isTriggered)
            {
                PlayerControl.self.slideInit = true;
                isTriggered = true;
            }
        }
    }
}
