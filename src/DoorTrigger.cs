/*
 * Slides a door toward end while something qualifying stays in the trigger, and back toward start
 * when nothing has refreshed holdTime for 0.1 s. With once set, the door latches open and never
 * returns, and the move sound repeats while the door is travelling.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public Transform door;
    public float moveSpeed;
    public AudioClip moveSound;
    public bool once;
    bool triggered;

	float holdTime;

    void Awake()
    {
        // The door always begins closed at start.
        door.position = start.position;
    }


    void OnTriggerEnter(Collider col)
    {
        // Light rigidbodies under 0.5 mass and the weapon trigger cannot open the door. Objects
        // without a rigidbody can.
        if (col.gameObject.rigidbody != null && col.gameObject.rigidbody.mass < 0.5f)
            return;
        if (col.gameObject.name == "weaponTrigger")
            return;
        // In once mode entry alone latches the door. OnTriggerStay sets triggered in either mode.
        if (once)
            triggered = true;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.rigidbody != null && col.gameObject.rigidbody.mass < 0.5f)
            return;
        if (col.gameObject.name == "weaponTrigger")
            return;
        triggered = true;
		// Refreshed every physics step while occupied. Update clears triggered once it runs below
		// zero.
		holdTime = 0.1f;
    }


    void Update()
    {
        if (triggered)
        {
            door.position = Vector3.MoveTowards(door.position, end.position, moveSpeed * Time.deltaTime);
            // The clip is restarted whenever it stops while the door has not reached its target.
            if (door.position != end.position && !audio.isPlaying)
            {
				audio.clip = moveSound;
				audio.volume = GameRecordUtil.EffectVolumn;
				audio.Play ();
            }
        }
        else if (!once)
        {
            door.position = Vector3.MoveTowards(door.position, start.position, moveSpeed * Time.deltaTime);
            if (door.position != start.position && !audio.isPlaying)
            {
				audio.clip = moveSound;
				audio.volume = GameRecordUtil.EffectVolumn;
				audio.Play ();
            }
        }

				// triggered is cleared every time holdTime runs out, except in once mode, where
				// the door stays latched open.
				holdTime -= Time.deltaTime;
				if(holdTime < 0 && !once){
						triggered = false;
				}
    }
}
