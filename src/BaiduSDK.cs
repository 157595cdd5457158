/*
 * Wraps a static Java SDK class on Android behind a lazily created singleton. Init binds it and
 * passes the current Unity activity plus an orientation flag, and GamePause forwards a pause call
 * afterwards.
 */
using UnityEngine;

/// <summary>
/// 百度sdk接口
/// </summary>
public class BaiduSDK
{
    private static BaiduSDK _instance;
    private AndroidJavaClass _sdkClass;

    public static BaiduSDK Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BaiduSDK();
            }
            return _instance;
        }
    }

    /// <summary>
    /// isLandScape is passed unchanged as the second argument of the Java init call, after the
    /// activity; off Android nothing is bound.
    /// </summary>
    public void Init(bool isLandScape)
    {
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.Android)
        {
            _sdkClass = new AndroidJavaClass("com.dorteza.baidusdk.api.BaiDuSDKAPI");
            if (_sdkClass == null)
            {
                Debug.LogError("Baidu SDK class cannot be created");
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _sdkClass.CallStatic("init", jo, isLandScape);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing until Init has bound the class on Android.
    /// </summary>
    public void GamePause()
    {
        if (_sdkClass != null)
        {
            _sdkClass.CallStatic("gamePause");
        }
    }
}
