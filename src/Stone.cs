/*
 * An empty OnExplode handler, so receiving the message has no effect on this object.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
    void OnExplode()
    {
        
    }
}
