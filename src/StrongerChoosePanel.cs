using UnityEngine;

/// <summary>
/// "StrongerChoosePanel2": the get-stronger choice; petupdatepanel only looks it up.
/// </summary>
public class StrongerChoosePanel : MonoBehaviour {
}
