/*
 * Gift offer panel that shows one of two role displays, chosen by the config's payID, and plays
 * its entry animation. Create shows the panel through UIManager and initialises it. Closing the
 * panel, or a successful payment, hides it and calls GameCompletePanel.ExecuteNext, so the
 * completion flow carries on.
 */
using UnityEngine;
using LanbeRa;

public class RoleGiftPanel : MonoBehaviour {
    public UISprite roleSpr;
    public GameObject roleXD_SX;
    public GameObject roleXE_JJ;
    SuggestsConfig currentConfig;
    Animator animator;

    public static void Create(SuggestsConfig config)
    {
        GameObject panel = UIManager.instance.ShowPanel("RoleGiftPanel", 0);
        RoleGiftPanel self = panel.GetComponent<RoleGiftPanel>();
        self.Init(config);
    }

    public void Init(SuggestsConfig config)
    {
        currentConfig = config;
        roleSpr.spriteName = config.icon;

        // payID 33 selects the roleXD_SX display; every other value selects roleXE_JJ. The
        // animator is taken from whichever one is active.
        if (config.payID == 33)
        {
            roleXD_SX.SetActive(true);
            roleXE_JJ.SetActive(false);
            animator = roleXD_SX.GetComponentInChildren<Animator>();
        }
        else
        {
            roleXD_SX.SetActive(false);
            roleXE_JJ.SetActive(true);
            animator = roleXE_JJ.GetComponentInChildren<Animator>();
        }

        animator.SetBool(Animator.StringToHash("comein"), true);

        // Invoke finds the method by its name string, so renaming HideComeIn breaks the call
        // without a compile error. After 0.1 seconds the "comein" flag is cleared, leaving it set
        // only briefly.
        Invoke("HideComeIn", 0.1f);
    }

    private void HideComeIn()
    {
        animator.SetBool(Animator.StringToHash("comein"), false);
    }


    public void OnClose()
    {
        UIManager.instance.HidePanel("RoleGiftPanel", false);
        GameCompletePanel.self.ExecuteNext();
    }

    public void OnBuy()
    {
        TSingleton<PaymentManager>.Instance.StartPayment(
                    (ChargeID)currentConfig.payID,
                    PayCallBack,
                    null
                    );
    }

    private void PayCallBack(ChargeID chargeId, bool isSuccess, object data)
    {
        // A failed payment keeps the panel open so the player can retry or close it.
        if (!isSuccess)
            return;
        OnClose();
    }
}
