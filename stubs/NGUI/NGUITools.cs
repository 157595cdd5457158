// Stands in for NGUI's NGUITools: a small working replacement of the members src/ uses, written from its callers.
using UnityEngine;

public static class NGUITools
{
    static GameObject mSoundHost;

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // Plays the clip at the volume on an AudioSource of the main camera (or of a sound object made once) and returns it.
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f)
    {
        if (clip == null || volume <= 0.01f) return null;
        GameObject host = Camera.main != null ? Camera.main.gameObject : mSoundHost;
        if (host == null) host = mSoundHost = new GameObject("NGUI Sound");
        AudioSource source = host.GetComponent<AudioSource>();
        if (source == null) source = host.AddComponent<AudioSource>();
        source.PlayOneShot(clip, volume);
        return source;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
}
