using System;
using UnityEngine;

/// <summary>
/// A pet's model for each level.
/// </summary>
[Serializable]
public class PetStruct
{
    public GameObject level1;
    public GameObject level2;
    public GameObject level3;
}
