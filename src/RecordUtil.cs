/*
 * Captures a transform hierarchy as a tree of RecordData and applies such a tree back. Each node
 * holds world position and rotation, local scale, lightmap settings when a renderer exists, and
 * one child entry per child in order. Every node carries the root's prefabId. Deserialize pairs
 * children by index and stops at the end of the shorter list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LightmapData
{
    public int lightmapIndex = 0;
    public Vector4 lightmapTilingOffset;
}

[System.Serializable]
public class RecordData
{
    public int prefabId;
    public Vector3 position;
    public Vector3 localScale;
    public Quaternion rotation;
    public LightmapData lightmap;
    
    public List<RecordData> childData;
    public bool isActive;
}
public class RecordUtil  {

    public static RecordData Serialized(Transform trans,int prefabId)
    {
        RecordData data = new RecordData();

        data.prefabId = prefabId;
        data.position = trans.position;
        data.rotation = trans.rotation;
        data.localScale = trans.localScale;

        // lightmap stays null for objects without a renderer.
        if (trans.gameObject.renderer != null)
        {
            data.lightmap = new LightmapData();
            data.lightmap.lightmapIndex = trans.gameObject.renderer.lightmapIndex;
            data.lightmap.lightmapTilingOffset = trans.gameObject.renderer.lightmapTilingOffset;
        }

        data.childData = new List<RecordData>();

        for(int i=0;i<trans.childCount;i++)
        {
            data.childData.Add(Serialized(trans.GetChild(i),prefabId));
        }
        
        return data;
    }


    public static void Deserialize(Transform trans,RecordData info)
    {
        trans.position = info.position;
        trans.rotation = info.rotation;
        trans.localScale = info.localScale;

        // info.lightmap is read whenever the target has a renderer, so the saved node must have
        // had a renderer too.
        if (trans.gameObject.renderer != null)
        {
            trans.gameObject.renderer.lightmapIndex = info.lightmap.lightmapIndex;
            trans.gameObject.renderer.lightmapTilingOffset = info.lightmap.lightmapTilingOffset;
        }

        for(int i=0;i<trans.childCount && i < info.childData.Count;i++)
        {
            Deserialize(trans.GetChild(i),info.childData[i]);
        }


    }


}
