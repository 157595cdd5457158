/*
 * Runs one pet's card in the pet panel. Every tenth frame, Update reads the pet's level from
 * Pet_Manager, its config row and several per-pet PlayerPrefs and DataUtil keys, then shows or
 * hides the search, hatch, call and reward controls to match. Search rolls a reward through
 * setReward and stores a start time. Update counts down 21600 seconds from that time, and
 * getPetReward then pays the reward out. petHatch spends fruit, levels the pet through Pet_Manager
 * and starts a 3600-second hatch timer that Update also tracks. The two diamond speed-ups only
 * clear the started flags, and because both timers are stored as DateTime strings, they survive
 * reloads.
 */
using UnityEngine;
using LitJson;
using System;


public class pet_Item : MonoBehaviour {

	public int petIndex;
	public GameObject buttonSearch;
	public GameObject buttonHatch;
	public GameObject skillInronduce;
	public GameObject buttonCall;
	public GameObject buttonCallSprite;
	public GameObject searchBg;
	public GameObject searchEffect;
	public GameObject buttonsearchSpeed;
	public UILabel EXPRate;
	public UISlider EXP;
	public UILabel searchCD;
	public UILabel skillText;
	public UILabel levelLabel;
	public UILabel hatchCD;
	public UILabel searchLabel;
	public UILabel hatchLabel;
	public UISprite hatchSprite;
	private static string petAni;
	private static string petSkill;

	
	//////////////////////////////search////////////////
	private int countDownStrated = 0;
	/// <summary>
	/// Six hours. isSearchEnd compares elapsed time against it, and Update subtracts elapsed time
	/// from it to get the countdown.
	/// </summary>
	private int totalSearchSeconds=21600;
	
	//////////////////////////////hatch/////////////////
	private int hatchCDStarted = 0;
	/// <summary>
	/// One hour. It plays the same role for the hatch timer as totalSearchSeconds does for the
	/// search.
	/// </summary>
	private int totalHatchSeconds=3600;


	/// <summary>
	/// Remaining search seconds, rebuilt from the stored start time on each refresh and reset to
	/// the full total when the search ends.
	/// </summary>
	public int leaveSeconds = 0;
	public int hatchSeconds = 0;
	
	private PetReward reward;
	
	private DateTime lastHatchTime=new DateTime();
	private DateTime lastSearchTime=new DateTime();
	
	/////////////////data/////////////////////////////////
	private int curExp;
	
	private int needExp;
	
	private int rewardNum;
	
	private int rewardType;
	
	private float expvalue;
	
	private bool isRewardSeted;
	
	/////////////////effect/////////
	public GameObject effect1;
	public GameObject effect2;
	public GameObject hatchEffect1;
	public GameObject hatchEffect2;
	public GameObject petEffect;
	
	public GameObject getRewardButton;
	public GameObject rewardContent;
	public UISprite rewardSprite;
	public UILabel rewardNumLabel;
	public UIAtlas Atlas1;
	public UIAtlas Atlas2;
	
	/// <summary>
	/// TweenScale on the reward sprite's parent. getReward replays it from the start to pop the
	/// reward in.
	/// </summary>
	private TweenScale tsReward;
	
	private PetXmlData petData;
	
	void Awake(){
		// The tween sits on the sprite's parent object, not on the sprite itself.
		tsReward=rewardSprite.gameObject.transform.parent.gameObject.GetComponent<TweenScale>();
		Pet_Manager.ReadRewardXml();
		UpdatePetData();
	}
	

	// Use this for initialization
	void Start () {
		
	}
	void OnEnable(){
		effect1.SetActive(false);
		effect2.SetActive(false);
		hatchEffect1.SetActive(false);
		hatchEffect2.SetActive(false);
		
	}
	
	private void UpdatePetData()
	{
		petData = ConfigManager.Instance.GetPetConfig(petIndex,Pet_Manager.GetPetLevel(petIndex));
		countDownStrated= PlayerPrefs.GetInt("isSearchStartd"+petIndex.ToString());
		hatchCDStarted= PlayerPrefs.GetInt("isHatchStartd"+petIndex.ToString());
		// The EXP key is the name of the PetLevel member whose value equals petIndex. For example,
		// with curExp 30 and needExp 60 the slider shows 0.5.
		curExp = PlayerPrefs.GetInt(Enum.GetName(typeof(PetLevel), petIndex));
		needExp =petData.needExp;
		EXP.value = (float)curExp/needExp;
	}
	
