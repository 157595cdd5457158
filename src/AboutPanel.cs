/*
 * Shows the about text from the payment SDK when the panel starts, and hides the panel with a
 * click sound on close or on Escape.
 */
using UnityEngine;
using LanbeRa;
public class AboutPanel : MonoBehaviour {
	public UILabel aboutInfo;
	void Start () {
		aboutInfo.text = PaymentSDK.getInstance().getAboutStr();
	}

	public void OnClose () {
        musicManager.self.onClickBtn();
		gameObject.SetActive(false);
	}
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			//if i hava redpack cant esc 
			if(HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
				return ;
            OnClose();
        }
    }
	
}
