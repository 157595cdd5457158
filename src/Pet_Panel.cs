using UnityEngine;

/// <summary>
/// Pet screen holding one pet_Item card per pet; closing goes back to the hero menu.
/// </summary>
public class Pet_Panel : MonoBehaviour {
	public static Pet_Panel self;
	public pet_Item[] items;
	public bool isApplePay;

	void Awake() {
		self = this;
	}
	// Reloads the card of a pet whose level changed (its cached data is kept otherwise).
	public void UpdatePetGrid(int petIndex) {
		foreach (pet_Item item in items)
			if (item.petIndex == petIndex)
				item.SendMessage("UpdatePetData");
	}
	public void OnClose() {
		musicManager.self.onClickBtn();
		UIManager.instance.Back2MainUI("Role_Panel", false);
	}
}
