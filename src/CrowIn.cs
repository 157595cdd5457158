/*
 * Trigger zone that makes the crow react when the player enters.
 */
using UnityEngine;

public class CrowIn : MonoBehaviour {
	public Crow co;

    void Awake()
    {
    }
	
	void OnTriggerEnter(Collider coli){
        
        if (coli.gameObject != PlayerControl.self.gameObject)
		{
			return;
		}
		co.FlyIn();

	}
	
	void OnTriggerExit(Collider coli){
	
	}
}
