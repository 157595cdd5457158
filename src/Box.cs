/*
 * Breakable, explodable and stone boxes react to player and explosion messages (head hit, landing
 * on top, rolling or spinning ball, nearby blast) and to hard landings after a fast fall. Every
 * entry point is guarded by isTriggered and funnels into OnTrigger, which credits the score and
 * starts the ExeOnTrigger coroutine. ExeOnTrigger chooses by BoxType what happens next: hiding,
 * effects and sound, prop drops, a countdown, a blast that sends OnExplode to nearby colliders,
 * and finally deactivation. ResetState, hooked to a resurrect point's resetAction, makes the box
 * usable again.
 */
using UnityEngine;
using System.Collections;
using LanbeRa;

/// <summary>
/// 箱子的行为，包括 砖块,石头,箱子 要求箱子上方和下方要有触发器碰撞体，碰撞层只接收玩家
/// </summary>
public class Box : MonoBehaviour {
    /// <summary>
    /// Added to the run's player score once per trigger, at the moment the trigger fires, even if
    /// the visible effect is delayed.
    /// </summary>
    public int score = 10;					//得分
    public BoxType type;					//盒子类型
    public GameObject explodeFx;			//爆炸效果
    public GameObject delayFX;				//延时爆炸效果
    public float explodeRadius;				//爆炸半径
    public LayerMask explodeLayer;			//将会被影响炸药的图层
    public float explodeDelay = 3;			//爆炸前的延迟时间
    public float explodeSpeed =1;			//帧动画播放速度
    public ExplodeType explodeType;			//爆炸类型
    public AudioClip directSound;
    public AudioClip countdownSound;
    public GameObject hideObject;			//触发后消失的物体
    [HideInNormalInspector]
    public GameObject[] props;				//原定掉落的道具
    /// <summary>
    /// ShowProp picks one entry at random and spawns that entry's count copies.
    /// </summary>
    public Prop[] prop;						//道具掉落列表（包括数量和种类，随机掉落）
    public float tweenDistance =1;			//tween移动距离
    public Vector3 propMovement;			//道具掉落位置偏移。分为初始位置和自身位移
	
	/// <summary>
	/// Set before any trigger coroutine starts and cleared only by ResetState, so each box triggers
	/// at most once per life.
	/// </summary>
	private bool isTriggered;				//是否已经被触发
	/// <summary>
	/// Latched by Update and cleared only by ResetState.
	/// </summary>
	private bool isFall;					//是否是从高处掉落下来的
	/// <summary>
	/// Only OnHead fetches this, so the pop-up tween in ShowProp plays only for boxes hit from
	/// below.
	/// </summary>
	private TweenPosition tweenPosition;	//tween 掉落位置
    
	/// <summary>
	/// Only a box that has already been flagged as falling fast explodes on contact, once. Resting
	/// boxes ignore collisions here.
	/// </summary>
	void OnCollisionEnter( Collision col )
	{
		if (isFall && !isTriggered) 
		{
			OnTrigger(0,TriggerType.explode);
		}
	}

    /// <summary>
    /// Stops watching once the box has triggered or is kinematic. A downward speed beyond 20, for
    /// example velocity.y of -25, sets isFall, and it stays set, so the next collision explodes the
    /// box even if it has slowed by then.
    /// </summary>
    void Update()
    {
        if (isTriggered || rigidbody.isKinematic)
            return;
        if (rigidbody.velocity.y < -20)
        {
            isFall = true;
        }
    }

    void OnHead(Vector3 point)
    {
        if (isTriggered)
            return;
		tweenPosition = GetComponent<TweenPosition>();
        // Passes explodeDelay as the delay, but only the explodable and bombStone paths read it.
        // There a value above 1 runs the tile countdown.
        OnTrigger(explodeDelay,TriggerType.head);
    }

    void OnGrounded()
    {
        // Stone-like types ignore being landed on. Every other type triggers and bounces the
        // player with a strength of 30.
        if (isTriggered || type == BoxType.headOnlyStone || type == BoxType.stone || type == BoxType.bombStone)
            return;
        OnTrigger(explodeDelay,TriggerType.step);
        PlayerControl.self.OnBounce(30);
    }

    void OnExplode()
    {
        // Treated as a stone-class blast, so default-type boxes also break.
        OnExplode(ExplodeType.stoneExplode);
    }

    void OnExplode(GameObject hitParitcle)
    {
        // The hit particle is ignored and the message is handled like the parameterless one.
        OnExplode(ExplodeType.stoneExplode); 
    }