	//设置Button的显示与影藏
	void Update()
	{
		// Throttles the refresh to one frame in ten. At 60 fps that is six refreshes a second,
		// which is enough for a seconds countdown.
		if(Time.frameCount % 10 != 0)
			return;
		
		// Reloads when no config is loaded or when the loaded row belongs to another pet, so a
		// change to the public petIndex takes effect on the next refresh.
		if(petData==null||petData.petId != petIndex)
		{
			UpdatePetData();
			return;
		}
		
		// An owned pet (level 1..3) gets the full card; a pet not owned yet (level 0) goes to the else
		// branch, which hides the controls.
		if(Pet_Manager.GetPetLevel(petIndex)!=0)
		{
			setButtonVisible(true);
			// Level 3 is the top level this card handles, so there is nothing left to hatch.
			buttonHatch.SetActive(Pet_Manager.GetPetLevel(petIndex)!=3);
			hatchCD.gameObject.SetActive(Pet_Manager.GetPetLevel(petIndex)!=3);
			levelLabel.text="LV."+Pet_Manager.GetPetLevel(petIndex);
			/////////////////////////////////
			
			if(DataUtil.GetBool("haveReward_"+petIndex)==true)
			{
				searchLabel.text="获 得";
			}
			else
			{
				searchLabel.text="寻 宝";
			}
			
			
			// A search is running when its flag is 1 and no more than 21600 seconds have passed.
			// For example, a search started 3600 s ago gives leaveSeconds 18000, shown as
			// 05:00:00.
			if(PlayerPrefs.GetInt("isSearchStartd"+petIndex.ToString())==1&&!isSearchEnd())
			{
				getRewardButton.SetActive(false);
				searchLabel.text="获 得";
				isRewardSeted=true;
				buttonSearch.SetActive(false);
				buttonsearchSpeed.SetActive(true);
				searchCD.gameObject.SetActive(true);
				leaveSeconds = totalSearchSeconds-returnTimeSub(PlayerPrefs.GetString("isSearchTime"+petIndex.ToString()));
				searchCD.text = formatTime(leaveSeconds);
				if(returnTimeSub(lastSearchTime)>1)
				{
					lastSearchTime = DateTime.Now;
				}
			}
			else
			{
				buttonsearchSpeed.SetActive(false);
				searchCD.gameObject.SetActive(false);
				// buttonSearch is set before getRewardButton reads it. The reward button therefore
				// shows only when neither the search button nor the speed button is active, which
				// is the case of a pending reward.
				buttonSearch.SetActive(Pet_Manager.GetPetLevel(petIndex)!=0&&searchLabel.text=="寻 宝"&&!buttonsearchSpeed.activeSelf);
				getRewardButton.SetActive(Pet_Manager.GetPetLevel(petIndex)!=0&&!buttonsearchSpeed.activeSelf&&!buttonSearch.activeSelf);
			}
			// isSearchEnd is also true when no start time was ever stored. This block then
			// overrides the else branch above and shows the search button whatever the label says.
			if(isSearchEnd())
			{
				if(DataUtil.GetBool("haveReward_"+petIndex)==true)
				{
					searchLabel.text="获 得";
				}
				else
				{
					searchLabel.text="寻 宝";
				}
				searchCD.gameObject.SetActive(false);
				buttonSearch.SetActive(Pet_Manager.GetPetLevel(petIndex)!=0);
				buttonsearchSpeed.SetActive(false);
				leaveSeconds=totalSearchSeconds;
				isRewardSeted=false;
			}
			
			// For example, if the hatch began 600 s ago, hatchSeconds is 3000 and the label reads
			// 00:50:00.
			if(PlayerPrefs.GetInt("isHatchStartd"+petIndex.ToString())==1&&!isHatchEnd())
			{
				hatchLabel.text="加 速";
				hatchSprite.gameObject.SetActive(true);
				hatchSeconds =totalHatchSeconds - returnTimeSub(PlayerPrefs.GetString("isHatchTime"+petIndex.ToString())) ;
				
				Debug.Log("start hatch cd"+petIndex.ToString());
				
				hatchCD.text=formatTime(hatchSeconds);
				if(returnTimeSub(lastHatchTime)>1)
				{
					lastHatchTime= DateTime.Now;
				}
				
			}
			// Clearing the stored flag here makes the running check above fail on later refreshes,
			// and the label returns to the feed text.
			if(isHatchEnd())
			{
				hatchLabel.text="喂 养";
				hatchSprite.gameObject.SetActive(false);
				hatchCD.gameObject.SetActive(false);
				PlayerPrefs.SetInt("isHatchStartd"+petIndex.ToString(), 0);
				hatchSeconds=totalHatchSeconds;
			}
			
			
			
			/////////////////////////////////////
			int petLevel=Pet_Manager.GetPetLevel(petIndex);
			

			skillText.text=petData.skill;
			// Re-read from PlayerPrefs on each refresh, so this replaces the value petHatch
			// assigned from Pet_Manager.expValue.
			curExp = PlayerPrefs.GetInt(Enum.GetName(typeof(PetLevel), petIndex));
			needExp=petData.needExp;
			
			if(Pet_Manager.GetPetLevel(petIndex)<3)
			{
				// Shows progress as a fraction, for example 30/60. At level 3 the bar is filled
				// and the full-level text is shown instead.
				EXP.value=(float)curExp/needExp;
				EXPRate.text=curExp.ToString()+"/"+needExp.ToString();
				
				
				
			}
			else
			{
				EXP.value=1;
				EXPRate.text="已满级";	
			}
			
			searchBg.SetActive(Pet_Manager.GetPetLevel(petIndex)!=0);
			buttonCall.SetActive(Pet_Manager.GetPetLevel(petIndex)!=0);
			if(petIndex==Pet_Manager.GetCurPet())
			{
				buttonCallSprite.GetComponent<UISprite>().spriteName="yizhaohuan";
			}
			else
			{
				buttonCallSprite.GetComponent<UISprite>().spriteName="zhaohuan";
			}
			// When both buttons are up, the countdown and speed-up controls are hidden so that
			// only one action is offered.
			if(getRewardButton.activeSelf&&buttonSearch.activeSelf)
			{
				searchCD.gameObject.SetActive(false);
				buttonsearchSpeed.SetActive(false);
			}
			
		}
		else
		{
			
			// setButtonVisible(false) also hides skillInronduce, so the intro is switched back on
			// afterwards. That keeps the skill visible for a pet not yet owned.
			setButtonVisible(false);
			buttonSearch.SetActive(false);
			getRewardButton.SetActive(false);
			buttonsearchSpeed.SetActive(false);
			searchCD.gameObject.SetActive(false);
			skillInronduce.SetActive(true);
			
			skillText.text=petData.skill;
			
			
		}
	
	}
	
	

