/*
 * Trigger zone that starts the crow's delayed return when the player leaves.
 */
using UnityEngine;

public class CrowOut : MonoBehaviour {

	public Crow co;
	
	void OnTriggerEnter(Collider coli){
			
		
	}
	
	void OnTriggerExit(Collider coli){
		if (coli.gameObject != PlayerControl.self.gameObject)
		{
			return;
		}
		co.FlyOut();
	
	}
	
}