    void OnExplode(ExplodeType et)
    {
        if (isTriggered)
            return;
        // Breakable, stone and random boxes trigger at once. Explodable and bomb stones wait 0.5
        // s, which is not above 1, so they skip the countdown before blowing up. Any other type,
        // such as headOnlyStone or unknow, breaks only when the incoming blast is stoneExplode.
        switch (type)
        {
            case BoxType.breakableBox:
                OnTrigger(0,TriggerType.explode );
                break;
            case BoxType.explodableBox:
                OnTrigger(0.5f,TriggerType.explode);
                break;
            case BoxType.stone:
                OnTrigger(0,TriggerType.explode);
                break;
            case BoxType.bombStone:
                OnTrigger(0.5f,TriggerType.explode);
                break;
            case BoxType.randomBox:
                OnTrigger(0, TriggerType.explode);
                break;
            default:
                if (et == ExplodeType.stoneExplode)
                    OnTrigger(0,TriggerType.explode);
                break;
        }

    }

    void OnRoundBall()
    {
        // Explodable and unknown boxes ignore the rolling ball, as OnSpinBall does.
        if (isTriggered ||type == BoxType.explodableBox ||type == BoxType.unknow)
            return;
        OnTrigger(0, TriggerType.roundBall);
    }

    void OnSpinBall()
    {
        if (isTriggered || type == BoxType.explodableBox || type == BoxType.unknow)
            return;
        OnTrigger(0, TriggerType.spinBall);
    }

    void OnTrigger(float delay, TriggerType _triggerType)
    {
        // Setting the flag before starting the coroutine makes further messages in the same frame
        // return early.
        isTriggered = true;
		TSingleton<TmpRecordMgr>.Instance.playerStat.Score += score;
        StartCoroutine(ExeOnTrigger(delay,_triggerType));
    }

    IEnumerator ExeOnTrigger(float delay, TriggerType _triggerType)
    {
        switch (type)
        {
            case BoxType.breakableBox:
				HideBox();
				ShowEffect();
				// The collider and renderer go off first so the player can pass at once. The props
				// then finish spawning before SetActive(false), because deactivating the object
				// would stop coroutines running on it.
				yield return StartCoroutine(ShowProp());	//道具掉落
				yield return 1;
				gameObject.SetActive(false);
                break;
            case BoxType.explodableBox:
                //注意:粒子倒计时界面效果主要改变size,size不是整数！碎片将受粒子半径影响！
		        hideObject.SetActive(false);
                // The range effect is parented to the box so it moves and is hidden with it until
                // it is destroyed after the blast.
                delayFX = Instantiate(Resources.Load("prefab/" + "baozhafanwei", typeof(GameObject)) as GameObject, transform.position, Quaternion.identity) as GameObject;

		        delayFX.transform.parent = transform;

                // With a delay above 1, for example explodeDelay 3, the countdown sound plays and
                // UpdateTiles steps the tiling down. Otherwise it just waits and plays the direct
                // blast sound.
                if (delay > 1)
                {
                    NGUITools.PlaySound(countdownSound, GameRecordUtil.EffectVolumn);

                    //爆炸倒计时
                    yield return StartCoroutine(UpdateTiles(delay)); 
                }
                else
                {
                    yield return new WaitForSeconds(delay);

                    //播爆炸音效
                    NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
                }


                //爆炸效果
                Instantiate(explodeFx, transform.position, Quaternion.identity);
                // Blasts neighbours only after the effect is spawned. The neighbours' own
                // isTriggered guards stop chains from bouncing back.
                CauseExplosion();
                yield return 1;

                // Removed one frame after the blast, just before the box deactivates.
                Destroy(delayFX);
                gameObject.SetActive(false);


                break;
            // A plain stone drops nothing and vanishes in the same frame as its effect.
            case BoxType.stone:
		        HideBox();
		        ShowEffect();
                gameObject.SetActive(false);
		        break;
            case BoxType.bombStone:
                //注意:粒子倒计时界面效果主要改变size,size不是整数！碎片将受粒子半径影响！
                
                delayFX = Instantiate(Resources.Load("prefab/" + "baozhafanwei", typeof(GameObject)) as GameObject, transform.position, Quaternion.identity) as GameObject;
                // Same sequence as explodableBox, except the particle start size is forced to 10
                // and hideObject is left shown.
                delayFX.GetComponent<ParticleSystem>().startSize = 10;

                delayFX.transform.parent = transform;

                if (delay > 1)
                {
                    NGUITools.PlaySound(countdownSound, GameRecordUtil.EffectVolumn);

                    //爆炸倒计时
                    yield return StartCoroutine(UpdateTiles(delay));
                }
                else
                {
                    yield return new WaitForSeconds(delay);

                    //播爆炸音效
                    NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
                }


                //爆炸效果
                Instantiate(explodeFx, transform.position, Quaternion.identity);
                CauseExplosion();
                yield return 1;

                Destroy(delayFX);
                gameObject.SetActive(false);
                break;
            // The box stays active after its props drop, and isTriggered keeps it from dropping
            // again until reset.
            case BoxType.headOnlyStone:
                hideObject.SetActive(false);
                yield return StartCoroutine(ShowProp());
                NGUITools.PlaySound(directSound, GameRecordUtil.EffectVolumn);
                break;
            case BoxType.randomBox:
                // Props drop before the effect plays, and the renderer stays on until
                // deactivation.
                yield return StartCoroutine(ShowProp());	//道具掉落
                ShowEffect();
                yield return 1;
                gameObject.SetActive(false);
                break;
            // Unknown and unlisted types simply disappear after one frame.
            case BoxType.unknow:
            default:
                yield return 1;
                gameObject.SetActive(false);
                break;
        }
        
    }

