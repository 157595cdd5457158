/*
 * Any collider entering this trigger asks the boss to start an attack.
 */
using UnityEngine;

public class Boss01Observer : MonoBehaviour {
	
	public Boss01 boss;
	
	void OnTriggerEnter()
	{
		boss.StartAttack();
	}
}
