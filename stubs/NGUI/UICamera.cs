// Stands in for NGUI's UICamera: a small working replacement of the members src/ uses, written from its callers.
// No input is routed; currentCamera is the camera of the last event, else that of the first live UICamera.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static Camera mCurrent;

    public static Camera currentCamera
    {
        get
        {
            if (mCurrent != null) return mCurrent;
            foreach (UICamera c in list)
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c.GetComponent<Camera>();
            return null;
        }
        set { mCurrent = value; }
    }

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }
}
