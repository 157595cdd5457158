using UnityEngine;

/// <summary>
/// Hero settings, the Resources "config" object named "Player".
/// </summary>
public class PlayerConfig : MonoBehaviour
{
    public float magnetLastTime = 10f;
    public float magnetRadius = 5f;
    public LayerMask magnetLayer = 1 << Layer.coinIndex;
    public float invincibleFadeTime = 3f;
    public AudioClip[] comboSounds = new AudioClip[5]; // one per combo step; empty slots play nothing
}
