/*
 * Lazily created singleton that shows and closes banner and interstitial ads through an Android
 * Java SDK class. Each method does nothing off Android. On Android it makes a fresh handle to the
 * SDK class and takes the current activity from UnityPlayer. It then calls the static Java method
 * of the same name, passing that activity.
 */
using UnityEngine;

public class TencentSDK
{
    /// <summary>
    /// Set by the first read of Instance; the public constructor still lets other code make
    /// separate instances.
    /// </summary>
    private static TencentSDK _instance;

    AndroidJavaClass _sdkClass;

    public TencentSDK()
    { 
    }

    public static TencentSDK Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access rather than at startup, then returned on every later
                // read.
                _instance = new TencentSDK();
            }
            return _instance;
        }
    }

    public void showBannerAd()
    {
        // AndroidJavaClass works only on an Android device, so other platforms skip the call
        // entirely.
        if (Application.platform == RuntimePlatform.Android)
        {
            //转化为AndroidJavaClass对象 
            _sdkClass = new AndroidJavaClass("com.quatanex.gdtsdk.GdtSdkApi");
            if (_sdkClass == null)
            {
                Debug.LogError("Baidu SDK class cannot be created");
                return;
            }

            // The using blocks dispose the UnityPlayer class and activity references once the call
            // returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {    
                   // The Java method receives the current activity as its only argument.
                   _sdkClass.CallStatic("showBannerAd", jo);
                }
            }
        }
    }

    /// <summary>
    /// Same path as showBannerAd, calling the Java closeBannerAd.
    /// </summary>
    public void closeBannerAd()
    {
        // Off Android this returns without touching _sdkClass.
        if (Application.platform == RuntimePlatform.Android)
        {
            //转化为AndroidJavaClass对象 
            _sdkClass = new AndroidJavaClass("com.quatanex.gdtsdk.GdtSdkApi");
            if (_sdkClass == null)
            {
                Debug.LogError("Baidu SDK class cannot be created");
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _sdkClass.CallStatic("closeBannerAd", jo);
                }
            }
        }
    }

    /// <summary>
    /// Same path as showBannerAd, calling the Java showInterstitialAd.
    /// </summary>
    public void showInterstitialAd()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            //转化为AndroidJavaClass对象 
            _sdkClass = new AndroidJavaClass("com.quatanex.gdtsdk.GdtSdkApi");
            if (_sdkClass == null)
            {
                Debug.LogError("Baidu SDK class cannot be created");
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _sdkClass.CallStatic("showInterstitialAd", jo);
                }
            }
        }
    }

    /// <summary>
    /// Same path as showBannerAd, calling the Java closeInterstitialAd.
    /// </summary>
    public void closeInterstitialAd()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            //转化为AndroidJavaClass对象 
            _sdkClass = new AndroidJavaClass("com.quatanex.gdtsdk.GdtSdkApi");
            if (_sdkClass == null)
            {
                Debug.LogError("Baidu SDK class cannot be created");
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    _sdkClass.CallStatic("closeInterstitialAd", jo);
                }
            }
        }
    }
}
