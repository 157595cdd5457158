/*
 * Forwards hit messages from a trigger collider to the boss object; DontRequireReceiver makes a
 * missing handler a no-op.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour
{
    public GameObject boss;

    void OnStepHit()
    {
        boss.SendMessage("OnStepHit", SendMessageOptions.DontRequireReceiver);
    }

    void OnHit()
    {
        boss.SendMessage("OnHit", SendMessageOptions.DontRequireReceiver);
    }

    void OnThrowHit()
    {
        boss.SendMessage("OnThrowHit", SendMessageOptions.DontRequireReceiver);
    }
}
