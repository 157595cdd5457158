/*
 * Ends the mission when the player reaches this trigger moving forward. OnComplete hides the
 * running panel, sets the mission_complete state and hides xiongEr. It then tells the player the
 * game is complete, plays the win sound, disables the music source and switches on the win camera.
 * Three seconds later WinOver tells PlayPanel.
 */
using UnityEngine;

public class GameCompleteTrigger : MonoBehaviour
{
    /// <summary>
    /// 胜利镜头
    /// </summary>
    public GameObject winCamera;
    /// <summary>
    /// 熊二
    /// </summary>
    public GameObject xiongEr;
    public GameObject hugPrefab;
    public AudioClip winSound;
    public float delay = 1;

    int doHugHash = Animator.StringToHash("doHug");

    void OnTriggerEnter(Collider other)
    {
        // Ignores other colliders, a mission already complete, and a player whose Direction is
        // negative, so the end fires only with Direction zero or above.
        if (other.gameObject != PlayerControl.self.gameObject || GameState.state == eGameState.mission_complete
            || PlayerControl.self.Direction < 0)
        {
            return;
        }
        OnComplete();
    }

    public void OnComplete()
    {
        UIManager.instance.HidePanel("game_running", false);

        // Setting the state here makes later entries return early, in addition to the collider
        // being disabled below.
        GameState.state = eGameState.mission_complete;

        xiongEr.SetActive(false);
        PlayerControl.self.GameComplete();

        // The "WinOver" string must match the method name, since Invoke finds the method by name.
        Invoke("WinOver", 3f);

        // 音效
        GameTools.PlayEff(audio, winSound);
        // 声音
        MusicManager.self.audio.enabled = false;

        winCamera.SetActive(true);
        collider.enabled = false;
    }

    void HugOver()
    {
        PlayerControl.self.GameComplete();
        PlayPanel.self.GameComplete();
    }

    void WinOver()
    {
        PlayPanel.self.GameComplete();
    }

}
