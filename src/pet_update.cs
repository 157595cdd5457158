/*
 * Shows one of three pet model objects by comparing the ani string of the pet's config row at its
 * current level with petIIndex followed by 1, 2 or 3. For example, index 4 with ani "42" enables
 * only type2. If there is no config row, foundPetType returns null and all three are hidden.
 */
using UnityEngine;
using LitJson;

public class pet_update : MonoBehaviour {

	public int petIIndex;

	public GameObject type1;
	public GameObject type2;
	public GameObject type3;
	public GameObject type4;

	private static string petName;
	private static string petAni;
	private static string needApple;
	private static string petSkill;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void FixedUpdate()
	{

		type1.SetActive(foundPetType() == petIIndex.ToString() + "1");
		type2.SetActive(foundPetType() == petIIndex.ToString() + "2");
		type3.SetActive(foundPetType() == petIIndex.ToString() + "3");
	}
	
	/// <summary>
	/// 查找宠物的类型1，2，3，4 ，0
	/// </summary>
	/// <returns>宠物的类型.</returns>
	public string foundPetType()
	{
		int curLv= Pet_Manager.GetPetLevel(petIIndex);
		PetXmlData data=ConfigManager.Instance.GetPetConfig(petIIndex,curLv);
		if(data!=null)
		{
			return data.ani;
		}
		return null;
	}
}
