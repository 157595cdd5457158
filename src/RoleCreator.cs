using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 3D heroes of the hero select screen, one model per hero id (Roles[id - 1]). Only the chosen
/// hero is shown, standing at this object's position.
/// </summary>
public class RoleCreator : MonoBehaviour
{
    public static RoleCreator Instance;

    public List<GameObject> Roles = new List<GameObject>();
    public float moveTime = 0.3f;
    public float sideOffset = 10f;

    void Awake()
    {
        Instance = this;
    }

    public void OnStayPos(int heroId)
    {
        for (int i = 0; i < Roles.Count; i++)
        {
            if (Roles[i] == null)
                continue;
            Roles[i].SetActive(i == heroId - 1);
            if (i == heroId - 1)
                Roles[i].transform.position = transform.position;
        }
    }

    // Shows the hero now saved as RoleID, sliding in from the left (previous) or the right (next).
    public void updateRolePos(bool previous)
    {
        int id = GameRecordUtil.GetInt("RoleID");
        OnStayPos(id);
        if (id < 1 || id > Roles.Count || Roles[id - 1] == null)
            return;
        TweenPosition tp = TweenPosition.Begin(Roles[id - 1], moveTime, transform.position);
        tp.worldSpace = true;
        tp.from = transform.position + Vector3.right * (previous ? -sideOffset : sideOffset);
        tp.to = transform.position;
        tp.ResetToBeginning();
    }
}
