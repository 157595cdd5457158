using UnityEngine;

/// <summary>
/// Monster settings, the Resources "config" object named "MonsterConfig".
/// </summary>
public class MonsterConfig : MonoBehaviour
{
    public GameObject bigCoin;
    public Vector3 bigCoinShift = new Vector3(0f, 1f, 0f);
}
