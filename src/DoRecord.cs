/*
 * Rebuilds scene objects from a list of serialized RecordData entries, and can turn RecordInfo
 * children back into that list. On Awake a coroutine takes the prefab id of the first pending
 * entry each frame, instantiates every entry with that id under this object and removes them,
 * until the list is empty. Context-menu commands either serialize children into the list,
 * destroying them, or instantiate every entry at once. A private variant groups simple clones
 * under one parent per prefab, whose CombineMeshes component then merges them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LanbeRa;

public class DoRecord : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever DoRecord woke last.
    /// </summary>
    public static DoRecord Instance;
    public List<RecordData> recordDataList = new List<RecordData> ();
    private static string TAG = "DoRecord";

    void Awake()
    {
        Instance = this;
        Log.Info ("{0}___start, count = {1}, time = {2}", TAG, this.recordDataList.Count, Time.realtimeSinceStartup);
        this.StartCoroutine (this.LoadByStep ());
    }

    private IEnumerator LoadByStep()
    {
        // The loop ends because each InstantiatePrefab call removes every entry with the given id,
        // including index 0. Example: ids [3,5,3] build both 3s in the first frame and the 5 in
        // the second.
        while (recordDataList.Count > 0) {
            this.InstantiatePrefab (this.recordDataList[0].prefabId);
            yield return null;
        }
        Log.Info("{0}___end, time = {1}", TAG, Time.realtimeSinceStartup);
    }

    public int GetRemainCount()
    {
        // Treats a null list as nothing left to load.
        return this.recordDataList == null ? 0 : recordDataList.Count;
    }

    private void InstantiatePrefab(int prefabId)
    {
        // Walks backwards so RemoveAt(i) never shifts an entry that has not been visited yet.
        for (int i = recordDataList.Count - 1; i >= 0; i--) {
            RecordData item = recordDataList [i];
            if (prefabId != item.prefabId)
                continue;

            String prefabName = DoRecordConfig.getInstance ().GetPrefabName (item.prefabId);
            // Entries with no prefab name are logged and dropped, so the coroutine still makes
            // progress.
            if (string.Empty == prefabName) {
                Log.Error ("{0}___error prefabId = {1}", TAG, item.prefabId);
                recordDataList.RemoveAt (i);
                continue;
            }

            GameObject clone = Instantiate (Resources.Load (prefabName, typeof(GameObject))) as GameObject;
            clone.transform.parent = this.transform;
            clone.gameObject.SetActive (true);

            // The prefab must carry a RecordInfo component, which applies the saved data to the
            // clone.
            RecordInfo record = clone.GetComponent<RecordInfo> ();
            record.Deserialize (item);
            item.isActive = true;
            recordDataList.RemoveAt (i);
        }
    }

    [ContextMenu("SerializeObjects")]
    public void SerializeObjects()
    {
        RecordInfo[] children = this.GetComponentsInChildren<RecordInfo>();
        if(children != null && children.Length > 0)
        {
            // Children are appended in reverse hierarchy order and destroyed at once, leaving only
            // their data in the list.
            for(int i = children.Length - 1; i >= 0; i--)
            {
                this.recordDataList.Add (children [i].Serialized ());
                DestroyImmediate (children [i].gameObject);
            }
        }
    }

    [ContextMenu("DeserializeObjects")]
    public void DeserializeObjects()
    {
        if(null == recordDataList || recordDataList.Count <= 0){
            return;
        }

        // Nothing is removed inside the loop, so a forward index works. Entries without a prefab
        // name are skipped here but still discarded by the Clear below.
        for (int i = 0; i < recordDataList.Count; i++) {
            String prefabName = DoRecordConfig.getInstance ().GetPrefabName (this.recordDataList [i].prefabId);
            if (string.Empty == prefabName) {
                continue;
            }
            GameObject clone = Instantiate (Resources.Load (prefabName, typeof(GameObject))) as GameObject;
            clone.transform.parent = this.transform;
            clone.gameObject.SetActive (true);

            RecordInfo record = clone.GetComponent<RecordInfo> ();
            record.Deserialize (this.recordDataList[i]);
            this.recordDataList [i].isActive = true;
        }
        recordDataList.Clear ();
    }

    private void DeserializeObjectsAndUseCombineMeshes()
    {
        if(null == recordDataList || recordDataList.Count <= 0){
            return;
        }

        Dictionary<string,GameObject> combineMeshParents = new Dictionary<string, GameObject> ();
        GameObject parent = null;
        // Reverse order because matched entries are removed as they are built. Unlike
        // DeserializeObjects, entries with no prefab name stay in the list.
        for (int i = recordDataList.Count - 1; i >= 0; i--) {
            String prefabName = DoRecordConfig.getInstance ().GetPrefabName (this.recordDataList [i].prefabId);
            if (string.Empty == prefabName) {
                continue;
            }
            GameObject clone = Instantiate (Resources.Load (prefabName, typeof(GameObject))) as GameObject;
            clone.gameObject.SetActive (true);

            RecordInfo record = clone.GetComponent<RecordInfo>();
            record.Deserialize (this.recordDataList[i]);
            recordDataList.RemoveAt (i);

            MeshRenderer meshRenderer = clone.GetComponent<MeshRenderer>();
            // Clones with children or several materials are parented directly. Only
            // single-material leaf clones join a combine group.
            if(clone.transform.childCount > 0 || meshRenderer.materials.Length > 1){
                clone.transform.parent = this.transform;
            }else{
                // TryGetValue leaves parent null for an unseen prefab name, so exactly one group
                // is created per name.
                combineMeshParents.TryGetValue(prefabName,out parent);
                if(null == parent){
                    parent = new GameObject();
                    parent.name = "combineMeshes_" + clone.name;
                    parent.AddComponent<CombineMeshes>();
                    parent.transform.parent = this.transform;
                    parent.transform.localPosition = Vector3.zero;
                    parent.transform.localScale = Vector3.one;
                    combineMeshParents.Add(prefabName,parent);
                }
                clone.transform.parent = parent.transform;
            }
        }
        // Runs only after every clone is parented, so each group's GetChildMaterial and Combine
        // see all of its members.
        foreach(GameObject go in combineMeshParents.Values){
            CombineMeshes cm = go.GetComponent<CombineMeshes>();
            cm.GetChildMaterial ();
            cm.Combine ();
        }
    }
}
