using UnityEngine;

/// <summary>
/// Bridge to the publisher SDK (user id, channel flags, service pages): static calls on its Java
/// class on Android; elsewhere every call does nothing and answers the default.
/// </summary>
public class AldeniaSDK : LanbeRa.TSingleton<AldeniaSDK>
{
    private AndroidJavaClass _sdkClass;

    private AndroidJavaClass SdkClass
    {
        get
        {
            if (Application.platform != RuntimePlatform.Android)
                return null;
            if (_sdkClass == null)
                _sdkClass = new AndroidJavaClass("com.game.publisher.PublisherSDK");
            return _sdkClass;
        }
    }

    private void Call(string method)
    {
        if (SdkClass != null)
            SdkClass.CallStatic(method);
    }

    private T Call<T>(string method)
    {
        return SdkClass != null ? SdkClass.CallStatic<T>(method) : default(T);
    }

    public string GetUID() { return Call<string>("getUID"); }
    public bool IsCP() { return Call<bool>("isCP"); }
    public bool IsDianXin() { return Call<bool>("isDianXin"); }
    public bool IsCanShowGift() { return Call<bool>("isCanShowGift"); }
    public int GetUnReadMailCount() { return Call<int>("getUnReadMailCount"); }
    public void OpenKefu() { Call("openKefu"); }
    public void OpenMailPage() { Call("openMailPage"); }
    public void OpenCDKey() { Call("openCDKey"); }
    public void openRank() { Call("openRank"); }
}
