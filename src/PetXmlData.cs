/// <summary>
/// Pet.xml row: one per pet and level (0 = not owned, 1..3).
/// </summary>
public class PetXmlData
{
    public int id;
    public int petId;
    public int level;
    public int needExp; //experience for the next level
    public int searchLevel; //PetSearch.xml level (read from the level-1 row)
    public string name;
    public string skill;
    public string ani; //"<petId><level>", picks the pet_update model
    public string model; //Resources "prefab/pet/" + model
}