	void FixedUpdate()
	{
		
	}
	
	
	
	/// <summary>
	/// 寻宝
	/// </summary>
	public void Search()
	{
		///disable search if had get reward
		if(searchLabel.text=="获 得")
			return;
		
		// Update writes the claim text both while a search runs and while its reward is unclaimed,
		// so the check above blocks a new roll in either case.
		reward=Pet_Manager.findRewardInfo(petIndex);
		setReward();
		// The flag and start time are written after setReward, so the reward is already stored
		// when the countdown begins. DateTime.Now.ToString and the later DateTime.Parse both use
		// the current culture's format.
		PlayerPrefs.SetInt("isSearchStartd"+petIndex.ToString(), 1);
		PlayerPrefs.SetString("isSearchTime"+petIndex.ToString(), DateTime.Now.ToString());
		
		
	}
	/// <summary>
	/// 获取寻宝奖励
	/// </summary>
	public void getPetReward()
	{
		getReward();
		DataUtil.SetBool("haveReward_"+petIndex,false);
	   
	}
	/// <summary>
	/// 升级
	/// </summary>
	public void petUpdate()
	{
		// The label picks the mode. The speed-up text means a hatch timer is running, and 5
		// diamonds clear its flag. The stored hatch time stays, so Update then takes neither the
		// running branch nor the ended branch.
		if(hatchLabel.text=="加 速")
		{
			if(GameRecordUtil.GetCurrency(UICurrencyType.Diamond)>=5)
			{
				GameRecordUtil.AddCurrency(UICurrencyType.Diamond,-5,UICurrencyType.PetWeiYangJiaSu);
				PlayerPrefs.SetInt("isHatchStartd"+petIndex.ToString(), 0);
				hatchCD.gameObject.SetActive(false);
				hatchSprite.gameObject.SetActive(false);
				hatchLabel.text="喂 养";
				hatchCD.text = string.Empty;
			}
			else
			{
				// With too few diamonds, a 120-diamond purchase is opened and the speed-up is not
				// applied.
				GameRecordUtil.BuyCurrency(UICurrencyType.Diamond,120,true,true);
			}
			
	
		}
		else
		{
			Pet_Panel.self.isApplePay=true;
			// Passes this item to the hatch panel, which is then shown.
			PetHatchPanel.setPetIndex(petIndex,this);
			UIManager.instance.ShowPanel("PetHatchPanel",300);

		}
		
	}

