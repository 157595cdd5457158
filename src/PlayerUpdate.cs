using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Hero table read straight from StreamingAssets/Heros.xml; a missing file leaves it empty.
/// </summary>
public static class PlayerUpdate
{
    public static Dictionary<int, HeroData> heros = new Dictionary<int, HeroData>();

    public static void ReadXml()
    {
        heros.Clear();
        string path = Application.streamingAssetsPath + "/Heros.xml";
        if (File.Exists(path))
            XmlReader.ReadXmlData(File.ReadAllText(path), "heroId", heros);
    }
}
