/*
 * A crow that idles with random clips, plays the flyin clip when the player enters CrowIn's zone,
 * and plays the flyout clip waittime seconds after the player leaves CrowOut's zone. Update polls
 * the clip state every frame to show or hide the body and restart the idle clips.
 */
using UnityEngine;
using System.Collections;

public class Crow : MonoBehaviour {
	
	private const string flyout = "idle_fly_in_01";
	private const string flyin = "tap_react_01";
	private const string idleLook = "idle_look_01";
	private const string idleRuffle = "idle_ruffle_01";
	private Animation animation;
    private bool isInTrigger;
    public GameObject body;
	public AudioClip inSound;
	public AudioClip outSound;
	
	private bool isFlyin, isFlyout;
    private bool flyOutPending;
    public float waittime = 3;
	
	private void Awake () {
		animation = gameObject.GetComponent<Animation>();
	}
	
	private void Update () {		
		isFlyin = animation.IsPlaying(flyin);
		isFlyout = animation.IsPlaying(flyout);
		// Hidden with no fly clip playing and the player outside: show the body again and resume
		// idling.
		if(!body.activeSelf && !isFlyin && !isFlyout && !isInTrigger)
		{
			playAnimition();
			body.SetActive(true);
		}
		else if(!isFlyin && !isFlyout && !animation.isPlaying && !isInTrigger)
		{
			playAnimition();
		}
		else if(!isFlyin && body.activeSelf && !animation.isPlaying && isInTrigger)
		{
			body.SetActive(false);
		}	
	}
	
	/// <summary>
	/// Plays the clip only when visible and no fly clip is running, but it always marks the player
	/// inside and cancels a pending fly-out.
	/// </summary>
	public void FlyIn()
	{
		if(!isFlyin && !isFlyout && body.activeSelf)
        {
			GameTools.PlayEff(audio, inSound);
			animation.Play(flyin);
        }
        flyOutPending = false;
        isInTrigger = true;
	}
	
	public void FlyOut()
	{
        // flyOutPending lets a FlyIn during the wait cancel this fly-out.
        flyOutPending = true;
        StartCoroutine(waitForTime());
		
	}

    IEnumerator waitForTime()
    {
        yield return new WaitForSeconds(waittime);

        // A FlyIn during the wait clears flyOutPending and cancels the fly-out.
        if (flyOutPending && (!body.activeSelf || !animation.isPlaying && isFlyin))
        {
            body.SetActive(true);
            GameTools.PlayEff(audio, outSound);
            animation.Play(flyout);
            isInTrigger = false;
        }
    }
	
	private void playAnimition(){
		// Range(1,10) gives 1..9, so idleLook has a 4 in 9 chance.
		int roll = Random.Range(1,10);
		if(roll<5)
			animation.Play(idleLook);
		else 
			animation.Play(idleRuffle);
		
	}

}
