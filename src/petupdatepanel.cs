/*
 * Runs the pet purchase panel. When enabled, it picks the highest-numbered pet not yet owned,
 * shows its name, skill, model and price, and plays an opening scale and rotation tween. buyPet
 * either spends coins or starts a payment. BuyPetSucessed sets the bought pet to level 1,
 * refreshes Pet_Panel's grid and moves on to the next unowned pet, closing once all 8 pets are
 * owned. close hides the panel and brings back whichever window opened it.
 */
using UnityEngine;
using LitJson;
using LanbeRa;

public class petupdatepanel : MonoBehaviour {

	public static petupdatepanel instance;
	public GameObject center;
	public Vector3 rotationFrom;
	public Vector3 scaleFrom;
	public 	GameObject backGrand;
	public float alphaFrom;
	public float duration;
	public GameObject[] petShow=new GameObject[7];
	public GameObject buttonBuy;
	public UILabel petName;
	public UILabel petSkill;
	public UILabel buttonText;
	
	public GameObject diamondContent;
	public UILabel diamondNum;
	public UILabel rmbLabel;
	public UILabel costLabelDes;
	
	public GameObject petContent;
	
	private GameObject pet;
	
	private StrongerChoosePanel strongerChoosePanel;

	public int petShowIndex=0;
	private int curShowIndex;
	
	/// <summary>
	/// Indexed by petId - 1. Values of 100 and above, here those for pets 1 and 6, are coin prices.
	/// The rest are cast to ChargeID for payments.
	/// </summary>
	private int[] petValue=new int[]{2000,35,36,38,37,6000,39,40};
	private PetXmlData data;

	public GameObject preWindow;
// Use this for initialization


	
	void Start () {
		// instance is assigned only once Start has run.
		instance=this;
	}
	
	void OnEnable()
	{
		GameObject panel= UIManager.instance.GetPanel("StrongerChoosePanel2");
		if(panel!=null)
		{
		strongerChoosePanel = panel.GetComponent<StrongerChoosePanel>();
		}
		updateUI();
		updateText();
		
		setTweenValue();
		playTween();
	}
 
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
		{

   			// Escape is ignored while the red packet dialog, the currency purchase panel or the
   			// super gift panel is open, so those windows can handle it first.
   			if (HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
			{
				return;
			}
			
			GameObject panelSuperGift = UIManager.instance.GetPanel("Panel_SuperGift");
			GameObject panelBuyCurrency = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
			if (panelBuyCurrency != null && panelBuyCurrency.activeSelf)
			{
				return;
			}
			if (panelSuperGift != null && panelSuperGift.activeSelf)
			{
				return;
			}

		   	close();

		}

	}
	
	private void updateUI()
	{
		int petNum=Pet_Manager.GetPetUnlockNum();
		// With all pets owned, the prices are hidden and curShowIndex falls back to 1, so
		// updateText shows pet 1.
		if(petNum>=8)
		{
			if(buttonText!=null)
			{
				buttonText.text="已满";
			}
			diamondContent.SetActive(false);
			rmbLabel.gameObject.SetActive(false);
			costLabelDes.gameObject.SetActive(false);
			
			curShowIndex=1;
		}
		else
		{
			// Scans from 8 down to 1 and stops at the first pet whose level is 0, so the highest
			// unowned pet is offered. For example, if 7 and 8 are owned and 6 is not, pet 6 is
			// offered at 6000.
			for(int i=8;i>0;i--)
			{
				if(Pet_Manager.GetPetLevel(i)==0)
				{
					data = ConfigManager.Instance.GetPetConfig(i,1);
					if(i==1||i==6)
					{
						diamondContent.SetActive(true);
						rmbLabel.gameObject.SetActive(false);
						costLabelDes.gameObject.SetActive(false);
						diamondNum.text=string.Empty+petValue[i-1];
					}
					else
					{
						diamondContent.SetActive(false);
						rmbLabel.gameObject.SetActive(true);
						// The price text comes from the pay config entry for that ChargeID, in
						// yuan.
						rmbLabel.text=ConfigManager.Instance.GetPayConfig((ChargeID) petValue[i-1]).GetYuan()+ "元购买";
						costLabelDes.gameObject.SetActive(true);
						costLabelDes.text=string.Format("本次需支付资费{0}元，是否确认支付",ConfigManager.Instance.GetPayConfig((ChargeID) petValue[i-1]).GetYuan());
				
					}
					OnChangePet(data);
					break;
				}
			}
		}
	}
	
