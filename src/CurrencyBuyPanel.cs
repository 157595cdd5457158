/*
 * Shows the diamond balance, scales its centre group in on enable, and closes on Escape unless a
 * red packet dialog or the CurrencyBuyPanel_2 panel is active.
 */
using UnityEngine;

public class CurrencyBuyPanel : MonoBehaviour {
	public static CurrencyBuyPanel self;

	public UILabel CurDiam;
	public UILabel ChangeLabel;
	public UILabel PhysicLabel;
	public UILabel CountDown;

    public GameObject countparent;
	private GameObject all;

    void Awake() {
        self = this;
		all = transform.FindChild("center").gameObject;
    }

    // Use this for initialization
    void Start () {
	}
	
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			//if i hava redpack cant esc 
			if(HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
				return ;
			GameObject successPan = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
			// Escape is left to CurrencyBuyPanel_2 while it is open, so a single press does not
			// close both panels.
			if(!(successPan!=null && successPan.activeSelf)){
				OnClose();
			}
		}
        
        // countparent is switched on again every frame, so anything that hides it is undone on the
        // next Update.
        countparent.SetActive(true);
	}
    public void UpdateCount(){
		CurDiam.text = "x"+GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
    }
    void OnEnable() {
        UpdateCount();
		all.transform.localScale = Vector3.one * 0.1f;
		TweenScale.Begin(all, 0.25f, Vector3.one);
    }
	public void ClickBuy(){
	}
	public void OnClose() {
		gameObject.SetActive(false);
    }
}
