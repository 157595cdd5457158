/*
 * Runs one enemy's life in FixedUpdate: patrol walking along direction, chasing once the player
 * enters watchRadius, optional ranged or melee attacks, knockback, a hurt flash and a timed death.
 * Hits arrive through OnHit, OnStepHit, OnExplode and the spin-ball messages. Each one that lands
 * costs one hp and opens a hurtTime window that blocks further hits. OnDead scores the kill and
 * disables the triggers. FixedUpdate then hides the body once the death animation is far enough
 * along, calls CreateBigCoin, and destroys the object when deadFadeTime runs out. ResetState
 * restores the start state for reuse.
 */
using UnityEngine;
using LitJson;
using System;

[RequireComponent(typeof(Collider))]
public class Monster : MonoBehaviour
{
	public int maxHP = 100;
	private int hp;
	public float force;
	public int direction = 1;
    /// <summary>
    /// OnHit sets this to 0 to start a knockback; it counts up to backTime and is then parked at
    /// float.MinValue.
    /// </summary>
    private float curBackTime;
	public float backTime;
	public float deadFadeTime = 10;
	public int score = 10;
	public Vector3 backAddForce;
	public bool doTurn;
    public bool isAttack;
    private bool isDead;
    public Collider trigger;
    public Collider triggerAttack;
    public GameObject monster;
	public GameObject effect;
	public Transform effectPivotTrans;
	public AudioClip deadClip;
	public AudioClip hurtClip;
	public AudioClip headHitClip;
    public AudioClip effectClip;
    public AudioClip walkClip;
    /// <summary>
    /// 0 means the model is rotated 180° for direction -1, and 1 means it faces direction 1; values
    /// between mean a turn is in progress.
    /// </summary>
    private float turnTime = 0;
	private Animator animator;
	private Vector3 startPosition;

    public bool doChase;
    public int bounceForce = 30;
    public float watchRadius = 5;
    /// <summary>
    /// Counts down every physics step, and hits are ignored while it is positive; starting at 2, a
    /// new monster cannot be hit for about its first two seconds.
    /// </summary>
    private float hurtTime = 2;
    public float hurtLastTime = 5;
    public float hurtflashStopTime;
    public float hurtflashFadeTime = 0.2f;
    private bool isHurt = false;
    private bool isFind;
    public Vector3 huetBackVec = new Vector3(10, 0, 0);
    public GameObject[] bodys;

    /// <summary>
    /// Parameter and state hashes are computed once per instance, so animator calls need no string
    /// lookups.
    /// </summary>
    private readonly int hitLeftHash = Animator.StringToHash("IsHitLeft");
    private readonly int hitRightHash = Animator.StringToHash("IsHitRight");
    private readonly int hurtHash = Animator.StringToHash("IsHurt");
    private readonly int deadHash = Animator.StringToHash("IsDead");
    private readonly int directionHash = Animator.StringToHash("Direction");
    private readonly int walkHash = Animator.StringToHash("Base Layer.Walk");
    private readonly int hurtStateHash = Animator.StringToHash("Base Layer.Hurt");
    private readonly int attackHash = Animator.StringToHash("Base Layer.Attack");
    private readonly int idleHash = Animator.StringToHash("Base Layer.Idle");


    public bool isShootMonster;
    public float attackRange = 10;

    public float shootCD;
    float mShootCD;
    public float startAttackTime;
    float mStartAttTime;

    /// <summary>
    /// The facing when an attack starts, handed to the bullet, so its travel direction follows that
    /// facing even if direction changes before Shoot.
    /// </summary>
    int mAttackDir = 1;
    public Vector3 shootSwift;
    public Vector3 shootDirection;
    public float shootForce;
    public AudioClip shootSound;
    /// <summary>
    /// Shared by every monster: when false, no monster applies patrol walking velocity, though
    /// chasing toward a found player ignores it.
    /// </summary>
    public static bool isCanWalk = true;

