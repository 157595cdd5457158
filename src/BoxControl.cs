/*
 * Rolls random chest rewards, lays out up to three reward icons, and grants the rolled items when
 * the box closes. Start parses the award table and calls DataInit2, which replays the gift tweens
 * and calls InitGift to roll one award per visible slot into slotAwards. A panel passes in the
 * animator and the effect object through SetAni. BoxClose grants slotAwards, resets the animator,
 * refreshes whichever box panel is open, then rolls again.
 */
using UnityEngine;
public class BoxControl : MonoBehaviour {

    private GameObject BoxEff;
    private Animator animators;
    private int openingParam;
    private int closeParam;
    public GameObject GiftParent;
    private Vector3 giftPos;
    public GameObject[] GiftsItem;
    public AudioClip boxOpen;
    private LotteryAward[] awardItems;
    private int targetAward;
    private int[] slotAwards;
    public int BoxOpenCount = 0;

    /// <summary>
    /// Weights for the entries of awards, in the same order. They sum to 100 to match the 0–99 roll
    /// in CalculateAward.
    /// </summary>
    private float[] probabilitys = new float[] { 25.0f, 15.0f, 15.0f, 25.0f, 10.0f,5.0f,5.0f };
    /// <summary>
    /// Each entry is "itemId-count" and is split on '-' by initData; for example, the second entry
    /// is item 2 with count 100.
    /// </summary>
    private string[] awards = new string[] { 2 + "-" + 50, 2 + "-" + 100 , 1 + "-" + 2, 3 + "-" + 1, 11 + "-" + 1,12 + "-" + 1, 13 + "-" + 1 };
	void Start () {
        initData();
        slotAwards = new int[GiftsItem.Length];
        giftPos = GiftParent.transform.localPosition;

        DataInit2();
	}
    /// <summary>
    /// 初始化奖品
    /// </summary>
    private void initData() {
        awardItems = new LotteryAward[awards.Length];
        for (int i = 0; i < awards.Length; i++)
        {
            string[] strs = awards[i].Split(new char[] { '-' });
            int itemId = int.Parse(strs[0]);
            int count = int.Parse(strs[1]);
            awardItems[i] = new LotteryAward(itemId, count, 0);
        }
    }

    void OnEnable() {
        GiftParent.SetActive(false);
        // On the first activation OnEnable runs before Start, so awardItems is still null and the
        // roll is left to Start.
        if (awardItems == null)
            return ;
        DataInit2();
    }

	private void DataInit2(){
        GiftParent.transform.localPosition = giftPos;
        GiftParent.transform.localScale = Vector3.one * 0.1f;

       TweenPosition tweenp= GiftParent.GetComponent<TweenPosition>();
       tweenp.ResetToBeginning();
       tweenp.PlayForward();

       TweenScale tween = GiftParent.GetComponent<TweenScale>();
       tween.ResetToBeginning();
       tween.PlayForward();

        InitGift();
    }

    public void InitGift() {
        //生成奖品
        if (UIManager.instance.GetPanel("game_COMPLETE") != null && UIManager.instance.GetPanel("game_COMPLETE").activeSelf)
        {
            // On the level-complete screen the count is the chests earned, capped at 3 to match
            // the layout cases below. On other screens BoxOpenCount keeps the value last given to
            // setBoxCount.
            BoxOpenCount = LanbeRa.TSingleton<TmpRecordMgr>.Instance.playerStat.Chest > 3 ? 3 : LanbeRa.TSingleton<TmpRecordMgr>.Instance.playerStat.Chest;
        }
        int length = BoxOpenCount;
        for (int i = 0; i < length; i++)
        {
            slotAwards[i] = -1;
            CalculateAward();
            slotAwards[i] = targetAward;
            Vector3 pos = GiftsItem[i].transform.localPosition;
            UISprite icon = GiftsItem[i].transform.GetComponent<UISprite>();
            // Slots are spaced in steps of 150. Three slots sit at x -300, 0 and 300, two at -90
            // and 90, and one at 0.
            if (length == 3)
            {
                pos.x = (i - 1) * 2f * 150;
            }
            else if (length % 2 == 0)
            {
                pos.x = (i == 0 ? -0.6f : 0.6f) * 150;
            }
            else
                pos.x = 0f;
            LotteryAward award = awardItems[targetAward];
            LTItem item = LanbeRa.TSingleton<ItemManager>.Instance.GetItem(award.itemId);
            GiftsItem[i].transform.localPosition = pos;
            icon.spriteName = item.spriteName;
            icon.GetComponentsInChildren<UILabel>(true)[0].text = "x"+awardItems[targetAward].count;
            icon.MakePixelPerfect();
            if (award.itemId == 3) //补血道具特殊处理
            {
                icon.SetDimensions(120, 120);
            }
            if (award.itemId == 4) //补满生命道具特殊处理
            {
                icon.SetDimensions(160, 160);
            }
            if (!GiftsItem[i].activeSelf)
            {
                GiftsItem[i].SetActive(true);
            }
        }
        // Unused slots are marked -1 so that BoxClose grants nothing for them.
        for (int i = length; i < GiftsItem.Length; i++)
        {
            slotAwards[i] = -1;
            GiftsItem[i].SetActive(false);
        }
    }

