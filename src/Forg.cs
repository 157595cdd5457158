/*
 * Frog that plays a randomly chosen clip whenever none is playing.
 */
using UnityEngine;

public class Forg : MonoBehaviour {

	private const string croakAni = "croak_01";
	private const string hopAni = "hop_01" ;
	private const string idleAni = "idle_01"; 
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
		// Range(1,15) gives 1..14: 1–4 croak (4 in 14), 7–9 hop (3 in 14), and 5, 6 and 10–14 idle
		// (7 in 14).
		int r = Random.Range(1,15);
		if(r<5)
			animation.Play(croakAni);
		else if(r>6 && r<10)
			animation.Play(hopAni);
		else
			animation.Play(idleAni);
	}
}
