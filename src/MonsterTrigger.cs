/*
 * Relays the hit messages this trigger object receives to its Monster, one method for each kind of
 * hit.
 */
using UnityEngine;

public class MonsterTrigger : MonoBehaviour {

	public Monster monster;

	void OnStepHit()
	{
		monster.OnStepHit();
	}

	void OnHit()
	{
		monster.OnHit();
	}

	void OnHeadHit()
	{
		monster.OnHeadHit();
	}

	void OnThrowHit()
	{
		monster.OnThrowHit();
	}
}
