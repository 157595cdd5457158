/// <summary>
/// The name of value i is the PlayerPrefs key of pet i's experience.
/// </summary>
public enum PetLevel
{
    PetExp1 = 1,
    PetExp2,
    PetExp3,
    PetExp4,
    PetExp5,
    PetExp6,
    PetExp7,
    PetExp8
}
