using UnityEngine;

/// <summary>
/// The pet that follows the hero in a level. ChangePet brings out a pet's model (its "level"
/// child for the level) beside the hero; the saved current pet is chosen on the pet screen.
/// </summary>
public class PetControl : MonoBehaviour
{
    public static PetControl instance;

    public int curPetId;
    public int curPetLevel;
    public Vector3 offset = new Vector3(-3f, 2f, 0f);
    public float followSpeed = 22f;
    public GameObject skillEffect;

    GameObject pet;

    void Awake()
    {
        instance = this;
    }

    // Brings out the saved current pet at its saved level. DestroyCurrentPet keeps curPetId and
    // curPetLevel, which InitPlayer.ChangeRole reads to bring the pet back after a role switch.
    void Start()
    {
        int id = Pet_Manager.GetCurPet();
        if (id > 0 && pet == null && Pet_Manager.GetPetLevel(id) > 0)
            ChangePet(id, Pet_Manager.GetPetLevel(id));
    }

    public void ChangePet(int id, int level)
    {
        DestroyCurrentPet();
        PetXmlData data = ConfigManager.Instance.GetPetConfig(id, level);
        GameObject prefab = data == null ? null : Resources.Load("prefab/pet/" + data.model, typeof(GameObject)) as GameObject;
        if (prefab == null || PlayerControl.self == null)
            return;
        pet = (GameObject)Instantiate(prefab, Spot(), Quaternion.identity);
        pet.SetActive(true);
        for (int i = 1; i <= 3; i++)
        {
            Transform t = pet.transform.FindChild("level" + i);
            if (t != null)
                t.gameObject.SetActive(i == level);
        }
        curPetId = id;
        curPetLevel = level;
    }

    public void DestroyCurrentPet()
    {
        if (pet != null)
            Destroy(pet);
        pet = null;
    }

    // Shows the pet's skill effect at the pet.
    public void OnAplaySkill()
    {
        if (pet == null || skillEffect == null)
            return;
        skillEffect.transform.position = pet.transform.position;
        skillEffect.SetActive(true);
    }

    // Behind the hero, on the side away from where the hero faces.
    Vector3 Spot()
    {
        int dir = PlayerControl.self.Direction < 0 ? -1 : 1;
        return PlayerControl.self.transform.position + new Vector3(offset.x * dir, offset.y, offset.z);
    }

    void Update()
    {
        if (pet == null || PlayerControl.self == null)
            return;
        Vector3 target = Spot();
        float speed = Mathf.Max(followSpeed, Vector3.Distance(pet.transform.position, target) / 0.4f);
        pet.transform.position = Vector3.MoveTowards(pet.transform.position, target, speed * Time.deltaTime);
    }
}
