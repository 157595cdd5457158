/*
 * Holds a Monster reference set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class MonsterAttackTrigger : MonoBehaviour {

    public Monster monster;
}