    void CalculateAward() {
        // The roll is 0–99, and the first entry whose running weight total is above it wins. For
        // example, a roll of 45 passes 25 and 40 and stops at 55, which is index 2.
        int ran = UnityEngine.Random.Range(0, 100);
        float tempPro = 0.0f;
        int i = 0;
        for (i = 0; i < probabilitys.Length; i++)
        {
            tempPro = tempPro + probabilitys[i];
            if (ran < tempPro)
                break;
        }
        if (i == probabilitys.Length)
        {
            i = 0;
        }
        targetAward = i;
    }

    public void SetAni(GameObject boxEff,Animator anim,int opening,int close) {
        BoxEff = boxEff;
        animators = anim;
        openingParam = opening;
        closeParam = close;
    }

    /// <summary>
    /// Uses the animator and the effect object given to SetAni, so SetAni must have run before
    /// this.
    /// </summary>
    public void BoxOpenEff() {    
        NGUITools.PlaySound(boxOpen, GameRecordUtil.EffectVolumn);
        animators.SetBool(openingParam, false);
        BoxEff.SetActive(true);
    }

    public void ShowGift() {
        for (int i = 0; i < BoxOpenCount;i++ )
            Debug.Log("show Box Count:"+BoxOpenCount);
        GiftParent.SetActive(true);
        // BoxClose runs after 2 seconds; if BoxClose is called sooner, it cancels this pending
        // call.
        Invoke("BoxClose", 2f);
    }

    public void BoxClose() {
        // Returns without granting anything or touching the animator while this object is
        // inactive, or while neither of the first two slots is shown.
        if (!this.gameObject.activeSelf || (!GiftsItem[0].activeSelf && !GiftsItem[1].activeSelf))
            return;
        //给玩家添加奖励
        CancelInvoke("BoxClose");
        // Rewards are granted only while the gift group is visible, and hiding it right after
        // makes a second call skip the granting.
        if (GiftParent.activeSelf)
        {
            for (int i = 0; i < GiftsItem.Length; i++)
            {
                if (slotAwards[i] > -1)
                {
                    LotteryAward award = awardItems[slotAwards[i]];
                    LTItem item = LanbeRa.TSingleton<ItemManager>.Instance.GetItem(award.itemId);
                    item.AddCount(award.count);
                }
            }
            GiftParent.SetActive(false);
            
            if (UIManager.instance.IsPanelActive("PublicMenuPanel"))
	            PublicMenuPanel.self.UpdateCurrencyCount();
        }
        animators.SetBool(closeParam, true);
        BoxEff.SetActive(false);
        GameObject boxPan = UIManager.instance.GetPanel("BoxOpenPanel");
        if(boxPan != null && boxPan.activeSelf){
            BoxOpenPanel p = UIManager.instance.GetPanel("BoxOpenPanel").GetComponent<BoxOpenPanel>();
            p.BoxCount.gameObject.SetActive(true);
            // Shows the stored ChestNum, which BoxOpenPanel already lowered by one when the box
            // was paid for.
            p.BoxCount.text = "x"+GameRecordUtil.GetInt("ChestNum");
            p.BuyOpen.SetActive(true);
            p.btnClose.SetActive(true);
            // With no chests left, Refresh updates the role panel's box button and hides the box
            // panel.
            if(GameRecordUtil.GetInt("ChestNum") <= 0)
            {
                UIManager.instance.GetPanel("BoxOpenPanel").GetComponent<BoxOpenPanel>().Refresh();
            }
        }else if(UIManager.instance.GetPanel("game_BoxOpen")!=null && UIManager.instance.GetPanel("game_BoxOpen").activeSelf){
            GameBoxOpen gameBoxOpen = UIManager.instance.GetPanel("game_BoxOpen").GetComponent<GameBoxOpen>();
            gameBoxOpen.BuyOpen.SetActive(true);
            gameBoxOpen.OnJump();
        }
		// Rolls new rewards and replays the tweens so the next opening starts fresh.
		DataInit2();
    }
    public void setBoxCount(int count)
    {
        BoxOpenCount = count;
    }
}
