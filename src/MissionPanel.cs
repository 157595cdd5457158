using UnityEngine;
using LanbeRa;

/// <summary>
/// Mission choice ("Panel_MISSION_New"): LevelList[i] is the button of mission i + 1; the chosen
/// pet is shown beside it.
/// </summary>
public class MissionPanel : MonoBehaviour
{
    public static MissionPanel self;
    public MissionLevelItem[] LevelList = new MissionLevelItem[0];
    public UISprite petIcon;
    GameObject prePanel;

    void Awake()
    {
        self = this;
        for (int i = 0; i < LevelList.Length; i++)
            if (LevelList[i] != null)
                LevelList[i].index = i + 1;
    }

    // A level opened by the unlock pop-up loses its lock at once.
    void Start()
    {
        if (UnlockPanel.self != null)
            UnlockPanel.self.unlockEvent += UpdateLevels;
    }

    void OnEnable()
    {
        UpdateLevels();
        getPetShow();
    }

    void UpdateLevels()
    {
        foreach (MissionLevelItem item in LevelList)
            if (item != null)
                item.UpdateUI();
    }

    public void getPetShow()
    {
        int pet = Pet_Manager.GetCurPet();
        petIcon.gameObject.SetActive(pet > 0);
        if (pet > 0)
            petIcon.spriteName = PetChooseGrid.petName[pet - 1];
    }

    public void SetPrePanel(GameObject panel)
    {
        prePanel = panel;
    }

    public void OnBack()
    {
        musicManager.self.onClickBtn();
        UIManager.instance.HidePanel("Panel_MISSION_New", false);
        UIManager.instance.ShowPanel("Role_Panel");
        if (prePanel != null)
            prePanel.SetActive(true);
    }

    // Starts a run of mission id: a fresh record and the chapter's scene; false if no such chapter.
    public static bool StartMission(int id)
    {
        LevelData data = ConfigManager.Instance.GetLevelConfig(id);
        if (data == null)
            return false;
        TmpRecordMgr rec = TSingleton<TmpRecordMgr>.Instance;
        rec.CurrentMission = id;
        rec.playerStat = new PlayerStat();
        rec.isOverNext = false;
        rec.ReliveCount = 0;
        rec.Star = 0;
        UIManager.instance.HideAll();
        Application.LoadLevel(data.scname);
        return true;
    }
}
