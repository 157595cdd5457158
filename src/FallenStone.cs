/*
 * After Active is called and delayTime passes, moves the stone from start to end at speed and
 * plays the fall sound once on arrival. ResetState, hooked to a resurrect point, puts it back at
 * start and cancels any pending delay.
 */
using UnityEngine;
using System.Collections;

public class FallenStone : MonoBehaviour
{
	public Transform start;
	public Transform end;
	public float speed;
    public AudioClip fallSound;
	bool isActive;
    bool soundPlayed;
    public float delayTime;

	void Awake(){
        // Adds the AudioSource that GameTools.PlayEff uses below, with autoplay off.
        gameObject.AddComponent<AudioSource>();
        audio.playOnAwake = false;
		ResetState();
	}

	public void Active(){
		if(!isActive){
            StartCoroutine(delay());
		}
	}

    IEnumerator delay()
    {
        yield return new WaitForSeconds(delayTime);
        // soundPlayed is cleared here, so each activation plays the fall sound once.
        isActive = true;
        soundPlayed = false;
    }
	void Update(){
		if(!isActive)
			return;
		transform.position = Vector3.MoveTowards(transform.position,end.position,speed * Time.deltaTime);
	    // Exact equality works because MoveTowards lands exactly on the target.
	    if (!soundPlayed && transform.position == end.position)
	    {
            GameTools.PlayEff(audio, fallSound);
	        soundPlayed = true;
	    }
	}

	void InitReset(ResurrectPoint rp){
		rp.resetAction += ResetState;
	}

	public void ResetState(){
		// A pending activation delay is cancelled, so the stone waits for the next trigger.
		StopAllCoroutines();
		transform.position = start.position;
		isActive = false;
	}

}
