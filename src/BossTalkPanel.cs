/*
 * Plays a timed exchange of dialogue lines between the player and the boss of the current mission,
 * showing one ShowText box at a time. OnEnable loads the talk data, calls stay on the player and
 * hides the running-game panel. Update then moves to the next line every few seconds once the
 * current one has finished showing. OnDisable resets the state, calls unstay and shows the
 * running-game panel again.
 */
using UnityEngine;
using LanbeRa;
public class BossTalkPanel : MonoBehaviour {
	public UISprite playerImage;
	public UISprite bossImage;
	public ShowText playerObj;
	public ShowText bossObj;

	private ShowText  curObj;
	private string[]  curTexts;

	private BossTalk data; 

	private int playerIndex = 0;
	private int bossIndex = 0;
	private float showTime ;
	public static BossTalkPanel Instance;

	private bool isBossEnd = false;
	private bool isPlayerEnd = false;
	void Awake(){
		Instance = this;
	}
	void Start () {
	
	}
	void OnEnable () {
		playerIndex = 0;
		bossIndex = 0;
		data = ConfigManager.Instance.GetBossTalkData(TSingleton<TmpRecordMgr>.Instance.CurrentMission);
		showTime = 0;
		bossImage.spriteName = data.bossImage;
		bossImage.MakePixelPerfect();
		if(data.firstTalk == "Player")
			bossObj.gameObject.SetActive(false);
		else
			playerObj.gameObject.SetActive(false);
		bossObj.isShowEnd = true;
		playerObj.isShowEnd = true;
		PlayerControl.self.stay();
		UIManager.instance.HidePanel("game_running",false);
	}
	void Update () {
		// The timer only counts down while no line is showing or the current one has finished.
		// When it runs out it moves to the next line, or closes once both sides are done. It is
		// then set to 8, which comes after the 3 set in OnClick, so the wait between lines is 8
		// seconds.
		if(null == curObj || curObj.isShowEnd){
			showTime -= Time.deltaTime;
			if(showTime < 0){
				if(isBossEnd && isPlayerEnd)
					OnClose();
				else
					OnClick ();
				showTime = 8 ;
			}

		}
	}

	void OnClick(){
		// On the first call curObj is set to the side that does not speak first, so the switch
		// below shows the first speaker. For example, with firstTalk "Player", curObj becomes
		// bossObj, the branch at 110 switches to playerObj and playerDialogue[0] is shown.
		if(null == curObj)
		{
			if(data.firstTalk == "Player"){
				curObj = bossObj;
			}else{
				curObj = playerObj;
			}
		}
		if(null != curObj && !curObj.isShowEnd)
			return ;
		if(isBossEnd && isPlayerEnd)
		{
			OnClose();
			return ;
		}
		if(curObj == playerObj){

			curObj.gameObject.SetActive(false);
			curObj = bossObj;
			curObj.gameObject.SetActive(true);
			curObj.StartShow(data.bossDialogue[bossIndex]);
			showTime = 3;

			// The index stops at the last entry and that side is marked ended, so later turns for
			// that side repeat its last line until both sides have ended.
			if(bossIndex < data.bossDialogue.Length -1)
				bossIndex ++ ;
			else
				isBossEnd = true;
		}else if(curObj == bossObj){
			curObj.gameObject.SetActive(false);
			curObj = playerObj;
			curObj.gameObject.SetActive(true);
			curObj.StartShow(data.playerDialogue[playerIndex]);
			showTime = 3;

			if(playerIndex < data.playerDialogue.Length -1)
				playerIndex ++ ;
			else
				isPlayerEnd = true;
		}

	}
    private void UpdateText() {
        if (null == curObj)
        {
            if (data.firstTalk == "Player")
            {
                curObj = playerObj;
            }
            else
            {
                curObj = bossObj;
            }
        }


    }
	public void SetData(BossTalk mData)
	{
		data = mData;
	}
	/// <summary>
	/// Clearing curObj and both end flags lets the next OnEnable start the talk again from the
	/// first speaker.
	/// </summary>
	void OnDisable(){
		curObj = null;
		data = null;
		isBossEnd = false;
		isPlayerEnd = false;
		PlayerControl.self.unstay();
		UIManager.instance.ShowPanel("game_running",0);
	}
	void OnClose(){
		gameObject.SetActive(false);
	}

}
