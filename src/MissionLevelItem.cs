using UnityEngine;

/// <summary>
/// One mission button of MissionPanel: lock and best stars; a click starts the mission, or offers
/// UnlockPanel while it is locked.
/// </summary>
public class MissionLevelItem : MonoBehaviour
{
    public int index;
    public GameObject lockObj;
    public UISprite[] stars = new UISprite[0];

    public void UpdateUI()
    {
        bool open = GameRecordUtil.IsMissionOpen(index);
        lockObj.SetActive(!open);
        ComFunction.self.ChangeImgName(stars, open ? GameRecordUtil.GetInt("MissionStar" + index) : 0, "xing02", "xing01", true);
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
