/*
 * Bounces the player by calling PlayerControl.self.OnBounce with bounce, 30 by default, whenever
 * anything enters the trigger.
 */
using UnityEngine;

public class WaterSurface : MonoBehaviour
{
    public float bounce = 30;

    void OnTriggerEnter()
    {
        PlayerControl.self.OnBounce(bounce);
    }
}
