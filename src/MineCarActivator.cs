/*
 * Any collider entering this trigger, not only the player, starts the cart.
 */
using UnityEngine;

public class MineCarActivator : MonoBehaviour
{
    public MineCar mineCar;
	void OnTriggerEnter(){
		mineCar.Active();
	}
}
