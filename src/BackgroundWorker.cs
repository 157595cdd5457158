using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs actions after a delay in game time (scaled by timeScale). Made on first use on its own
/// object that survives scene loads.
/// </summary>
public class BackgroundWorker : MonoBehaviour
{
    static BackgroundWorker mInstance;

    public static BackgroundWorker Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("BackgroundWorker");
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<BackgroundWorker>();
            }
            return mInstance;
        }
    }

    public void Play(float delaySec, Action cb)
    {
        StartCoroutine(Run(delaySec, cb));
    }

    IEnumerator Run(float delaySec, Action cb)
    {
        yield return new WaitForSeconds(delaySec);
        if (cb != null)
            cb();
    }
}
