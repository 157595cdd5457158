/*
 * Snapshots this object's transform tree with prefabId through RecordUtil, and applies a saved
 * snapshot back to it.
 */
using UnityEngine;

public class RecordInfo : MonoBehaviour {

    public int prefabId;
    [HideInInspector]public bool isInViewRect;

    public RecordData Serialized()
    {
        return RecordUtil.Serialized(transform,prefabId);

    }
    public void Deserialize(RecordData info)
    {
        RecordUtil.Deserialize(transform,info);
    }
}
