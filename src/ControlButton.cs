/*
 * Receives NGUI press messages for a control button that carries a key string.
 */
using UnityEngine;

public class ControlButton : MonoBehaviour {

    public string key;

    void OnPress(bool isPressed)
    { 
        if (isPressed == false)
        {

        }
    }
}