	public void searchSpeed()
	{
		// Clearing the flag while haveReward_ is still true from Search sends Update to its else
		// branch. There the label stays on the claim text and the reward button shows.
		if(GameRecordUtil.GetCurrency(UICurrencyType.Diamond)>=5)
		{
			GameRecordUtil.AddCurrency(UICurrencyType.Diamond,-5,UICurrencyType.PetXunBaoJiaSu);
			PlayerPrefs.SetInt("isSearchStartd"+petIndex.ToString(), 0);
			buttonsearchSpeed.SetActive(false);
			searchCD.gameObject.SetActive(false);
			searchLabel.text="获 得";
			searchCD.gameObject.SetActive(false);
			getRewardButton.SetActive(true);
		}
		else
		{
			GameRecordUtil.BuyCurrency(UICurrencyType.Diamond,120,true,true);
		}
		
	}

 



	public  bool isSearchEnd()
	{
		// No stored start time counts as ended, so a pet that never searched can search.
		if(PlayerPrefs.GetString("isSearchTime"+petIndex.ToString())==string.Empty)
		{
			return true;
		}
		DateTime start=DateTime.Parse(PlayerPrefs.GetString("isSearchTime"+petIndex.ToString()));
		double seconds=DateTime.Now.Subtract(start).TotalSeconds;
		// Whole elapsed seconds must exceed the total, so at exactly 21600 the search still counts
		// as running.
		return (int)seconds>totalSearchSeconds;
	}
	
	public  bool isHatchEnd()
	{
		if(PlayerPrefs.GetString("isHatchTime"+petIndex.ToString())==string.Empty)
		{
			return true;
		}
		DateTime start=DateTime.Parse(PlayerPrefs.GetString("isHatchTime"+petIndex.ToString()));
		double seconds=DateTime.Now.Subtract(start).TotalSeconds;
		// As in isSearchEnd, a hatch at exactly 3600 elapsed seconds still counts as running.
		return (int)seconds>totalHatchSeconds;
	}
	
	
	private void DoHatchCD()
	{
		while(hatchSeconds>=0)
		{
			hatchSeconds--;
			Debug.Log(hatchSeconds);
		}
	}
	
	/// <summary>
	/// 获取寻宝奖励
	/// </summary>
	public void setReward()
	{
		// If the chance entries are missing, the swallowed exceptions leave 100 and 0, so every
		// roll lands in slot 0.
		int chance0 = 100;
		int chance1 = 0;
		try{
			chance0=Convert.ToInt32(reward.chance[0]);
		}catch{}
		
		try
		{
			chance1= Convert.ToInt32(reward.chance[1]);
		}catch{}


		// These are reset first, so a failed slot lookup stores type 0 and amount 0. getReward
		// then matches no type and grants nothing.
		rewardType=0;
		rewardNum=0;
		
		System.Random random=new System.Random();
		// roll is in 0..99. With chances 60 and 30, 0-59 picks slot 0, 60-89 slot 1 and 90-99 slot 2.
		int roll= random.Next(0,100);
		if(roll>=0&&roll<chance0)
		{
			try{
				rewardType=Convert.ToInt32(reward.rewardType[0]);
				rewardNum=Convert.ToInt32(reward.num[0]);
			}catch{}
		}
		else if(roll>=chance0&&roll<chance0+chance1)
		{
			try{
				rewardType=Convert.ToInt32(reward.rewardType[1]);
				rewardNum=Convert.ToInt32(reward.num[1]);
			}catch{}
		}
		else
		{
			try{
				rewardType=Convert.ToInt32(reward.rewardType[2]);
				rewardNum=Convert.ToInt32(reward.num[2]);
			}catch{}
		}
		
		// Kept in DataUtil so that a pending reward survives reloads until getReward reads it
		// back.
		DataUtil.SetBool("haveReward_"+petIndex,true);
		DataUtil.SetInt("petRewardType_"+petIndex,rewardType);
		DataUtil.SetInt("petRewardNum_"+petIndex,rewardNum);
	}
	
