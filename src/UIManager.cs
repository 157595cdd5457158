using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the UI root, kept across scene loads: panels by name, made on first use from the Resources
/// prefab "UI/" + name under the root (or a child of that name placed in the scene).
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();

    void Awake()
    {
        // A scene loaded later brings its own root; the first one stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public GameObject ShowPanel(string name, int depth = 0)
    {
        GameObject go = GetPanel(name);
        if (go == null)
        {
            GameObject prefab = Resources.Load("UI/" + name) as GameObject;
            if (prefab == null)
            {
                Debug.LogError("UIManager: no panel UI/" + name);
                return null;
            }
            go = NGUITools.AddChild(gameObject, prefab);
            go.name = name;
            panels[name] = go;
        }
        // depth orders NGUI panels when drawn; nothing is drawn in this build.
        go.SetActive(true);
        return go;
    }

    public void HidePanel(string name, bool destroy)
    {
        GameObject go = GetPanel(name);
        if (go == null)
            return;
        go.SetActive(false);
        if (destroy)
        {
            panels.Remove(name);
            go.transform.parent = null;
            Destroy(go);
        }
    }

    public GameObject GetPanel(string name)
    {
        GameObject go;
        if (panels.TryGetValue(name, out go) && go != null)
            return go;
        Transform t = transform.FindChild(name);
        if (t == null)
            return null;
        panels[name] = t.gameObject;
        return t.gameObject;
    }

    public bool IsPanelActive(string name)
    {
        GameObject go = GetPanel(name);
        return go != null && go.activeSelf;
    }

    public void HideAll()
    {
        foreach (GameObject go in new List<GameObject>(panels.Values))
            if (go != null)
                go.SetActive(false);
    }

    // Back to the menu showing panel name, the hero screen with its top menu; from a level (a hero
    // exists) the menu scene is loaded.
    public void Back2MainUI(string name, bool b)
    {
        HideAll();
        ShowPanel(name);
        if (name == "Role_Panel")
            ShowPanel("PublicMenuPanel");
        if (PlayerControl.self != null)
            Application.LoadLevel("opening");
    }

    public void ResetBossUI()
    {
        HidePanel("boss_UI", false);
    }
}
