using System.Collections.Generic;

/// <summary>
/// Resources path of each prefab id that DoRecord rebuilds.
/// </summary>
public class DoRecordConfig
{
    static DoRecordConfig instance;
    public Dictionary<int, string> prefabNames = new Dictionary<int, string>();

    public static DoRecordConfig getInstance()
    {
        if (instance == null)
            instance = new DoRecordConfig();
        return instance;
    }

    public string GetPrefabName(int prefabId)
    {
        string name;
        return prefabNames.TryGetValue(prefabId, out name) ? name : string.Empty;
    }
}