	private void updateText()
	{
		// Always reads the level-1 config for curShowIndex. After updateUI this sets the same name
		// and skill as OnChangePet.
		data=ConfigManager.Instance.GetPetConfig(curShowIndex,1);
		petSkill.text=data.skill;
		this.petName.text= data.name;
	}
	
	
	//change the pet skill
	public void OnChangePet(PetXmlData data,bool mustUpdate=false)
	{
		this.petName.text = data.name;
		petSkill.text=data.skill;
		// Pets 1, 2 and 7 are scaled to 600. All other pets are scaled to 60000.
		if(data.petId==1||data.petId==7||data.petId==2)
		{
			petContent.transform.localScale=new Vector3(600,600,600);
		}
		else
		{
			petContent.transform.localScale=new Vector3(60000,60000,60000);
		}

		if(pet!=null)
		{
			// The previous model is destroyed right away, so petContent holds only one shown pet.
			DestroyImmediate(pet.gameObject);
		}
		int level=Pet_Manager.GetPetLevel(petShowIndex);
		if(level==1||level==0)
		{
			// Whatever the level, the model comes from petShow[petId - 1].
			pet=NGUITools.AddChild(petContent,petShow[data.petId- 1]);
		}
		else if(level==2)
		{	
			pet=NGUITools.AddChild(petContent,petShow[data.petId - 1]);
		}
		else
		{
			pet=NGUITools.AddChild(petContent,petShow[data.petId-1]);
		}
		pet.GetComponent<Animation>().Play("stand");
		if(data.petId==7||data.petId==2)
		{
			pet.transform.localPosition=new Vector3(0,0.2f,0);
		}
		
		pet.SetActive(true);
		GameObject petEffect=GameObject.FindGameObjectWithTag("PetEffect");
		if(petEffect!=null)
		{
			petEffect.SetActive(false);
		}
		
		// Records the shown pet. buyPet and BuyPetSucessed use it to index petValue and to set the
		// level.
		curShowIndex=data.petId;

	}
	
	public void buyPet()
	{
		int petNum=Pet_Manager.GetPetUnlockNum();
		if(petNum==8)
		{
			close();
			return;
		}
		
		// Values below 100 are ChargeIDs and go through the payment flow with a callback. The rest
		// are coin costs; for example, pet 6 needs 6000 coins, and with fewer coins a 10000-coin
		// purchase opens instead.
		if(petValue[curShowIndex-1] < 100)
		{
			TSingleton<PaymentManager>.Instance.StartPayment((ChargeID) petValue[curShowIndex-1],new PaymentManager.PaymentCallback(BuyPetSucessed),null);
		}
		else
		{
			if (GameRecordUtil.GetCurrency(UICurrencyType.Coin) >= petValue[curShowIndex-1])
			{
				// The coin spend is recorded with a source type offset by curShowIndex from
				// Pet1_金猪.
				GameRecordUtil.AddCurrency(UICurrencyType.Coin, -petValue[curShowIndex-1],(UICurrencyType) (UICurrencyType.Pet1_金猪+curShowIndex));
				// The coin path calls the success handler directly, with ChargeID.None.
				BuyPetSucessed(ChargeID.None, true,null);
			}else
			{
				GameRecordUtil.BuyCurrency(UICurrencyType.Coin,10000,true,false);
			}
		}
	
	
	}
	
	public void BuyPetSucessed(ChargeID chargeId,bool isSuccess,System.Object param)
	{
		
		if(isSuccess==false)
		{
			return;
		}
		// Marks the pet as owned before counting, so that buying the last pet closes the panel.
		Pet_Manager.SetPetLevel(curShowIndex, 1);
		
		int petNum=Pet_Manager.GetPetUnlockNum();
		if(petNum==8)
		{
			close();
			return;
		}
		
		GameObject panel= UIManager.instance.GetPanel("Pet_Panel");
		if(panel!=null)
		{
			Pet_Panel.self.UpdatePetGrid(curShowIndex);
		}

		// Refreshes the offer to the next unowned pet.
		updateUI();
		updateText();
		
	}
	
	private void setTweenValue()
	{
		center.GetComponent<TweenRotation>().from=rotationFrom;
		center.GetComponent<TweenScale>().from=scaleFrom;
		center.GetComponent<TweenRotation>().duration=duration;
		center.GetComponent<TweenScale>().duration=duration;
	}
	
	private void playTween()
	{
		center.GetComponent<TweenScale>().ResetToBeginning();
		center.GetComponent<TweenScale>().Play(true);
		center.GetComponent<TweenRotation>().ResetToBeginning();
		center.GetComponent<TweenRotation>().Play(true);
	}
	
	public void close()
	{
		UIManager.instance.HidePanel("PetBuyPanel",false);
		if(preWindow!=null)
		{
			// A DieOverPanel is not reactivated; DieOver3Panel is shown in its place. preWindow is
			// then cleared, so a second close call does nothing more.
			if(preWindow.GetComponent<DieOverPanel>()!=null)
			{
				UIManager.instance.ShowPanel("DieOver3Panel",0);
			
			}
			else
			{
				preWindow.SetActive(true);
			}
			preWindow=null;
		}

	}
}