    public GameObject shootPrefab;
    public bool dropBigCoin = false;
    public GameObject hitPoint;

    void Awake()
	{
        animator = GetComponentInChildren<Animator>();

        startPosition = transform.position;
        // A centre of mass three units below the origin makes the rigidbody hard to tip over.
        GetComponent<Rigidbody>().centerOfMass = Vector3.down*3;
        isFind = false;

		// The looping walk sound starts only if the effect volume is above zero at spawn.
		if (walkClip != null && GameRecordUtil.EffectVolumn > 0)
		{
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().clip = walkClip;
			GetComponent<AudioSource>().Play();
		}

        hp = maxHP;

        isAttack = false;
    }

    bool isInTurning()
    {
        // A turn counts as finished only when turnTime is within 1e-6 of the end that matches
        // direction; because it approaches by lerp, this can take many steps.
        if ((direction == 1 && Mathf.Abs(turnTime - 1) < 0.000001f)
            || (direction == -1 && Mathf.Abs(turnTime) < 0.000001f))  
        {
            return false;
        }
        return true;
    }

    void FixedUpdate()
	{
        // The attack logic runs only for shooting monsters whose trigger is still enabled and
        // whose hp is above zero.
        if (isShootMonster && trigger.enabled && hp > 0)
        {
            if (PlayerControl.self && Mathf.Abs(PlayerControl.self.transform.position.x - transform.position.x) < attackRange && !isHurt)
            {
                // A non-negative product means the player is on the side the monster faces; for
                // example, a player 3 to the left (-3) with direction -1 gives 3.
                if ((PlayerControl.self.transform.position.x - transform.position.x) * direction >= 0)
                {
                    if (mShootCD <= 0)
                    {
                        OnAttack();
                        mStartAttTime = startAttackTime;
                        mShootCD = shootCD;
                    }
                }
                else if (!isInTurning())
                {
                    isAttack = false;
                    animator.Play(walkHash);
                    doChase = false;
                    OnTurn();
                }
            }
            else if (isAttack)
            {
                isAttack = false;
                animator.Play(walkHash);
                doChase = false;
            }
        }

		if (GameState.state == eGameState.mission_complete)
		{
			gameObject.SetActive(false);
		}

		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

		// A disabled trigger means the monster is dying, so the death sequence runs and all
		// movement is skipped.
		if (!trigger.enabled)
		{
			if (stateInfo.IsTag("Dead") || isDead)
			{
				if (stateInfo.normalizedTime > 0.8f)
				{
					monster.SetActive(false);
					CreateBigCoin();
					if (effect)
					{
						effect.transform.position = effectPivotTrans.position;
						effect.SetActive(true);
					}
				}
			}

			// deadFadeTime counts down from the moment the trigger is disabled; ResetState puts it
			// back to 10.
			deadFadeTime -= Time.deltaTime;
			if (deadFadeTime < 0)
			{
				Destroy(gameObject);
			}

			return;
		}
		
		CheckPlayer();

        // Knockback takes priority over walking: the x speed eases toward 0 as curBackTime nears
        // backTime, while y loses a further 9.8 per second on top of the rigidbody's own motion.
        if (curBackTime >= 0 && backTime > 0)
        {
            curBackTime += Time.deltaTime;
            float xv = Mathf.Lerp(GetComponent<Rigidbody>().velocity.x, 0, curBackTime / backTime);
            float yv = GetComponent<Rigidbody>().velocity.y - 9.8f * Time.deltaTime;
            GetComponent<Rigidbody>().velocity = new Vector3(xv, yv, 0);
            if (curBackTime >= backTime)
            {
                // Parked so the >= 0 test fails until OnHit resets it to 0.
                curBackTime = float.MinValue;
            }
        }
        else if (doChase && !isHurt)
        {
            if (isFind && stateInfo.nameHash == walkHash && !isAttack)
            {
                Vector3 dir = PlayerControl.self.transform.position - transform.position;
                dir.z = 0;
                dir.Normalize();
                // A chaser steers straight at the player in the x-y plane, and its speed is force
                // times the step time.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 5);
                GetComponent<Rigidbody>().velocity = dir * force * Time.deltaTime;
            }
            else if (stateInfo.nameHash == walkHash && isCanWalk && !isAttack)
            {
                // Until the player is found, a chasing monster patrols like any other.
                GetComponent<Rigidbody>().velocity = new Vector3(direction * force * Time.deltaTime, GetComponent<Rigidbody>().velocity.y, 0);
            }
        }
        else if (stateInfo.nameHash == walkHash && isCanWalk && !isAttack)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(direction * force * Time.deltaTime, GetComponent<Rigidbody>().velocity.y, 0);
        }

