/*
 * Drives a walking boss each physics step. It applies knockback decay or walk velocity from the
 * animator state, and turns toward the player or away from walls and turn triggers. It probes a
 * sphere ahead of it to start attacks, runs the attack and invincibility cooldown, and summons at
 * an interval. Turns go through the animator's direction integer: OnTurn sets it and ExeTurn
 * clears it a frame later, unless directTurn rotates animatorTrans directly. While the stored
 * guide flags are set, attacks and generation are held back, and the first hit before isStartLogic
 * ends the guide phase.
 */
using UnityEngine;
using System.Collections;

public class Boss01 : BossBase {
	
	static public Boss01 self;
	public float watchDistance = 10;
	public float watchRadius = 4; //与 Prefabs/Boss 中的weapon相对应
	public float eyeRadius = 20;
	public bool doAttack = false;
	[SerializeField]
	float checkTime = 0;
	public bool doSummon = false;
	public float summonInterval = 10;
	[SerializeField]
	float summonTime = 0;
	public AudioClip summonClip;
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start ();
		if(direction == (int)E_Face.Left) //-1
		{
			animator.SetInteger(directionHash, direction);
			StartCoroutine(ExeTurn() );
		}
		self = this;
	}
	
	public override void OnFixedUpdate () 
	{
		base.OnFixedUpdate ();
		
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		
		//被攻击后停拍
		if(curBackTime >= 0 && backTime > 0)
		{
			// Knockback: the fraction curBackTime/backTime pulls horizontal velocity toward zero,
			// e.g. backTime 0.5 at curBackTime 0.25 halves it, while gravity is added by hand;
			// float.MinValue ends it until curBackTime is made non-negative again.
			curBackTime += Time.deltaTime;
			//Mathf.Lerp
			float x = Mathf.Lerp(rigidbody.velocity.x, 0, curBackTime / backTime);
			float y = rigidbody.velocity.y - 9.8f * Time.deltaTime;
			rigidbody.velocity = new Vector3(x, y, 0);
			if( curBackTime >= backTime)
			{
				curBackTime = float.MinValue;
			}
		}
		else//正常状态下
		{
			if(stateInfo.nameHash == walkHash)
			{
				// The new AI stops advancing while an attack plays or the player is in view; speed
				// is direction*force*deltaTime, so force 500 at a 0.02 step gives 10 units per
				// second.
				if(!isNewAI || !IsInAttackState() )
				{
					GameTools.Play( audio, walkClip);
					if( !rigidbody.isKinematic )
					{
						if( !isNewAI || !isPlayerInView)
						{
							rigidbody.velocity = new Vector3(direction * force * Time.deltaTime, rigidbody.velocity.y, 0);
						}
					}
				}
				else
				{
					if( !rigidbody.isKinematic )
					{
						rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
					}
				}
			}
			else
			{
				if( !rigidbody.isKinematic )
				{
					rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
				}
			}
		}
		if(att.hp <= 0) return;
		
		if(directTurn) //boss01主角特有转身RotationTarget机制
		{
			// turnTime 1 maps to 0 degrees (facing right) and 0 to 180; at 5 per second a full
			// turn takes 0.2 seconds.
			turnTime = Mathf.Clamp(turnTime, 0.0f, 1.0f);
			animatorTrans.localRotation = Quaternion.Euler(0, Mathf.Lerp(180.0f, 0.0f, turnTime), 0);
			turnTime = Mathf.MoveTowards(turnTime, direction == (int)E_Face.Right ? 1 : 0, Time.deltaTime * 5);
		}
		
		OnWatch();
		
		//如果是新AI，当主角在视野内，就刻出一次攻击
		Collider[] cols = Physics.OverlapSphere(tr.position + Vector3.right*watchDistance*direction,watchRadius,Layer.player);
		// The probe sits watchDistance ahead; with 10, radius 4 and facing left it covers 14 to 6
		// units left of the boss.
		if(cols.Length>0)
		{
			isPlayerInView = true;
			bool started = false;
			if(doAttack)
			{
				started = StartAttack();
			}
			if(isNewAI && !started && stateInfo.nameHash != idleHash && stateInfo.nameHash != comeHash && !IsInAttackState() )
			{
				animator.Play(idleHash);
			}
		}
		else
		{
			isPlayerInView = false;
			if(isNewAI && stateInfo.nameHash != walkHash && stateInfo.nameHash != comeHash && !IsInAttackState() )
			{
				animator.Play (walkHash);
			}
		}
		////////////////////
		if(doAttack)
		{
			CheckState();
		}
		CheckCapsule();
		////////////////////
		summonTime -= Time.deltaTime;
		// summonTime keeps counting down even while doSummon is off, so the first enabled step
		// summons at once.
		if(doSummon && summonTime<0)
		{
			summonTime = summonInterval;
			HandleSummon();
		}
	}
	
	//远程视野探测 与PlayerControl构成静态引用关系
	void OnWatch()
	{
		if(checkTime > 0)
		{
			checkTime -= Time.deltaTime;
			return;
		}
		checkTime = 3;
		//判断是否转身
		if(PlayerControl.self)
		{
			// Turns only for a player within eyeRadius horizontally and behind the boss while it
			// isn't hurt-flashing: facing right (1) with the player 5 units left gives -5 < 0.
			if(Mathf.Abs(PlayerControl.self.transform.position.x - transform.position.x) < eyeRadius && hurtFlashTime < 0)
			{
				if(((PlayerControl.self.transform.position.x - transform.position.x) * direction) < 0)
				{
					OnTurn();
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == Layer.TurnTriggerIndex)
		{
			OnTurn();
		}
		else if(other.gameObject.CompareTag("Jump"))
		{
			HandleJump();
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.CompareTag("Wall"))
		{
			float dis_limit = bossCollider.radius;
			foreach(ContactPoint con in col.contacts)
			{
				float dis = (con.point - tr.position).magnitude;
				if( dis > dis_limit)
				{
					// Only a boss walking into the wall turns; OnTurn flips the direction away
					// from it, so further contacts leave it facing away.
					if((con.point.x - tr.position.x) * direction > 0)
					{
						OnTurn();
					}
				}
			}
		}
	}
	
	
	public void OnTurn()
	{
		//用AnimatorController 驱动Boss1的转身
		if(animator.GetInteger(directionHash) != 0 )
		{
			// A pulse not yet cleared by ExeTurn drops further requests, so several triggers in
			// one frame flip direction once.
			return;
		}
		direction = direction == (int)E_Face.Right ? (int)E_Face.Left : (int)E_Face.Right;//在PlayerControl里也有
		/////////////////////////////////////
		if(!directTurn)//Boss02
		{
			animator.SetInteger(directionHash, direction);
			StartCoroutine(ExeTurn() );
		}
		////////////////////
	}
	//通过协程的方式使动画回归idle状态，避免持续的turn
	IEnumerator ExeTurn()
	{
		// Yielding a plain value waits one frame, so the animator sees the direction value for
		// exactly that frame.
		yield return 1;
		animator.SetInteger(directionHash, 0);
	}
	
	void OnDrawGizmos()
	{
		if(doAttack)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position + Vector3.right*watchDistance*direction,watchRadius);
		}
	}
	
	///////////////
	
	//每次离开攻击状态后进入一个他想要占取第一次机会的保护周期 attackFadeTime
	void CheckState()
	{
		// Stage one: when attackFadeTime expires, the flag hides, attackOver fires and
		// invincibleFadeTime loads from att. Stage two: when that expires, canAttack is set and
		// the flag shows. Each stage runs once per isAttackFade/isInvincibleFade pass.
		if(canAttack)
		{
			return;
		}
		attackFadeTime -= Time.deltaTime;
		invincibleFadeTime -= Time.deltaTime;
		if(attackFadeTime < 0 && !isAttackFade)
		{
			isAttackFade = true;
			invincibleFlag.SetActive(false);
			invincibleFadeTime = att.invincibleFadeTime;
			animator.SetTrigger(attackOverHash);
		}
		if(isAttackFade && invincibleFadeTime < 0 && !isInvincibleFade)
		{
			canAttack = true;
			isInvincibleFade = true;
			invincibleFlag.SetActive(true);
		}
	}
	
	//召唤小怪
	void HandleSummon()
	{
		animator.SetTrigger(doSummonHash);
		GameTools.PlayEff(audio, summonClip);
	}
	
	/////////////////////////////////////
	//跳起击打处理，用于二号攻击，boss小跳
	void HandleJump()
	{
		if(Random.Range(0,100)<75)
		{
			rigidbody.velocity = new Vector3( rigidbody.velocity.x, jumpForce, rigidbody.velocity.z);
		}
	}
	
	public override bool StartAttack()
	{
		// The first request under AttackBossGuide shows the guide, clears the flag and starts no
		// attack; the move guide shows once but the attack still proceeds.
		if(DataUtil.GetBool("AttackBossGuide"))
		{
			GuideControl.Enter(GuideControl.GuideType.BossAttack);
			DataUtil.SetBool("AttackBossGuide", false);
			PlayerControl.self.SetGuidePos();
			return false;
		}
		
		if(DataUtil.GetBool("BossMoveGuide"))
		{
			GuideControl.Enter(GuideControl.GuideType.BossMove);
			DataUtil.SetBool("BossMoveGuide", false);
		}
		return base.StartAttack ();
	}
	
	protected override void BeHurt(bool needBack)
	{
		if(!isStartLogic)
		{
			EndGuide();
			needBack = false;
		}
		base.BeHurt(needBack);
	}
	
	//开始逻辑
	public void EndGuide()
	{
		rigidbody.isKinematic = false;
		isStartLogic = true;
	}
	
	protected override void HandleGenerate ()
	{
		if(DataUtil.GetBool("AttackBossGuide"))
		{
			return;
		}
		if(DataUtil.GetBool("BossMoveGuide"))
		{
			return;
		}
		base.HandleGenerate();
	}
}
