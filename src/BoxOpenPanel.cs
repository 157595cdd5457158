/*
 * Opens stored chests for coins. Start hands the animator and the parameter hashes to the
 * BoxControl beside the effect. A paid opening costs 50 coins, starts the opening animation and
 * lowers ChestNum, and a failed payment starts a coin purchase instead. Closing lets BoxControl
 * finish, updates the role panel's box button, then hides the panel after a short delay.
 */
using UnityEngine;
using System.Collections;

public class BoxOpenPanel : MonoBehaviour {

	public GameObject BoxEff;
	public UILabel BoxCount;
	public GameObject BuyOpen;
	public GameObject btnClose;

	private GameObject all;
	private Animator animators;
	//动画参数
	private int Open = Animator.StringToHash("open");
	private int Opening = Animator.StringToHash("opening");
	private int close = Animator.StringToHash("close");
	
	void Awake() {
		all = transform.FindChild("all").gameObject;
	}
	// Use this for initialization
	void Start () {
		animators = BoxEff.transform.parent.GetComponentInChildren<Animator>();

		BoxEff.transform.parent.GetComponent<BoxControl>().SetAni(BoxEff,animators,Opening,close);
	}
	
	void OnEnable() {
		BoxCount.text = "x"+GameRecordUtil.GetInt("ChestNum");
		all.transform.localScale = Vector3.one * 0.1f;
		TweenScale.Begin(all, 0.2f, Vector3.one);

		// animators is set in Start, which runs after the first OnEnable, so the close flag is
		// reset here only on later openings.
		if(animators != null)
			animators.SetBool(close, true);
	}
	
	void Update() {		

		// Hides the box effect once the animator is moving into its stand state.
		if(animators.GetNextAnimatorStateInfo(0).IsName("stand") && BoxEff.activeSelf){
			BoxEff.SetActive(false);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			//if i hava redpack cant esc 
			if(HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
				return ;
			OnClose();
		}
	}
	
	public void ClickOpenBox() {
        musicManager.self.onClickBtn();
		if (GameRecordUtil.CostCurrency(UICurrencyType.Coin, 50, UICurrencyType.BoxOpen)) {
			animators.SetBool(Opening, true);
			animators.SetBool(close, false);
			BoxCount.gameObject.SetActive(false);
			BuyOpen.SetActive(false);
			btnClose.SetActive(false);
			// The remaining count is read back from the label after the 'x'; for example, "x3" is
			// parsed as 3 and ChestNum is stored as 2.
			GameRecordUtil.SetInt("ChestNum",int.Parse(BoxCount.text.Split('x')[1])-1);
            PublicMenuPanel.self.UpdateCurrencyCount();
		}else {
			GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
		}
	}
	
	public void OnClose() {
        // BuyOpen is hidden while a box is opening, so closing does nothing until BoxClose shows
        // it again.
        if (!BuyOpen.activeSelf)
            return;
		BoxControl box = gameObject.transform.GetComponentsInChildren<BoxControl>(true)[0];
		box.BoxClose();
		GameObject rolePanel = UIManager.instance.GetPanel("Role_Panel");
		if(rolePanel!=null&&rolePanel.activeSelf){
			RoleRelatePanel rrpan = rolePanel.GetComponent<RoleRelatePanel>();
			int box_num = GameRecordUtil.GetInt("ChestNum");
			if(box_num<=0){
				rrpan.ToBox.SetActive(false);
			}else{
				rrpan.OnAdjustBoxPos();
				rrpan.ToBox.SetActive(true);
			}
		}

		// The panel is hidden after 0.2 seconds, and OnDisable stops this coroutine by name if the
		// panel goes inactive first.
		StartCoroutine("CloseDelay");
	}

	public void Refresh()
	{
		GameObject rolePanel = UIManager.instance.GetPanel("Role_Panel");
		if(rolePanel!=null&&rolePanel.activeSelf){
			RoleRelatePanel rrpan = rolePanel.GetComponent<RoleRelatePanel>();
			int box_num = GameRecordUtil.GetInt("ChestNum");
			if(box_num<=0){
				rrpan.ToBox.SetActive(false);
			}else{
				rrpan.OnAdjustBoxPos();
				rrpan.ToBox.SetActive(true);
			}
		}
		StartCoroutine("CloseDelay");
	}
	IEnumerator CloseDelay(){
		yield return new WaitForSeconds(0.2f);
		UIManager.instance.HidePanel("BoxOpenPanel", true);
	}

	void OnDisable() {
		StopCoroutine("CloseDelay");
	}
}
