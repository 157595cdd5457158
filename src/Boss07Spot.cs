/*
 * Calls the boss platform once per trigger to bring the boss to this spot with dir.
 */
using UnityEngine;

public class Boss07Spot : MonoBehaviour {
	
	private Boss07Platform boss07Platform;
	private bool isTriggered = false;
	public int dir = 1;
	
	void Awake()
	{
		boss07Platform = GameObject.Find("Boss Platform").GetComponent<Boss07Platform>();
	}
	
	void OnTriggerEnter()
	{
		if(!isTriggered)
		{
			isTriggered = true;
			boss07Platform.Appear(transform, dir);
		}
	}

	
	///////////////////////
	void InitReset(ResurrectPoint rp)
	{
		// Resetting through the resurrect point rearms this spot.
		rp.resetAction += ResetState;
	}
	
	void ResetState()
	{
		isTriggered = false;
	}
}
