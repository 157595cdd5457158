/*
 * A walking boss that probes a sphere ahead for the player and, on each successful attack, throws
 * a ball after a delay. It also turns at walls and turn triggers, jumps at jump markers and
 * summons at an interval. Turns use the animator direction integer pulsed for one frame by
 * ExeTurn, or a direct rotation when directTurn is set.
 */
using UnityEngine;
using System.Collections;

//单纯攻击

public class Boss04 : BossBase {

	public bool doAttack = false;
	
	public GameObject ballPrefab;
	public float ballForce;
	public float throwBallDelay;
	
	//召唤小怪逻辑 - 不如策划要召个怪物
	public bool doSummon;
	public float summonInterval = 10;
	private float summonTime = 0;
	public AudioClip summonClip;
	
	//看到玩家触发一次攻击需要的参数
	public float watchDistance = 10;
	public float watchRadius = 4; //与 Prefabs/Boss 中的weapon相对应
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start ();
		
		// A boss placed facing left plays the turn transition once at start, using the same
		// one-frame pulse.
		if(direction == (int)E_Face.Left) //-1
		{
			animator.SetInteger(directionHash, direction);
			StartCoroutine(ExeTurn() );
		}
	}
	
	public override void OnFixedUpdate () 
	{
		base.OnFixedUpdate ();
		
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		
		// Knockback scales horizontal velocity toward zero by curBackTime/backTime while gravity
		// is added by hand.
		if(curBackTime >= 0 && backTime > 0)
		{
			curBackTime += Time.deltaTime;
			float x = Mathf.Lerp(rigidbody.velocity.x, 0, curBackTime / backTime);
			float y = rigidbody.velocity.y - 9.8f * Time.deltaTime;
			rigidbody.velocity = new Vector3(x, y, 0);
			if( curBackTime >= backTime)
			{
				curBackTime = float.MinValue;
			}
		} else if(stateInfo.nameHash == walkHash)//播放声音
		{
			GameTools.Play( audio, walkClip);
			// While hurtFlashTime is not negative the velocity is left untouched, so hits are not
			// overridden by walking or stopping.
			if(!rigidbody.isKinematic && hurtFlashTime < 0)
			{
				rigidbody.velocity = new Vector3(direction * force * Time.deltaTime, rigidbody.velocity.y, 0);
			}
		}
		else
		{
			if(!rigidbody.isKinematic && hurtFlashTime < 0)
			{
				rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, 0);
			}
		}
		
		if(att.hp <= 0) return;
		
		if(directTurn) //boss01主角特有转身RotationTarget机制
		{
			turnTime = Mathf.Clamp(turnTime, 0.0f, 1.0f);
			animatorTrans.localRotation = Quaternion.Euler(0, Mathf.Lerp(180.0f, 0.0f, turnTime), 0);
			turnTime = Mathf.MoveTowards(turnTime, direction == (int)E_Face.Right ? 1 : 0, Time.deltaTime * 5);
		}
		
		if(doAttack)
		{
			CheckPlayer();
			CheckState();
		}
		CheckCapsule();
		
		////////////////////
		summonTime -= Time.deltaTime;
		// The countdown runs even with doSummon off, so enabling it summons on the next step.
		if(doSummon && summonTime<0)
		{
			summonTime = summonInterval;
			HandleSummon();
		}
	}
	
	//邻近视野探测
	void CheckPlayer()
	{
		// Each step with the player inside the sphere watchDistance ahead requests an attack; the
		// base decides whether one begins.
		Collider[] cols = Physics.OverlapSphere(tr.position + Vector3.right*watchDistance*direction,watchRadius,Layer.player);
		if(cols.Length>0)
		{
			//try start attack
			StartAttack();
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
	
	
	
	//动画以当前朝向做转身
	public void OnTurn()
	{
		//用AnimatorController 驱动Boss1的转身
		direction = direction == (int)E_Face.Right ? (int)E_Face.Left : (int)E_Face.Right;//在PlayerControl里也有
		/////////////////////////////////////
		if(!directTurn)//Boss02
		{
			// With no pending-pulse guard, every call flips direction, including several in one
			// frame.
			animator.SetInteger(directionHash, direction);
			StartCoroutine(ExeTurn() );
		}
		////////////////////
	}
	
	
	//通过协程的方式使动画回归idle/walk状态，避免持续的turn
	IEnumerator ExeTurn()
	{
		yield return 1;
		animator.SetInteger(directionHash, 0);
	}
	
	////////////////////////////////////////////
	public override bool StartAttack ()
	{
		// The ball is thrown only when the base actually starts an attack.
		if( !base.StartAttack() )
		{
			return false;
		}
		StartCoroutine(ThrowBall());
		return true;
	}
	
	///////////////
	
	//每次离开攻击状态后进入一个他想要占取第一次机会的保护周期 attackFadeTime
	void CheckState()
	{
		// Stage one: when attackFadeTime runs out, the flag hides, attackOver fires and the weapon
		// collider is disabled. Stage two: when invincibleFadeTime from att runs out, canAttack is
		// set again.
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
			if(weapon)
			{
				weapon.collider.enabled = false;
			}
		}
		if(isAttackFade && invincibleFadeTime < 0 && !isInvincibleFade)
		{
			canAttack = true;
			isInvincibleFade = true;
			invincibleFlag.SetActive(true);
		}
	}
	
	//////
	IEnumerator ThrowBall()
	{
		yield return new WaitForSeconds(throwBallDelay);
		// Spawns 5 units up and 5 ahead in the facing direction, moving horizontally at ballForce.
		GameObject meteorite = Instantiate(ballPrefab, transform.position + Vector3.up * 5 + Vector3.right * direction * 5, Quaternion.identity) as GameObject;
		meteorite.rigidbody.velocity = Vector3.right * direction * ballForce;
		meteorite.SetActive(true);
	}
	
	//召唤小怪
	void HandleSummon()
	{
		animator.SetTrigger(doSummonHash);
		GameTools.PlayEff(audio, summonClip);
	}
	
	/////////////////////////////////////
	void HandleJump()
	{
		if(Random.Range(0,100)<75)
		{
			rigidbody.velocity = new Vector3( rigidbody.velocity.x, jumpForce, rigidbody.velocity.z);
		}
	}
	
	void OnDrawGizmos()
	{
		if(doAttack)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position + Vector3.right*watchDistance*direction,watchRadius);
		}
	}
}
