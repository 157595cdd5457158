/*
 * Holds one game-wide state value in a static field that every script shares.
 */
using UnityEngine;

public enum eGameState
{
    None,
    WaveBegin,
    WaveEnd,
    Win,
    Faild,
    Pause,
    init,
    entrance,
    running,
    dead,
    mission_complete
}

public class GameState : MonoBehaviour {
    public static eGameState state;
}
