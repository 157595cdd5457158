/*
 * While debug is on, keys drive the Monster on the same object: H hits, D kills, T turns, and R
 * resets.
 */
using UnityEngine;

public class MonsterDebug : MonoBehaviour
{
	public bool debug;

	private int direction = 1;

	void Update()
	{
		if (!debug)
		{
			return;
		}

		Monster monster = GetComponent<Monster>();

		if (Input.GetKeyDown(KeyCode.H))
		{
			monster.OnHit();
		}

		if (Input.GetKeyDown(KeyCode.D))
		{
			monster.OnDead(false);
		}

		if (Input.GetKeyDown(KeyCode.T))
		{
			// direction is always 1, so T always ends with the monster facing -1.
			monster.direction = direction;
			monster.OnTurn();
		}

		if (Input.GetKeyDown(KeyCode.R))
		{
			monster.OnReset();
		}
	}
}
