/*
 * Serializable so Unity can store its three role GameObject arrays.
 */
using UnityEngine;
using System;

[Serializable]
public class RolesCloth 
{
    //Redress
    public GameObject[] role1;
    public GameObject[] role2;
    public GameObject[] role3;
}