	public void getReward()
	{
		int type =DataUtil.GetInt("petRewardType_"+petIndex);
		int amount=DataUtil.GetInt("petRewardNum_"+petIndex);
		
		string spriteName=string.Empty;

		// Type 1 is coins and uses Atlas1; every other type uses Atlas2. Types 2 to 4 grant
		// diamonds, magnets and apples.
		rewardSprite.atlas= type==1 ? Atlas1 : Atlas2;
		if(type==1)
		{
			spriteName="8";
			GameRecordUtil.AddCurrency(UICurrencyType.Coin,amount,UICurrencyType.None);
		}
		else if(type==2)
		{
			spriteName="zuanshi";
			GameRecordUtil.AddCurrency(UICurrencyType.Diamond,amount,UICurrencyType.None);
		}
		else if(type==3)
		{
			spriteName="citie-icon";
			GameRecordUtil.AddCurrency(UICurrencyType.Tools2_Magnet,amount,UICurrencyType.None);
		}
		else if(type==4)
		{
			spriteName="pingguo";
			GameRecordUtil.AddCurrency(UICurrencyType.Tools1_Apple,amount,UICurrencyType.None);
		}
		rewardSprite.spriteName=spriteName;
		rewardSprite.MakePixelPerfect();
		// MakePixelPerfect sets the native size; the coin sprite is then forced to 144 by 120.
		if(spriteName=="8")
		{
			rewardSprite.SetDimensions(144,120);
		}
		rewardNumLabel.text="x"+amount;
		
		
		rewardContent.SetActive(true);
		tsReward.ResetToBeginning();
		tsReward.PlayForward();
		
		
		// Clears the reward and swaps the buttons at once instead of waiting up to ten frames for
		// Update.
		DataUtil.SetBool("haveReward_"+petIndex.ToString(),false);
		searchLabel.text="寻 宝";
		getRewardButton.SetActive(false);
		buttonSearch.SetActive(true);
		
	
	
	}
	
	public void setCurPet()
	{
		// Tapping the current pet stores 0. Tapping any other pet makes that pet current.
		if(Pet_Manager.GetCurPet()==petIndex)
		{
			Pet_Manager.SetCurPet(0);
		}
		else
		{
			Pet_Manager.SetCurPet(petIndex);
		}
	
	}
	
	
	private string formatTime(int second)
	{
		// For example, 3725 seconds splits into 1 h, 2 min and 5 s and prints as 01:02:05. Hours
		// are not wrapped at 24.
		int hour=second/3600;
		int minute=(second-hour*3600)/60;
		second=second-hour*3600-minute*60;
		return getTwoLength(hour)+":"+getTwoLength(minute)+":"+getTwoLength(second);
	}

	static private string getTwoLength(int data) {
		
		// Pads values below 10 with a leading zero, so 7 becomes "07" and 12 stays "12".
		if(data<10)
		{
			return "0"+data;
		}
		return string.Empty+data;
	}
	
	public int returnTimeSub(string time)
	{
		// Parses the same DateTime.Now.ToString text that Search and petHatch stored, and
		// truncates the elapsed seconds toward zero.
		DateTime start=DateTime.Parse(time);
		double seconds=DateTime.Now.Subtract(start).TotalSeconds;
		return (int)seconds;
	}
	public int returnTimeSub(DateTime time)
	{
		double seconds=DateTime.Now.Subtract(time).TotalSeconds;
		return (int)seconds;
	}
	
