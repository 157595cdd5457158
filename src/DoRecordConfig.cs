/*
 * Maps prefab ids to path strings from a table read at the first getInstance and kept for the rest
 * of the process.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Resources path of each prefab id that DoRecord rebuilds, read from StreamingAssets/DoRecordConfig.xml.
/// </summary>
public class DoRecordConfig
{
    public class PrefabRecord
    {
        public int prefabId;
        public string path;
    }

    static DoRecordConfig instance;
    Dictionary<int, PrefabRecord> prefabs = new Dictionary<int, PrefabRecord>();

    public static DoRecordConfig getInstance()
    {
        if (instance == null)
        {
            instance = new DoRecordConfig();
            string file = Path.Combine(Application.streamingAssetsPath, "DoRecordConfig.xml");
            // A missing file leaves the map empty, so every lookup returns an empty string.
            if (File.Exists(file))
                XmlReader.ReadXmlData(File.ReadAllText(file), "prefabId", instance.prefabs);
        }
        return instance;
    }

    public string GetPrefabName(int prefabId)
    {
        PrefabRecord record;
        return prefabs.TryGetValue(prefabId, out record) ? record.path : string.Empty;
    }
}
