using UnityEngine;

/// <summary>
/// Chest opening after a level ("game_BoxOpen"), beside BoxControl as in BoxOpenPanel: a saved
/// chest opens for 50 coins; when BoxControl has granted the prizes, or on skip, OnJump leaves
/// for the next after-level popup.
/// </summary>
public class GameBoxOpen : MonoBehaviour {
	public GameObject BoxEff;
	public GameObject BuyOpen;
	private Animator animators;
	private int opening = Animator.StringToHash("opening");
	private int close = Animator.StringToHash("close");

	void Start() {
		animators = BoxEff.transform.parent.GetComponentInChildren<Animator>();
		BoxEff.transform.parent.GetComponent<BoxControl>().SetAni(BoxEff, animators, opening, close);
	}
	public void ClickOpenBox() {
		musicManager.self.onClickBtn();
		int chests = GameRecordUtil.GetInt("ChestNum");
		if (chests <= 0) {
			OnJump();
		} else if (GameRecordUtil.CostCurrency(UICurrencyType.Coin, 50, UICurrencyType.BoxOpen)) {
			GameRecordUtil.SetInt("ChestNum", chests - 1);
			BuyOpen.SetActive(false);
			animators.SetBool(opening, true);
			animators.SetBool(close, false);
		} else {
			GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
		}
	}
	public void OnJump() {
		if (!BuyOpen.activeSelf)
			return;
		UIManager.instance.HidePanel("game_BoxOpen", false);
		if (GameCompletePanel.self != null)
			GameCompletePanel.self.ExecuteNext();
	}
}