    void HideBox()
    {
        collider.enabled = false;
        renderer.enabled = false;
    }

    void ShowEffect()
    {
        Instantiate(explodeFx, transform.position, Quaternion.identity);
        NGUITools.PlaySound(directSound,GameRecordUtil.EffectVolumn);
    }

   
    void CauseExplosion()
    {
        // Only colliders on explodeLayer within explodeRadius are found. The box skips itself, and
        // DontRequireReceiver lets targets without an OnExplode handler be hit quietly.
        Collider[] Colliders = Physics.OverlapSphere(transform.position, explodeRadius, explodeLayer);
        if (Colliders.Length > 0)
        {
            for (int i = 0; i < Colliders.Length; i++)
            {
                if(Colliders[i].gameObject != gameObject)
                    Colliders[i].SendMessage("OnExplode", explodeType, SendMessageOptions.DontRequireReceiver);

            }
        }
    }

    IEnumerator ShowProp()
    {
        // A null or empty list drops nothing and skips the tween.
        if (prop == null || prop.Length == 0)
            yield break;

        //让礼物盒子弹出
        if (tweenPosition != null)
        {
            tweenPosition.worldSpace = true;
            tweenPosition.from = transform.position;
    	    tweenPosition.to = transform.position + Vector3.up*tweenDistance ;
            tweenPosition.enabled =true;
		    tweenPosition.PlayForward();
        }
   
        

        // The integer Range excludes its upper bound, so idx is 0 to Length-1. One copy of the
        // chosen entry is spawned per frame at the box position plus propMovement.
        int idx = Random.Range(0, prop.Length); 
        for (int i = 0; i < prop[idx].count; i++)
        {
            yield return 1;
            Vector3 dif = Random.onUnitSphere;
            dif.z = 0;
            GameObject go = Instantiate(prop[idx].prop, transform.position+propMovement, Quaternion.identity) as GameObject;
        }
    }
    /// <summary>
    /// Decrements first and passes the truncated value, then waits explodeSpeed. A length of 3
    /// shows 2, 1 and 0. A length of 2.5 shows 1, 0 and 0, since -0.5 truncates to 0, and ends once
    /// length is at or below 0.
    /// </summary>
    IEnumerator UpdateTiles(float length)
    {
        AnimateTexture at = transform.GetComponentInChildren<AnimateTexture>();
        while (length > 0)
        {
            length--;
            at.updateTiling((int)length);
            yield return new  WaitForSeconds(explodeSpeed);
        }
    }


    #region 重生重置处理
    /// <summary>
    /// Subscribes ResetState so the box is restored when the resurrect point fires its reset.
    /// </summary>
    void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }
	/// <summary>
	/// Restores visibility, isTriggered and isFall, but not the tween.
	/// </summary>
	public void ResetState()
	{
		collider.enabled = true;
		renderer.enabled = true;
		gameObject.SetActive (true);
		isTriggered = false;
		isFall = false;
		hideObject.SetActive (true);
	}
    #endregion
}

/// <summary>
/// One entry in the drop list: the prefab to spawn and how many copies.
/// </summary>
[System.Serializable]
public class Prop
{
    public GameObject prop;
    public int count;
}
