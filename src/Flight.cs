/*
 * Holds the hero's flight settings: on or off, its object, press state and vertical speeds.
 */
using System;
using UnityEngine;

[Serializable]
public class Flight
{
    public bool flightEnable;
    public GameObject fligtObject;
    public bool isFlightPressed;
    public float flightForce = 10f; //upward speed while pressed
    public float flightGravity = -5f; //vertical speed otherwise
}
