/*
 * Purchase panel for coins, diamonds or magnets. The caller sets the type, amount and charge id
 * with SetCurrencyType before enabling it, and OnEnable fills in the icons, title, amount and
 * price from the pay config. ClickBuy starts the purchase and EffectShowLogic replays a coin or
 * diamond effect. Closing brings back the window stored in preWindow, and OnDisable sets the time
 * scale according to the panels underneath.
 */
using UnityEngine;

public class CurrencyBuyPanel_2 : MonoBehaviour {
	public static CurrencyBuyPanel_2 self;

	public UILabel title;
	public UISprite CurrencyIcon1;
	public UISprite CurrencyIcon2;
    public GameObject magnentObj;
    public UILabel CurCurrency;
    public UILabel buyCount;
	public UILabel paycost;
    public UILabel payCostDes;
	public GameObject preWindow;
	public GameObject EffectObjCoin;
	public GameObject EffectObjDiam;
	
	private UICurrencyType currType = UICurrencyType.Coin;
	private int currPayCount = 10;
	private ChargeID payID = ChargeID.Coins_10000;
	private GameObject all;
    private bool isPause;

	void Awake() {
		self = this;
		all = transform.FindChild("center").gameObject;
	}
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			//if i hava redpack cant esc 
			if(HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
				return ;
			OnClose();
		}
	}
	
	
	public void SetCurrencyType(UICurrencyType type, int count,ChargeID id){
		currType = type;
		currPayCount = count;
		payID = id;
	}
	public void UpdateCount(){
		CurCurrency.text = "x"+GameRecordUtil.GetCurrency(currType);
	}
	void OnEnable() {
		EffectObjCoin.SetActive(false);
		EffectObjDiam.SetActive(false);

		bool isDiam = currType == UICurrencyType.Diamond;
      // Diamonds and other currencies get different sprite names, and the magnet icon overrides
      // both. For magnets, magnentObj is shown in place of the second icon.
      string iconName  = isDiam? "7":"8";
        bool ismagent = currType == UICurrencyType.Tools2_Magnet;
        iconName = ismagent ? "citie-icon" : iconName;
        if (ismagent) {
            magnentObj.SetActive(true);
            CurrencyIcon2.gameObject.SetActive(false);
        }
        else {
            magnentObj.SetActive(false);
            CurrencyIcon2.gameObject.SetActive(true);
        }
        
		// Sprites are swapped and resized only when the name changes, so MakePixelPerfect does not
		// run again for the same icon.
		if(!CurrencyIcon1.spriteName.Equals(iconName)){
			CurrencyIcon1.spriteName = iconName;
			CurrencyIcon2.spriteName = iconName;
			CurrencyIcon2.MakePixelPerfect();
			CurrencyIcon1.MakePixelPerfect();
		}
		UpdateCount();
		title.text = isDiam? "钻石购买":"金币购买";
        title.text = ismagent ? "磁铁购买" : title.text;
		buyCount.text = "x"+currPayCount;
		// The price appears only when a pay config exists for payID; otherwise the labels keep
		// their earlier text.
		if(paycost != null){
			PayCost p = ConfigManager.Instance.GetPayConfig(payID);
			if(p != null){
				paycost.text = p.GetYuan()+"元";
                if (payCostDes != null)
                {
                    payCostDes.text = string.Format("本次需支付资费{0}元，是否确认支付", p.GetYuan());
                }
			}


		}
		all.transform.localScale = Vector3.one * 0.1f;
		TweenScale.Begin(all, 0.25f, Vector3.one);
        // Records whether the game was paused when the panel opened, so OnDisable can keep it
        // paused over nut_pay_panel.
        isPause = Time.timeScale <= 0;
	}
	public void ClickBuy(){
		GameRecordUtil.BuyCurrency(currType,currPayCount,false,true);
		
		if(currType == UICurrencyType.Diamond)
			LogSender.Instance.sendPageLog(2,"钻石购买","点击购买","备注");
	}
	public void EffectShowLogic(bool iscoin = true){
		if(iscoin){
			EffectObjCoin.SetActive(false);
			// Switching the effect off and then on restarts it even when it is already showing.
			EffectObjCoin.SetActive(true);
		}else{
			EffectObjDiam.SetActive(false);
			EffectObjDiam.SetActive(true);
		}
	}
	public void OnClose() {
		gameObject.SetActive(false);
		EffectObjCoin.SetActive(false);
		EffectObjDiam.SetActive(false);
		if(preWindow!=null){
			// When the previous window is a DieOverPanel, DieOver3Panel is shown in its place.
			// preWindow is then cleared so that a later close does not reopen it.
			if(preWindow.GetComponent<DieOverPanel>()!=null){
				UIManager.instance.ShowPanel("DieOver3Panel",0);
			}else{
				preWindow.SetActive(true);
			}
			preWindow = null;
		}
	}
    void OnDisable() {
        GameObject panDie = UIManager.instance.GetPanel("DieOverPanel");
        if(panDie != null && panDie.activeSelf)
        {
            // The else branch below also sets 1, so this die-over check only changes the result
            // when nut_pay_panel is open and the game was not paused at enable.
            Time.timeScale = 1f;
        }
        GameObject nutpan = UIManager.instance.GetPanel("nut_pay_panel");
        if (nutpan != null && nutpan.activeSelf)
        {
            NutPayPanel.self.effect.SetActive(true);
            
            if (isPause) { Time.timeScale = 0; }
        }
        else {
            Time.timeScale = 1f;
        }
    }
}
