/*
 * A stationary boss that only decays knockback and runs a single-stage attack cooldown. Its
 * platform sets its facing, calls Appear to start an attack and fires the fireball.
 */
using UnityEngine;

//单纯攻击
public class Boss07 : BossBase
{

	public bool doAttack = false;
	public GameObject fireBallPrefab;
	
	public float watchDistance = 10;
	public float watchRadius = 4; //与 Prefabs/Boss 中的weapon相对应
	
	
	public override void OnFixedUpdate () 
	{
		base.OnFixedUpdate();
		//被攻击后停拍
		if(curBackTime >= 0 && backTime > 0)
		{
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
		
		
		if(att.hp <= 0) return;
		if(doAttack)
		{
			CheckState();
		}
	}
	
	protected override void BeHurt (bool needBack)
	{
		base.BeHurt(needBack);
		// Setting -1 makes the next CheckState end the cooldown at once, unless that stage already
		// ran.
		attackFadeTime = -1;
	}
	
	//每次离开攻击状态后进入一个他想要占取第一次机会的保护周期 attackFadeTime
	void CheckState()
	{
		if(canAttack)
		{
			return;
		}
		attackFadeTime -= Time.deltaTime;
		if(attackFadeTime < 0 && !isAttackFade)
		{
			isAttackFade = true;
			canAttack = true;
		}
	}
	
	//投掷一个火焰弹
	public void ThrowFireBall()
	{
		GameObject fireball = (GameObject)Instantiate(fireBallPrefab, transform.position + Vector3.up*2, Quaternion.identity);
		// The fireball spawns 2 units up and flies horizontally at 50 in the facing direction.
		fireball.rigidbody.velocity = Vector3.right*direction * 50;
	}
	
	public void SetDir(int dir)
	{
		direction = dir;
		//更改朝向
		animatorTrans.localRotation = Quaternion.Euler(0, (dir == (int)E_Face.Right ? 0 : 180), 0);
	}
	
	//开始功能
	public void Appear(Transform trans)
	{
		StartAttack();
	}
	
	protected override void HandleGenerate ()
	{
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
