/*
 * When anything enters the trigger it plays the effect at the saved effect volume, deactivates
 * this object so it cannot fire again, and counts one more secret room in the player stats.
 */
using UnityEngine;
using LanbeRa;

public class SecretRoom : MonoBehaviour
{
    public AudioClip effect;

    void OnTriggerEnter()
    {
        NGUITools.PlaySound(effect, GameRecordUtil.EffectVolumn);
        this.gameObject.SetActive(false);
        TSingleton<TmpRecordMgr>.Instance.playerStat.SecretRoom++;
    }
}
