/*
 * Entering this trigger kills the player outright when directDead is set. Otherwise it hurts the
 * player only while invincibleStopTime is negative. With directDead, kinematic rigidbodies of
 * other objects that enter are destroyed.
 */
using UnityEngine;


/// <summary>
/// 死亡碰撞器
/// </summary>
public class DeadTrigger : MonoBehaviour
{
    public bool directDead;
    public void OnTriggerEnter(Collider other)
    {
        if (other.collider.gameObject == PlayerControl.self.gameObject)
        {
            if (directDead)
                PlayerControl.self.DirectDead();
            else if (PlayerControl.self.invincibleStopTime < 0)
                PlayerControl.self.OnHurt(0);
        }

        else if (directDead && other.rigidbody != null && other.rigidbody.isKinematic)
        {
            // Only kinematic bodies are removed, and only in directDead mode.
            Destroy(other.gameObject);
        }
    }

}
