using UnityEngine;

public class Door : MonoBehaviour
{

    /// <summary>
    /// Hurts whatever is inside every physics step, subject to the same invincibility check as
    /// DeadTrigger.
    /// </summary>
    void OnTriggerStay()
    {
        if (PlayerControl.self.invincibleStopTime < 0)
            PlayerControl.self.OnHurt(0);
    }

}
