/*
 * When a head or landing message arrives with isDebug on, spawns a temporary cube scaled to the
 * sibling Box's explodeRadius at the box position, removed after 5 seconds.
 */
using UnityEngine;


/// <summary>
/// 用于EDITOR,Boxprefab使用
/// </summary>
public class BoxDebug : MonoBehaviour
{
    public bool isDebug;
    void OnHead()
    {
        OnTrigger();
    }

    void OnGrounded()
    {
        OnTrigger();
    }

    void OnTrigger()
    {
        if (isDebug)
        {
            // Cleared first, so only the first trigger shows the cube.
            isDebug = false;
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.transform.position = transform.position;
            go.transform.localScale = Vector3.one * GetComponent<Box>().explodeRadius;
            Factory.Self.DestroyDelay(go, 5);
        }
    }
}
