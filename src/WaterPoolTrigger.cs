using UnityEngine;

public class WaterPoolTrigger : MonoBehaviour
{
    public TweenPosition tweenPosition;
    bool isActive;

    /// <summary>
    /// Any collider entering starts the tween, and only the first time until reset.
    /// </summary>
    void OnTriggerEnter()
    {
        if (!isActive)
        {
            isActive = true;
            tweenPosition.enabled = true;
            tweenPosition.PlayForward();
        }
    }

	void InitReset(ResurrectPoint rp){
		rp.resetAction += ResetState;
	}

    /// <summary>
    /// Rewinds the tween, snaps its target back to from and stops it, so the next trigger plays
    /// from the start.
    /// </summary>
    void ResetState()
    {
        isActive = false;
        tweenPosition.ResetToBeginning();
        tweenPosition.enabled = false;
        tweenPosition.transform.localPosition = tweenPosition.from;
    }
}
