/*
 * Zeroes the rigidbody's center of mass on enable. It plays the sound when a collider without a
 * rigidbody, or with a kinematic one, enters the trigger.
 */
using UnityEngine;

public class TreeFall : MonoBehaviour
{
    public AudioClip sound;
    void OnEnable()
    {

        rigidbody.centerOfMass = Vector3.zero;
    }

    void OnTriggerEnter( Collider col)
    {
        if (col.rigidbody == null || col.rigidbody.isKinematic)
        {
            GameTools.PlayEff(audio, sound);
        }
    }
}
