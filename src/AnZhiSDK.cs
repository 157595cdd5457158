/*
 * Wraps a static Java SDK class on Android behind a lazily created singleton: Init binds the class
 * and hands it the current Unity activity, and Login forwards to it. Login does nothing until Init
 * has bound the class, which never happens on other platforms.
 */
using UnityEngine;

/// <summary>
/// 安智sdk接口
/// </summary>
public class AnZhiSDK
{
    private static AnZhiSDK _instance;
    private AndroidJavaClass _sdkClass;

    public static AnZhiSDK Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AnZhiSDK();
            }
            return _instance;
        }
    }

    public void Init()
    {
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.Android)
        {
            _sdkClass = new AndroidJavaClass("com.quatanex.anzhisdk.AnZhiSDK");
            if (_sdkClass == null)
            {
                Debug.LogError("AnZhi SDK class cannot be created");
                return;
            }

            // The activity comes from UnityPlayer's static currentActivity field; both Java
            // proxies are disposed as soon as the init call returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _sdkClass.CallStatic("init", jo);
                }
            }
        }
    }

    public void Login()
    {
        if (_sdkClass != null)
        {
            _sdkClass.CallStatic("login");
        }
    }
}
