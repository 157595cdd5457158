/*
 * A coin pickup that, when the player touches it, credits coins and score to the run and the saved
 * currency, refreshes the play panel and destroys itself. After an OnMagnet message it flies
 * toward the player each frame, and ResetState returns it to its Awake position.
 */
using UnityEngine;
using LanbeRa;

public class CoinControl : MonoBehaviour
{
    public AudioClip soundEffect;
    public eCoinType type;						//类型
    public int score;							//产生的分数

    bool isDeleted;
    float moveSpeed = 50;
    /// <summary>
    /// Set by OnMagnet and cleared by ResetState.
    /// </summary>
    bool isMaget;								//开启磁铁模式，硬币移动
    Vector3 startPosition;

    void Awake()
    {
        gameObject.layer = Layer.coinIndex;
        startPosition = transform.position;
    }

    void Update()
    {
        //移动
        if (isMaget)
        {
			// MoveTowards never overshoots, moving at most 50 units per second toward the player.
			transform.position = Vector3.MoveTowards(transform.position, PlayerControl.self.transform.position, Time.deltaTime * moveSpeed);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // isDeleted stops a second pickup, because Destroy takes effect only at the end of the
        // frame.
        if (null == ScoreManager.self ||other.gameObject !=PlayerControl.self.gameObject || isDeleted)
            return;
        int coin = 0;

        // A double-coin tool value of exactly 1 doubles the payout, for example a big coin giving
        // 20 instead of 10.
        int doubleMoney;
        if (GameRecordUtil.GetCurrency(UICurrencyType.Tools4_DoubleCoin) == 1)
        {
            doubleMoney = 2;
        }
        else
        {
            doubleMoney = 1;
        }
        // Types outside these three leave coin at 0 but still add score.
        switch (type)
        {
            case eCoinType.gold:
                ScoreManager.self.Create(1 * doubleMoney, eCoinType.gold);
                coin = 1 * doubleMoney;
                break;
            case eCoinType.silver:
                ScoreManager.self.Create(1 * doubleMoney, eCoinType.silver);
                coin = 1 * doubleMoney;
                break;
            case eCoinType.big_coin:
                ScoreManager.self.Create(10 * doubleMoney, eCoinType.gold);
                coin = 10 * doubleMoney;
                break;
        }
        NGUITools.PlaySound(soundEffect, GameRecordUtil.EffectVolumn);

	
		TSingleton<TmpRecordMgr>.Instance.playerStat.Coin += coin;
  		
		GameRecordUtil.AddCurrency(UICurrencyType.Coin, coin, UICurrencyType.None);
        TSingleton<TmpRecordMgr>.Instance.playerStat.Score += score;
        
        PlayPanel.self.isCoinUp = true;
        PlayPanel.self.UpdateUI();
        
        Destroy(gameObject);
		Destroy(gameObject.rigidbody);
        Destroy(gameObject.GetComponent<BoxCollider>());
        isDeleted = true;
    }

    public void ResetState()
    {
        // startPosition is captured in Awake, so a magnet-pulled coin returns to where it spawned.
        transform.position = startPosition;
        gameObject.SetActive(true);
        isMaget = false;
    }

    void OnMagnet()
    {
        isMaget = true;
    }
}
