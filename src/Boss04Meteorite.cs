/*
 * A projectile that moves toward a target set by SetTarget, hurts the player it touches when not
 * invincible, and explodes on arrival.
 */
using UnityEngine;

public class Boss04Meteorite : MonoBehaviour {

	public float speed;
	public GameObject explodeFx;
	
	void OnTriggerEnter(Collider col)
	{
		if( col.gameObject == PlayerControl.self.gameObject
			&& PlayerControl.self.invincibleStopTime < 0)
		{
			PlayerControl.self.OnHurt(0, false);
		}
	}
	
	//飞行物体的目标坐标
	Vector3 target;
	
	void Update()
	{
		//速度跟轨迹
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		//一旦接近看做爆炸
		if(transform.position == target)
		{
			// MoveTowards lands exactly on the target, so this equality is reached.
			Instantiate(explodeFx, target, Quaternion.identity);
			Destroy(gameObject);
		}
	}
	
	
	
	public void SetTarget(Vector3 targetPosition)
	{
		target = targetPosition;
	}
}
