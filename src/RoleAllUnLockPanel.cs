/*
 * Full-screen popup for the all-roles unlock purchase. It pauses the game with Time.timeScale
 * while open and scales itself in. On close it resumes time and restores whatever window opened
 * it, handling the die-over screen as a special case.
 */
using UnityEngine;
using LanbeRa;

public class RoleAllUnLockPanel : MonoBehaviour {

	public GameObject all;
    public GameObject preWindow;

	public void OnClose()
	{
		musicManager.self.onClickBtn();
		gameObject.SetActive(false);
        Time.timeScale = 1;

        // preWindow is set from outside, and only for the first close. It is cleared afterwards so
        // a second close does not reopen it.
        if (preWindow != null)
        {
            // A die-over window is not reactivated; DieOver3Panel is shown instead.
            if (preWindow.GetComponent<DieOverPanel>() != null)
            {
                UIManager.instance.ShowPanel("DieOver3Panel", 0);
            }
            else
            {
                preWindow.SetActive(true);
            }
            preWindow = null;
        }
	}

	void OnEnable() 
	{ 
         // Pauses gameplay until OnClose sets the time scale back to 1.
         Time.timeScale = 0;
         all.transform.localScale = 0.15f * Vector3.one;
         TweenScale.Begin(all, 0.5f, Vector3.one);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
        {
			// Escape is ignored while the HongBao dialog is visible, so the key does not close
			// this popup from under it.
			if(HongBaoDialog.Instance!=null && HongBaoDialog.Instance.gameObject.activeSelf)
				return;
			
            OnClose();
		}
	}

	public void OnBuy()
    {
        PayAllHerosLevelUp();
    }

    private void PayAllHerosLevelUp()
    {
        musicManager.self.onClickBtn();

        // Both callback arguments are null, so this call does not close the panel itself.
        TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.AllRoleUnlock, null, null);
    }

    /// <summary>
    /// Closes the popup whatever isSuccess says.
    /// </summary>
    public void AllRolesBuyCallback(bool isSuccess = true)
    {
        OnClose();
    }
}
