using UnityEngine;
using LanbeRa;

/// <summary>
/// Starts purchases through the billing SDK. On a paid answer it grants what the pay point sells
/// (except pets, which the buyer's callback unlocks) and refreshes the panels that wait for it;
/// the callback, if any, always gets the answer.
/// </summary>
public class PaymentManager : TSingleton<PaymentManager>
{
    public delegate void PaymentCallback(ChargeID id, bool isSuccess, object data);

    // Nuts in the first (special price) ammo pack.
    const int FirstBulletNuts = 50;

    public void StartPayment(ChargeID id, PaymentCallback onResult, object data)
    {
        bool paid = PaymentSDK.getInstance().pay((int)id);
        Log.Info("payment {0}: {1}", id, paid ? "paid" : "unpaid");
        if (paid)
            Grant(id);
        if (onResult != null)
            onResult(id, paid, data);
    }

    void Grant(ChargeID id)
    {
        switch (id)
        {
            case ChargeID.Coins_10000:
                AddCurrency(UICurrencyType.Coin, 10000);
                return;
            case ChargeID.Diamond_120:
                AddCurrency(UICurrencyType.Diamond, ChargeConstant.Diamond_120);
                return;
            case ChargeID.Diamond_200:
                AddCurrency(UICurrencyType.Diamond, ChargeConstant.Diamond_200);
                return;
            case ChargeID.LevelUnLock:
                if (UnlockPanel.self != null)
                    UnlockPanel.self.payCallBack();
                return;
            case ChargeID.RoleRevive:
                if (PlayerControl.self != null)
                    PlayerControl.self.Resurrect();
                return;
            case ChargeID.FirstBulletGift:
                TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount += FirstBulletNuts;
                DataUtil.SetBool("FristBuybullet", true);
                return;
            case ChargeID.BulletGift:
                DataUtil.SetBool("Endlessbullet", true);
                return;
            case ChargeID.FirstPayGift:
                GameRecordUtil.SetInt("FirstPayGift", 100);
                return;
            case ChargeID.RoleAdd_Max:
                RaiseRole(GameRecordUtil.GetInt("RoleID"), ConfigManager.Instance.RoleMaxLevel);
                RefreshRolePanels();
                return;
            case ChargeID.AllRoleUnlock:
                for (int hero = 1; hero <= ConfigManager.Instance.RoleCount; hero++)
                    RaiseRole(hero, ConfigManager.Instance.RoleMaxLevel);
                RefreshRolePanels();
                RoleAllUnLockPanel panel = Object.FindObjectOfType(typeof(RoleAllUnLockPanel)) as RoleAllUnLockPanel;
                if (panel != null)
                    panel.AllRolesBuyCallback(true);
                return;
        }
        // A real-money hero (payType 3, payID = its charge) comes at the top level, as the gift
        // offers that sell it promise.
        foreach (HeroData hero in ConfigManager.Instance.GetHeroConfig().Values)
        {
            if (hero.payType == 3 && hero.payID == (int)id)
            {
                RaiseRole(hero.heroId, ConfigManager.Instance.RoleMaxLevel);
                RefreshRolePanels();
                return;
            }
        }
        GiftConfig petGift = ConfigManager.Instance.GetGiftConfig(GiftBagPanel.GiftType.PetAll);
        if (petGift != null && petGift.payID == (int)id)
        {
            for (int pet = 1; pet <= (int)GameDefine.StrongerType.all; pet++)
                if (Pet_Manager.GetPetLevel(pet) == 0)
                    Pet_Manager.SetPetLevel(pet, 1);
            return;
        }
        // RoleAdd2 and the ids after it buy one level each, from level 2 up to the top level.
        int step = (int)id - (int)ChargeID.RoleAdd2;
        if (step >= 0 && step <= ConfigManager.Instance.RoleMaxLevel - 3)
        {
            int roleId = GameRecordUtil.GetInt("RoleID");
            RaiseRole(roleId, GameRecordUtil.GetRoleLevel(roleId) + 1);
            RefreshRolePanels();
        }
    }

    void AddCurrency(UICurrencyType type, int count)
    {
        GameRecordUtil.AddCurrency(type, count, UICurrencyType.None);
        if (PublicMenuPanel.self != null)
            PublicMenuPanel.self.UpdateCurrencyCount();
    }

    static void RaiseRole(int heroId, int level)
    {
        level = Mathf.Min(level, ConfigManager.Instance.RoleMaxLevel);
        int cur = GameRecordUtil.GetRoleLevel(heroId);
        if (level > cur)
            GameRecordUtil.AddRoleLevel(heroId, level - cur);
    }

    static void RefreshRolePanels()
    {
        if (RoleRelatePanel.self != null)
            RoleRelatePanel.self.OnPaymentResult();
        if (DieUpdatePanel.self != null)
            DieUpdatePanel.self.OnPaymentResult();
    }
}
