/*
 * Drives the title screen. Its buttons for start, settings, music, help, about, mail, customer
 * service, more games, ranking and quitting call the payment and platform SDKs and UIManager, and
 * most also play a click sound. On enable it shows the user ID and checks the date to decide
 * whether to open Panel_Login. The date comes from a remote time service when online, or from the
 * device clock when offline. canLoading gates the start button.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using LanbeRa;

public class OpeningScene : MonoBehaviour {
    public GameObject settingHide;//选项菜单部分
    public GameObject musicOff;
    public GameObject MoreGame;
    public GameObject KefuObj;
    public UILabel mailCntLbl;
	public GameObject Login360;
	
	public UILabel Uid;
	
	private bool canLoading;
		
	public static OpeningScene self;

    void Awake()
    {
        self = this;

        // The payment SDK is set up in Awake, before Start reads its music and more-game settings.
        PaymentSDK.getInstance().InitPaymentSDK();
    }

    void OnEnable()
    {
		string uid = TSingleton<AldeniaSDK>.Instance.GetUID();
		// Shows nothing when the ID is null or empty; otherwise shows the ID after a prefix label.
		Uid.text = (uid==null || uid.Equals(string.Empty))?string.Empty:"游戏ID:"+TSingleton<AldeniaSDK>.Instance.GetUID ();

		// wait sets canLoading after 3 seconds, and GetTime also sets it once the request ends.
		Invoke ("wait", 3);

		canLoading = true;
        showLogin();
    }
	
	public void wait(){
		canLoading = true;
	}

    void Start()
    {
		Login360.SetActive (false);
        // Music and effect volume are both set from the SDK flag, 1 when on and 0 when off. The
        // off icon shows only for 0.
        GameRecordUtil.MusicVolumn = GameRecordUtil.EffectVolumn = PaymentSDK.getInstance().isMusic() ? 1 : 0;
        musicOff.SetActive(GameRecordUtil.MusicVolumn == 0f);

        if (!PaymentSDK.getInstance().haveMoreGame())
        {
            MoreGame.SetActive(false);
        }

        if (TSingleton<AldeniaSDK>.Instance.IsCP())
        {
            KefuObj.SetActive(false);
        }

        updateMailCnt();
    }

    void Update()
    {
        // Escape quits only when HongBaoDialog, Panel_Help and Panel_ABOUT are all inactive.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
            {
                return;
            }
            GameObject helpPanel = UIManager.instance.GetPanel("Panel_Help");
            GameObject aboutPanel = UIManager.instance.GetPanel("Panel_ABOUT");

            if ((helpPanel != null && helpPanel.activeSelf) || 
                (aboutPanel != null && aboutPanel.activeSelf))
            {
                return;
            }
            OnClose();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            ConfigManager.Instance.GetRoleChangeList(1);
        }
    }

    public void OnLoading()//进入游戏按钮
    {
		// The start button is ignored until canLoading is set, and while the login reward panel is
		// open.
		if(!canLoading){return;}
		if(LoginRewardPanel.Instance != null && LoginRewardPanel.Instance.gameObject.activeSelf){return;}

        musicManager.self.onClickBtn();
        gameObject.SetActive(false);
		UIManager.instance.Back2MainUI ("Role_Panel", false);
		
		// If Panel_MISSION_New has not been made yet, it is shown and then hidden straight away.
		if(UIManager.instance.GetPanel("Panel_MISSION_New") == null)
		{
			UIManager.instance.ShowPanel("Panel_MISSION_New", 0);
			UIManager.instance.HidePanel("Panel_MISSION_New", false);
		}
    }

    public void OnLogin360()//进入360界面
    {
    }

    public void OnKefu()
    {
        TSingleton<AldeniaSDK>.Instance.OpenKefu();
        musicManager.self.onClickBtn();
    }

    public void OnMoreGame()
    {
        musicManager.self.onClickBtn();
        PaymentSDK.getInstance().startMoreGame();//游戏更多精彩
    }

    public void updateMailCnt()
    {
        int mailCnt = TSingleton<AldeniaSDK>.Instance.GetUnReadMailCount();
        // The badge parent is hidden for zero unread mails and shown with the count otherwise. A
        // negative count would also show.
        if (mailCnt == 0)
        {
            mailCntLbl.parent.gameObject.SetActive(false);
        }
        else
        {
            mailCntLbl.parent.gameObject.SetActive(true);

            mailCntLbl.text = mailCnt.ToString();
        }
    }

    public void OnOpenMail()//开启邮件
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.OpenMailPage();
    }
    public void OnCDKey()
    {
        musicManager.self.onClickBtn();
        TSingleton<AldeniaSDK>.Instance.OpenCDKey();
    }

    public void OnClose()//退出游戏
    {
        musicManager.self.onClickBtn();

        // Log pages are flushed first, before the SDK exit call.
        LogPageManager.Instance.Flush();

        PaymentSDK.getInstance().exitGame();//退出
    }

    public void OnSetting()//选项
    {
        if (settingHide.activeSelf)
        {
            settingHide.SetActive(false);
        }
        else
        {
            settingHide.SetActive(true);
        }
        musicManager.self.onClickBtn();
        Random.Range(0, 100);
    }

    public void OnMusic()
    {
        // Toggles between 1 and 0, and any value other than 1 becomes 1. The effect volume then
        // follows the music volume.
        GameRecordUtil.MusicVolumn = GameRecordUtil.MusicVolumn == 1f ? 0 : 1;
        GameRecordUtil.EffectVolumn = GameRecordUtil.MusicVolumn;
        musicOff.SetActive(GameRecordUtil.MusicVolumn == 0f);

        Debug.Log("音效！");
        musicManager.self.onClickBtn();
    }

    public void OnHelp()
    {
        Debug.Log("开启帮助界面！");
        UIManager.instance.ShowPanel("Panel_Help",10);
        musicManager.self.onClickBtn();
    }

    public void OnAbout()
    {
        Debug.Log("开启关于界面！");
        UIManager.instance.ShowPanel("Panel_ABOUT",10);
        musicManager.self.onClickBtn();
    }

    public void showLogin()
    {
        // With no network the SDK openInternet call is made, but GetTime still runs and falls back
        // to the device clock.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PaymentSDK.getInstance().openInternet();
            
        }
        StartCoroutine(GetTime());
    }

    IEnumerator GetTime()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Hashtable table = new Hashtable();
            table.Add("content", "text/html; charset=utf-8");

            // Requests the current time as text from a remote service and waits for the reply.
            WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1",null,table);
            yield return www;
            canLoading = true;
            if (www.error == null && www.text != null)
            {
                // Skips the first two characters of the reply and parses the rest as milliseconds
                // since 1970. A parse error throws, so the panel is not shown.
                string time = www.text.Substring(2);
                System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                long lTime = long.Parse(time);
                // The milliseconds are added to the local epoch.
                System.TimeSpan toNow = System.TimeSpan.FromMilliseconds(lTime);
                System.DateTime timeNow = dtStart.Add(toNow);
                // The login panel opens on a new login day or, failing that, when TodayRewardGot
                // is not yet set.
                if (isCanLogin(timeNow))
                {
                    UIManager.instance.ShowPanel("Panel_Login", 0);
                }
                else if (!DataUtil.GetBool("TodayRewardGot"))
                {
                    UIManager.instance.ShowPanel("Panel_Login", 0);
                }
            }
        }
        else
        {
            System.DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            System.DateTime timeNow = System.DateTime.Now;
            if (isCanLogin(timeNow))
            {
                UIManager.instance.ShowPanel("Panel_Login", 0);
            }
            else if (!DataUtil.GetBool("TodayRewardGot"))
            {
                UIManager.instance.ShowPanel("Panel_Login", 0);
            }
        }
    }

    /// <summary>
    /// Decides from the saved LastLoginTime whether time starts a new login day, and updates
    /// LoginDay. With no record, LoginDay starts at 1. Under 86400 seconds (24 hours) it returns
    /// false and changes nothing. From 24 to under 172800 seconds (48 hours) it adds one day, and
    /// at 48 hours or more it resets to 1. Example: 25 hours later gives 90000 seconds, so LoginDay
    /// goes from 3 to 4.
    /// </summary>
    bool isCanLogin(System.DateTime time)
    {
        string lastTimeStr = DataUtil.GetString("LastLoginTime");
        if (lastTimeStr == string.Empty)
        {
            //一天都未登入
            DataUtil.SetInt("LoginDay", 1);
            DataUtil.SetString("LastLoginTime", time.ToString());
            return true;
        }

        // Parse and the ToString used when saving both use the current culture.
        System.DateTime lastTime = System.DateTime.Parse(lastTimeStr);
        double totalSec = time.Subtract(lastTime).TotalSeconds;
       
        if(totalSec < 86400)
        {
            return false;
        }
        else if(totalSec<172800)
        {
            DataUtil.SetString("LastLoginTime", time.ToString());
            DataUtil.SetInt("LoginDay", 1 + DataUtil.GetInt("LoginDay"));
        }
        else
        {
            DataUtil.SetString("LastLoginTime", time.ToString());
            DataUtil.SetInt("LoginDay", 1);
        }
        return true;
    }

    static string GetRegexStr(string html, string regex)
    {
        Regex reg = new Regex(regex);
        // Returns the first match only. Indexing [0] throws when there is no match.
        return reg.Matches(html)[0].Value;
    }
	
	public void OnAction(){
        musicManager.self.onClickBtn();
		TSingleton<AldeniaSDK>.Instance.openRank();
	}

    public void onBaidu1813()
    {
    }
}
