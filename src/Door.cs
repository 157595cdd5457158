using UnityEngine;

public class Door : MonoBehaviour
{

    /// <summary>
    /// Hurts the player while inside, every physics step, subject to the same invincibility check
    /// as DeadTrigger.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject == PlayerControl.self.gameObject && PlayerControl.self.invincibleStopTime < 0)
            PlayerControl.self.OnHurt(0);
    }

}
