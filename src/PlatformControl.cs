/*
 * Puts this object on the layer given by Layer.platformIndex as soon as it wakes.
 */
using UnityEngine;

public class PlatformControl : MonoBehaviour
{
    void Awake()
    {
        gameObject.layer = Layer.platformIndex;     //改变层，用于幕前幕后东西区分
    }
}
