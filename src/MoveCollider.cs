/*
 * Parents colliding objects to this transform and releases them again. On contact it sends them an
 * "OnParent" message carrying this transform, without error if none handles it. On separation it
 * detaches them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveCollider : MonoBehaviour
{
    [HideInNormalInspector]
    public List<Transform> touchTrans;

    void OnCollisionEnter(Collision col)
    {
        col.transform.SendMessage("OnParent", transform, SendMessageOptions.DontRequireReceiver);
    }
    void OnCollisionExit(Collision col)
    {
        // Only detaches objects still parented here, so one that has since moved under another
        // parent keeps it.
        if (col.transform.parent == transform)
            col.transform.parent = null;
    }
}