	///是否打开界面
	public void setButtonVisible(bool visible)
	{
		buttonHatch.SetActive(visible);
		buttonCall.SetActive(visible);
		EXP.gameObject.SetActive(visible);
		levelLabel.gameObject.SetActive(visible);
		hatchCD.gameObject.SetActive(visible);
		skillInronduce.SetActive(visible);
	}
	
	public void petHatch(int addExp)
	{
		// addExp is used twice: as the fruit id that JuageNum checks and SubItem spends, and as
		// the value passed to PetLevelUP. The pet needs enough of that fruit and a level below 3,
		// or nothing happens.
		int tempPetLevel=Pet_Manager.GetPetLevel(petIndex);
		int needCount=Pet_Manager.GetPetNeedApple(petIndex);
		if(JuageNum(addExp,needCount)&&tempPetLevel<3)
		{
			// Fruit is spent before the level-up call, and only after JuageNum has confirmed the
			// stock.
			SubItem(addExp,needCount);
			bool leveledUp=  Pet_Manager.PetLevelUP(petIndex,addExp);
			curExp=Pet_Manager.expValue.cupEXP;
			needExp=Pet_Manager.expValue.needEXP;
			// Starts the hatch timer that Update counts down and isHatchEnd checks.
			PlayerPrefs.SetInt("isHatchStartd"+petIndex.ToString(), 1);
			PlayerPrefs.SetString("isHatchTime"+petIndex.ToString(), DateTime.Now.ToString());
			hatchCD.gameObject.SetActive(true);
			lastHatchTime = DateTime.Now;
			if(leveledUp==true)
			{
				// Even pet indices use effect2 and hatchEffect2, and odd ones use effect1 and
				// hatchEffect1. A level-up plays the effect, and a plain feed plays the hatch
				// effect.
				if(petIndex%2==0)
				{
					hideEffect();
					petEffect.SetActive(true);
					effect2.SetActive(false);
					effect2.SetActive(true);
				}
				else
				{	                        
					hideEffect();
					petEffect.SetActive(true);
					effect1.SetActive(false);
					effect1.SetActive(true);
				}

			}else 
			{
				if(petIndex%2==0)
				{
					
					hideEffect();
					petEffect.SetActive(true);
					hatchEffect2.SetActive(true);
				}
				else
				{
					
					hideEffect();
					petEffect.SetActive(true);
					hatchEffect1.SetActive(true);
				}
			}
			hatchLabel.text="加 速";
		}
		
		
		
	}
	
	public void hideEffect()
	{
		// Turns off all four effects, so only the one chosen in petHatch shows.
		effect1.SetActive(false);
		effect2.SetActive(false);
		hatchEffect1.SetActive(false);
		hatchEffect2.SetActive(false);
	}
	
	/// <summary>
	/// fruitId is the fruit id: 1 apple, 2 orange, 3 banana, 10 watermelon; any other id never passes.
	/// </summary>
	public bool JuageNum(int fruitId, int need){
		
		switch(fruitId)
		{
		case 1:
			return GameRecordUtil.GetCurrency(UICurrencyType.Tools1_Apple)>=need;
		case 2:
			return GameRecordUtil.GetCurrency(UICurrencyType.Tools5_Orange)>=need;
		case 3:
			return GameRecordUtil.GetCurrency(UICurrencyType.Tools6_Banana)>=need;
		case 10:
			return GameRecordUtil.GetCurrency(UICurrencyType.Tools7_Watermelon)>=need;
		default:
			return false;
		}
		
	}
	
	public void SubItem(int fruitId, int need){
		
		
		// An id outside the four cases deducts nothing. petHatch calls JuageNum first, and that
		// rejects such ids.
		switch(fruitId)
		{
		case 1:
			GameRecordUtil.AddCurrency(UICurrencyType.Tools1_Apple,-need,UICurrencyType.None);
			break;
		case 2:
			GameRecordUtil.AddCurrency(UICurrencyType.Tools5_Orange, -need,UICurrencyType.None);
			break;
		case 3:
			GameRecordUtil.AddCurrency(UICurrencyType.Tools6_Banana, -need,UICurrencyType.None);
			break;
		case 10:
			GameRecordUtil.AddCurrency(UICurrencyType.Tools7_Watermelon, -need,UICurrencyType.None);
			break;
		}

	}
	
	public void closeReward()
	{
		rewardContent.SetActive(false);
	}
	
}
