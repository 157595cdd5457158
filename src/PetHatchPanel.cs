using UnityEngine;

/// <summary>
/// Fruit choice for feeding a pet: each fruit button feeds the pet card set by setPetIndex
/// (fruit ids 1 apple, 2 orange, 3 banana, 10 watermelon) and closes; short of that fruit it
/// stays open.
/// </summary>
public class PetHatchPanel : MonoBehaviour {
	private static int petIndex;
	private static pet_Item item;

	public static void setPetIndex(int index, pet_Item petItem) {
		petIndex = index;
		item = petItem;
	}
	public void OnApple() { Feed(1); }
	public void OnOrange() { Feed(2); }
	public void OnBanana() { Feed(3); }
	public void OnWatermelon() { Feed(10); }

	void Feed(int fruitId) {
		musicManager.self.onClickBtn();
		if (!item.JuageNum(fruitId, Pet_Manager.GetPetNeedApple(petIndex)))
			return;
		item.petHatch(fruitId);
		OnClose();
	}
	public void OnClose() {
		UIManager.instance.HidePanel("PetHatchPanel", false);
	}
}
