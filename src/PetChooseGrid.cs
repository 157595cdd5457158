using UnityEngine;

/// <summary>
/// Pet choice grid; petName holds each pet's sprite name by petId - 1.
/// </summary>
public class PetChooseGrid : MonoBehaviour {
	public static string[] petName = { "pet1", "pet2", "pet3", "pet4", "pet5", "pet6", "pet7", "pet8" };
}
