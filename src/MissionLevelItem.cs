using UnityEngine;

/// <summary>
/// One mission button of MissionPanel: its lock; a click starts the mission, or offers
/// UnlockPanel while it is locked.
/// </summary>
public class MissionLevelItem : MonoBehaviour
{
    public int index;
    public GameObject lockObj;

    public void UpdateUI()
    {
        bool open = GameRecordUtil.IsMissionOpen(index);
        lockObj.SetActive(!open);
    }

    void OnClick()
    {
        musicManager.self.onClickBtn();
        if (GameRecordUtil.IsMissionOpen(index))
            MissionPanel.StartMission(index);
        else
            UnlockPanel.self.Show(index);
    }
}
