using UnityEngine;

public class Forg : MonoBehaviour {

	private const string ani1 = "croak_01";
	private const string ani2 = "hop_01" ;
	private const string ani3 = "idle_01"; 
	private Animation animation;
	// Use this for initialization
	void Awake () {
		animation = gameObject.GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {		
		if(!animation.isPlaying)
		{
			playAnimition();
		}
		
	}
	private void playAnimition(){
		// Range(1,15) gives 1..14: croak for 1-4, hop for 7-9, idle for 5, 6 and 10-14.
		int r = Random.Range(1,15);
		if(r<5)
			animation.Play(ani1);
		else if(r>6 && r<10)
			animation.Play(ani2);
		else
			animation.Play(ani3);
	}
}
