using UnityEngine;

/// <summary>
/// Bridge to the carrier billing SDK: static calls on its Java class on Android; elsewhere every
/// call does nothing and answers the default (no music flag, no more-games, unpaid).
/// </summary>
public class PaymentSDK
{
    private static PaymentSDK _instance;
    private AndroidJavaClass _sdkClass;

    public static PaymentSDK getInstance()
    {
        if (_instance == null)
        {
            _instance = new PaymentSDK();
        }
        return _instance;
    }

    private AndroidJavaClass SdkClass
    {
        get
        {
            if (Application.platform != RuntimePlatform.Android)
                return null;
            if (_sdkClass == null)
                _sdkClass = new AndroidJavaClass("com.game.billing.PaymentSDK");
            return _sdkClass;
        }
    }

    private void Call(string method, params object[] args)
    {
        if (SdkClass != null)
            SdkClass.CallStatic(method, args);
    }

    private T Call<T>(string method, params object[] args)
    {
        return SdkClass != null ? SdkClass.CallStatic<T>(method, args) : default(T);
    }

    public void InitPaymentSDK()
    {
        if (SdkClass == null)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                SdkClass.CallStatic("init", jo);
            }
        }
    }

    public bool isMusic() { return Call<bool>("isMusic"); }
    public bool haveMoreGame() { return Call<bool>("haveMoreGame"); }
    public void startMoreGame() { Call("startMoreGame"); }
    public void openInternet() { Call("openInternet"); }
    public string getAboutStr() { return Call<string>("getAboutStr"); }

    public void exitGame()
    {
        Call("exitGame");
        Application.Quit();
    }

    /// <summary>
    /// Charges the pay point; true only when the billing service answers paid.
    /// </summary>
    public bool pay(int chargeId) { return Call<bool>("pay", chargeId); }
}
