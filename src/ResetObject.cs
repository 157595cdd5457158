/*
 * Saves the object's pose when InitReset subscribes it to a resurrect point, and restores that
 * pose on reset. It also puts any rigidbody to sleep.
 */
using UnityEngine;

public class ResetObject : MonoBehaviour
{
	Vector3 position;
	Quaternion rotation;

	void InitReset(ResurrectPoint rp){
		position = transform.position;
		rotation = transform.rotation;
		rp.resetAction += ResetState;
	}

	public void ResetState(){
		transform.position = position;
		transform.rotation = rotation;
		if(rigidbody){
			rigidbody.Sleep();
		}
	}
}
