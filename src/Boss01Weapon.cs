/*
 * Hurts only the player, and only while its invincibleStopTime is not positive, pushing it along
 * the boss's facing and playing the hit particle.
 */
using UnityEngine;

public class Boss01Weapon : MonoBehaviour {
	
	public BossBase mBoss;
	
	public GameObject hitParitcle;
	
	//当进入碰撞体范围时 当有东西靠近运动的碰撞体
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject != PlayerControl.self.gameObject)
		{
			return;
		}
		
		//判断是否处于无敌状态
		if(PlayerControl.self.invincibleStopTime > 0)
		{
			return;
		}
		
		PlayerControl.self.OnHurt(mBoss.direction, false);
		
		PlayerControl.self.PlayHitEffect(hitParitcle);
	}
}
