/*
 * Inspector table of keyed strings in English and Chinese. Get returns the pair for an index, and
 * any inspector edit reloads Localization.
 */
using UnityEngine;
using System.Security.Policy;

[System.Serializable]
public class LocalString
{
	public string key;
	public string english;
	public string chinese;
}

public class LocalizeConfig : MonoBehaviour
{
	public LocalString[] localizations;

    public string[] Get(int index)
    {
        string[] strs = new string[2];
        strs[0] = localizations[index].english;
        strs[1] = localizations[index].chinese;
        return strs;
    }

	void OnValidate()
	{
		Localization.Reload();
	}
}
