/*
 * Plays a boss entrance animation once the game start sequence ends, then hands control back to
 * normal play. Awake freezes the Animator at speed 0 and subscribes StartEntrance to
 * PlayerControl.gameStartOverEvent, and Start turns off camera follow. StartEntrance sets the
 * entrance game state and plays the state named by entranceString. OnBossWakeUp and OnEntranceOver
 * raise the static bossEvent and entranceOverEvent for other code.
 */
using UnityEngine;

public class EntranceTrigger : MonoBehaviour
{
    public static event System.Action entranceOverEvent = null;
    public static event System.Action bossEvent = null;

    private Animator animator;

    private float speed;

    [HideInNormalInspector]
    public string entranceString = "Boss01Entrance";

    public GameObject bossUI;

	void Awake ()
    {
        animator = GetComponent<Animator>();
        // Speed 0 holds the Animator still until StartEntrance sets it back to 1.
        animator.speed = 0;

        PlayerControl.gameStartOverEvent += StartEntrance;
    }

    void Start()
    {
        CameraControl.self.doFollow = false;
    }

    void StartEntrance()
    {
        animator.speed = 1;

        GameState.state = eGameState.entrance;

        animator.Play(entranceString);
    }
	
    void OnBossWakeUp()
    {
        if (EntranceTrigger.bossEvent != null)
        {
            EntranceTrigger.bossEvent();
            // Clearing the event after raising it makes bossEvent fire at most once and drops
            // every subscriber.
            EntranceTrigger.bossEvent = null;
        }
    }

    void OnEntranceOver()
    {
        UIManager.instance.ShowPanel("game_running");
        UIManager.instance.ShowPanel("boss_UI");

        CameraControl.self.OnEntranceFinished();
        // The game returns to running after the play panels and the boss UI are shown;
        // entranceOverEvent is raised but kept, unlike bossEvent.
        GameState.state = eGameState.running;

        if (EntranceTrigger.entranceOverEvent != null)
        {
            EntranceTrigger.entranceOverEvent();
        }

        // Detaching a child removes it from the list, so taking index 0 until none remain moves
        // every child to the scene root.
        while (transform.childCount > 0)
        {
            transform.GetChild(0).parent = null;
        }

        // Disabling the Animator stops it from driving this object after the entrance.
        animator.enabled = false;
    }
}