        hurtTime -= Time.deltaTime;
        // Hurt flash: hurtflashStopTime cycles from hurtflashFadeTime down to -hurtflashFadeTime,
        // and the bodies show while it is positive; with 0.2 that gives 0.2 s visible, then 0.2 s
        // hidden.
        if (isHurt && hurtTime > 0)
        {
            hurtflashStopTime -= Time.deltaTime;
            if (hurtflashStopTime < -hurtflashFadeTime)
            {
                hurtflashStopTime = hurtflashFadeTime;
            }
            OnFlash(hurtflashStopTime>0 ? true : false);
        }
        else
        {
            // Outside the hurt window the bodies are forced visible and isHurt is cleared.
            OnFlash(true);
            isHurt = false;
        }

		// A monster at 0 hp whose trigger is still on, during the delayed death from OnHit, stops
		// turning and attacking here.
		if (hp <= 0)
		{
			return;
		}

		if (doTurn)
		{
			turnTime = Mathf.Clamp(turnTime, 0, 1);
			// The model's yaw goes from 180° at turnTime 0 to 0° at 1, closing the gap to the
			// target end by a factor of 5×dt each step.
			animator.transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(180, 0, turnTime), 0);
			turnTime = Mathf.Lerp(turnTime, direction == 1? 1 : 0, Time.deltaTime * 5);
		}

        mShootCD -= Time.deltaTime;
        // The cooldown is held at zero so the mShootCD <= 0 test fires as soon as it expires.
        if (mShootCD < 0) mShootCD = 0;
        if(isAttack && isShootMonster)
        {
            // The shot comes startAttackTime after the attack starts; float.MaxValue then blocks a
            // second shot until the next attack start resets the timer.
            mStartAttTime -= Time.deltaTime;
            if (mStartAttTime < 0)
            {
                Shoot();
                mStartAttTime = float.MaxValue;
            }
        }
    }
    
    void CheckPlayer()
    {
        if (!doChase || isFind) 
            return;

        // Layer.player is used as the layer mask; detection is one-way, and isFind is never
        // cleared here or in ResetState.
        Collider[] colliders = Physics.OverlapSphere(transform.position, watchRadius, Layer.player);
        if (colliders.Length > 0)
        {
            isFind = true;
        }
    }

	void OnTriggerEnter(Collider other)
	{
		// Turn triggers flip only patrolling monsters; chasers ignore them.
		if (!doChase && other.gameObject.layer == Layer.TurnTriggerIndex)
		{
			OnTurn();
		}
	}

	public void OnTurn()
	{
		direction = direction == 1 ? -1 : 1;
	}

	public void OnReset()
	{
		animator.Play(walkHash);
		isAttack = false;
	}

    public void OnHit()
	{
		if (!trigger.enabled)
			return;
        // hurtTime also serves as hit protection: a hit lands only after the previous hurt window
        // has run out.
        if (hurtTime > 0)
            return;
        
		hp--;

        hurtTime = hurtLastTime;
        isHurt = true;
        //重置击退状态   
        curBackTime = 0;
        // The push velocity's x is backAddForce.x times the player's Direction value, and its y is
        // backAddForce.y.
        GetComponent<Rigidbody>().velocity = new Vector3(PlayerControl.self.Direction * backAddForce.x, backAddForce.y, 0);

        if (hp <= 0)
        {
            triggerAttack.enabled = false;
            // The killing blow lets part of the knockback play first: the hit animation and OnDead
            // run after 0.25 × backTime seconds, so a backTime of 0.4 waits 0.1 s.
            BackgroundWorker.Instance.Play(Mathf.Max(0.25f * backTime), delegate {
                if (direction == 1)
                {
                    animator.SetBool(hitLeftHash, true);
                }
                else
                {
                    animator.SetBool(hitRightHash, true);
                }

                GameTools.PlayEff(GetComponent<AudioSource>(), effectClip);
                // Passing true skips the dead flag and death sound in OnDead, so the hit animation
                // stays in place.
                OnDead(true);
            });
        }
    }

    void OnRoundBall()
    {
        OnSpinBall();
    }

    void OnSpinBall()
    {
        if (!trigger.enabled)
            return;

        OnHit();
    }

    public void OnExplode()
    {
        OnExplode((GameObject)null);
    }

    public void OnExplode(ExplodeType et)
    {
        OnExplode((GameObject)null);
    }

    public void OnExplode(GameObject hitParitcle)
    {
        OnHit();
        // The hit is applied in every case; a particle is spawned only when both a prefab and a
        // hitPoint anchor exist.
        if (hitParitcle != null && hitPoint != null)
            GameObject.Instantiate(hitParitcle, hitPoint.transform.position, Quaternion.identity);
    }

    public void OnThrowHit()
    {
        OnStepHit(false);
    }

    public void OnAttack()
    {
        // The attack state is replayed only if it is not already current, so a running attack
        // animation does not restart.
        if (animator.GetCurrentAnimatorStateInfo(0).nameHash != attackHash)
        {
            animator.Play(attackHash);
        }
        isAttack = true;
        doChase = true;

        mAttackDir = direction;
    }

    public void EndAttack()
    {
        isAttack = false;
        animator.Play(walkHash);
        doChase = false;
    }

    public void OnStepHit(bool isStep = true)
	{
		// Unlike OnHit, a step or throw gives no knockback; it plays the hurt animation and sound
		// instead and kills at once rather than after a delay.
		if (!trigger.enabled || hurtTime > 0) 
			return;
		
		hp--;

		if (hp > 0)
		{

			animator.SetBool(hurtHash, true);
            hurtTime = hurtLastTime;
            isHurt = true;

			GameTools.PlayEff(GetComponent<AudioSource>(), hurtClip);
		}
		else
		{
            triggerAttack.enabled = false;
            OnDead(false);
		}

		// Only a real stomp bounces the player; OnThrowHit passes false to skip this.
		if (isStep)
		{
			PlayerControl.self.ApplyStep();
			PlayerControl.self.OnBounce(bounceForce);
		}
	}

    public void OnFlash(bool visible)
    {
        // Null entries in bodys are skipped.
        for (int i = 0; i < bodys.Length; i++)
        {
            if (null != bodys[i])
            {
                bodys[i].SetActive(visible);
            }
        }
    }

    public void OnFallBack()
    {
    }

	public void OnHeadHit()
	{
		// Launches the monster upward at bounceForce while keeping its horizontal and depth speed.
		GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, bounceForce, GetComponent<Rigidbody>().velocity.z);

		GameTools.PlayEff(GetComponent<AudioSource>(), headHitClip);
	}

    public void OnDead(bool isDirectDie)
    {
        // Disabling the trigger is what switches FixedUpdate to its dying branch on the next step;
        // colliders and physics are frozen with it.
        trigger.enabled = false;
        GetComponent<Collider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;

        //拾取魂量
        PlayerConfig config = ConfigManager.Instance.GetConfig<PlayerConfig>("Player");
        TmpRecordMgr.Instance.playerStat.Score += score;
        TmpRecordMgr.Instance.playerStat.Enemy += 1;
        TmpRecordMgr.Instance.playerStat.Soul += 1;
        PlayerControl.self.comboCount += 1;
        // The combo sound index is clamped: with 4 sounds, a combo of 7 plays the last one, at
        // index 3.
        GameTools.PlayEff(GetComponent<AudioSource>(), config.comboSounds[Mathf.Clamp(PlayerControl.self.comboCount, 0, config.comboSounds.Length - 1)]);

        if (!isDirectDie)
        {
            animator.SetBool(deadHash, true);

            GameTools.PlayEff(GetComponent<AudioSource>(), deadClip);
        }
        PlayPanel.self.attackEffect.SetActive(false);
        // isDead is set half a second later, so the fade branch can hide the body even when no
        // Dead-tagged animation plays, as on the direct-death path.
        BackgroundWorker.Instance.Play(0.5f, delegate
        {
            isDead = true;
        });
    }

    void CreateBigCoin()
    {
        if (!dropBigCoin)
            return;

        MonsterConfig config = ConfigManager.Instance.GetConfig<MonsterConfig>("MonsterConfig");
        // The coin appears at the monster's position plus the config's bigCoinShift and is
        // activated explicitly.
        GameObject bigCoin = (GameObject)GameObject.Instantiate(config.bigCoin,
            transform.position + config.bigCoinShift,
            Quaternion.identity);
        bigCoin.SetActive(true);
    }

    public void ResetState()
    {
        // Position, hp, colliders, physics, the death flag and the body child are all restored so
        // the object can be reused.
        transform.position = startPosition;
        gameObject.SetActive(true);
        monster.SetActive(true);
        hp = maxHP;

        animator.SetBool(deadHash, false);
        animator.Play(walkHash);

        trigger.enabled = true;
        triggerAttack.enabled = true;
        GetComponent<Collider>().enabled = true;
        GetComponent<Rigidbody>().isKinematic = false;
        deadFadeTime = 10;

        isDead = false;
    }

    ///////////////////打表
    public void SetHp(int value)
    {
        // Sets both max and current hp, so it also fully heals.
        maxHP = value;
        hp = maxHP;
    }

    public void Shoot()
    {
        if (shootPrefab != null)
        {
            // The spawn offset's x is mirrored by facing: shootSwift (1,2,0) with direction -1
            // spawns the bullet at (-1,2,0) from the monster.
            Vector3 tmpSwift = shootSwift;
            tmpSwift.x *= direction;
            GameObject go;
            go = (GameObject)GameObject.Instantiate(shootPrefab, transform.position + tmpSwift, shootPrefab.transform.rotation);
            go.GetComponent<MonsterBullet>().SetMdir(mAttackDir);

            // Facing left also turns the bullet 180° about y.
            if(direction < 0)
                go.transform.eulerAngles += new Vector3(0, 180, 0);

            // Bullets with no rigidbody or a kinematic one get no launch velocity, and in that
            // case the shoot sound is not played.
            if (null != go.GetComponent<Rigidbody>() && !go.GetComponent<Rigidbody>().isKinematic)
            {
                Vector3 tmpShootDir = shootDirection * shootForce;
                tmpShootDir.x *= direction;
                go.GetComponent<Rigidbody>().velocity = tmpShootDir;
                GameTools.PlayEff(GetComponent<AudioSource>(), shootSound);
            }
        }
        else
        {
            // Without a prefab, the attack is a melee check: the player must be within attackRange
            // on x, less than 3 units away on y, and in front.
            if (Mathf.Abs(PlayerControl.self.transform.position.x - transform.position.x) < attackRange)
            {
                if (Mathf.Abs(PlayerControl.self.transform.position.y - transform.position.y) < 3)
                {
                    if ((PlayerControl.self.transform.position.x - transform.position.x) * direction >= 0)
                    {
                        PlayerControl.self.OnHurt(direction);
                    }
                }
            }
        }
    }
}
