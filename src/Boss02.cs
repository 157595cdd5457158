/*
 * A boss that handles knockback decay, a walk sound, its capsule check and its position against
 * the rubble platforms, but sets no walk velocity itself. Generation also fires the summon
 * trigger.
 */
using UnityEngine;

public class Boss02 : BossBase 
{
	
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
		
		//播放行走声音
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		if(stateInfo.nameHash == walkHash)
		{
			GameTools.Play( audio, walkClip );
		}
		
		/////////////////
		CheckCapsule();
		
		//检查boss的位置是否靠近碎石平台
		if(PlayPanel.self)
		{
			PlayPanel.self.CheckBoss(tr);
		}
	}
	
	protected override void HandleGenerate ()
	{
		base.HandleGenerate ();	
		
		// The summon animation is triggered after the base generation runs.
		animator.SetTrigger(doSummonHash);
	}
}
