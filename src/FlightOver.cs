/*
 * Calls PlayerControl.self.FlightOver whenever any collider enters this trigger, with no check of
 * which one.
 */
using UnityEngine;

public class FlightOver : MonoBehaviour
{
    void OnTriggerEnter()
    {
        PlayerControl.self.FlightOver();
    }
}
