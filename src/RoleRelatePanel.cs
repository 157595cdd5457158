/*
 * Runs a hero-selection screen. The chosen hero is kept in the saved "RoleID" record (1-based) and
 * mirrored in roleIndex (0-based), and every change of selection goes through UpdateChangeData to
 * refresh the level, life and bullet labels and the buy or upgrade buttons. Horizontal swipes read
 * in Update move the selection around the RoleCreator roster, and a later enable may jump to a
 * random locked hero. Each enable also places promotional gift buttons into two slots and may open
 * a gift panel. The entry animation is a chain of tween callbacks (PanelComeOutLogic, ComeOutEnd1,
 * ComeOutEnd2, then ComeOutEnd3_1 or ComeOutEnd3_e), and OnDisable puts those widgets back in
 * their start poses.
 */
using UnityEngine;
using System.Collections.Generic;
using LanbeRa;

public class RoleRelatePanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other code can reach the panel without a reference; OnPaymentResult also
	/// goes through it to restart weaponEff.
	/// </summary>
	public static RoleRelatePanel self;

	public GameObject ComeINLight;

	public GameObject StayLight;

	public UISprite bulletBg;

	public UISprite CostIcon;

	public UILabel CostLabel;

	public UILabel costDesLabel;

	public UILabel levelshow;

	public UILabel curLevel;

	public UILabel curLife;

	public UILabel curBullet;

	public PayPoint paybtns;

	public UILabel Morelevel;

	public GameObject ToBox;

	public GameObject ToSuperGift;

	public GameObject ToRoleGift;

	public GameObject ToXdGift;

	public GameObject PetGift;

	public GameObject ToXeGift;

	public AppearShow AppearEff;

	public AppearControl AppearConEff;

	public GameObject weaponEff;

	private float[] ViewposX = new float[]
	{
		-10f,
		-10f
	};

	/// <summary>
	/// Ids of heroes that are not yet open, with no duplicates. UpdateLockRoles rebuilds it on each
	/// enable, and RandomRole draws from it.
	/// </summary>
	private List<int> lockedRoleIds = new List<int>();

	public GameObject[] Roles;

	[HideInInspector]
	public string[] RoleName;

	public UILabel RoleNameLabel;

	public Vector2 scrollPosition = Vector2.zero;

	private Vector3 roleInitPos;

	private float showOffset;

	public GameObject Guide;

	public UILabel startLabel;

	public Transform GiftTrans1;

	public Transform GiftTrans2;

	public Transform topRight;

	/// <summary>
	/// Screen centre, worked out once with integer division (a width of 1081 gives 540). first and
	/// second return to this value between gestures, so it works as the neutral touch point.
	/// </summary>
	private Vector2 DefaultCenterPoint = new Vector2((float)(Screen.width / 2), (float)(Screen.height / 2));

	[HideInInspector]
	public int[] comeinFirst;

	[HideInInspector]
	public int[] toStand;

	public float runtime = 0.7f;

	public float turntime = 0.2f;

	/// <summary>
	/// Set true in Start. OnEnable checks it so the first enable, which comes before Start, neither
	/// plays the intro twice nor picks a random hero.
	/// </summary>
	private bool isStart;

	private bool isBuyXD_SX;

	private bool isBuyXE_JJ;

	/// <summary>
	/// Counts Update frames; nothing in this class reads it.
	/// </summary>
	private int updateTime;

	private bool islastEquil;

	private bool isChangeColor;

	private float mouseInX;

	/// <summary>
	/// Displacement of the last accepted swipe, second minus first.
	/// </summary>
	public Vector2 lastDeltaPos;

	/// <summary>
	/// Screen position where the current touch began, unless an overlay panel was open at that
	/// moment.
	/// </summary>
	public Vector2 first;

	/// <summary>
	/// Latest touch position reported in the Moved phase.
	/// </summary>
	public Vector2 second;

	/// <summary>
	/// Zero-based index of the shown hero. Every selection path sets it to RoleID - 1.
	/// </summary>
	private int roleIndex;

	private int WeaponIndex;

	[HideInInspector]
	public int buycost;

	public bool winNeedCost;

	[HideInInspector]
	public Animator[] animators;

	public UISprite petSprite;

	public GameObject petGuideContent;

	public UILabel petlabel;

	private void Awake()
	{
		RoleRelatePanel.self = this;
		// Turns the saved 1-based id into an index: RoleID 3 gives roleIndex 2, and the level
		// passed on is also made 0-based.
		this.roleIndex = GameRecordUtil.GetInt("RoleID") - 1;
		UnityEngine.Debug.Log("Init roleID:" + this.roleIndex);
		this.UpdateChangeData(this.roleIndex, GameRecordUtil.GetRoleLevel(this.roleIndex + 1) - 1);
	}

	private void Start()
	{
		this.isStart = true;
		// The intro runs only when an animator exists for the current index; the length check
		// keeps an id past the array from throwing.
		if (this.animators.Length > this.roleIndex && this.animators[this.roleIndex] != null)
		{
			this.RoleToAnother1();
			this.PanelComeOutLogic();
		}
	}

	public void OnAdjustBoxPos()
	{
		// A FirstPayGift value of 100 hides the super gift button; OnSuperGift checks the same
		// value. Any other value puts the button in GiftTrans2 before CheckRoleGIft runs, so the
		// buttons placed later fill GiftTrans1 first.
		if (GameRecordUtil.GetInt("FirstPayGift") != 100)
		{
			this.ToSuperGift.transform.parent = this.GiftTrans2;
			// Setting Transform.parent keeps the world position, so the local position is zeroed
			// to snap the button onto the slot.
			this.ToSuperGift.transform.localPosition = Vector3.zero;
			if (!this.ToSuperGift.activeSelf)
			{
				this.ToSuperGift.SetActive(true);
			}
		}
		else if (this.ToSuperGift.activeSelf)
		{
			this.ToSuperGift.SetActive(false);
			this.ToSuperGift.transform.parent = this.topRight;
		}
		this.CheckRoleGIft();
	}

	public void CheckRoleGIft()
	{
		if (!RoleCreator.Instance)
		{
			return;
		}
		// All four buttons go back under topRight first, so each slot's childCount reflects only
		// what this pass places, plus the super gift button.
		this.ToRoleGift.transform.parent = this.topRight;
		this.ToXdGift.transform.parent = this.topRight;
		this.ToXeGift.transform.parent = this.topRight;
		this.PetGift.transform.parent = this.topRight;
		bool allRolesOpen = true;
		// Checks hero ids 1 to Roles.Count - 1; any level below 1 counts as a locked hero.
		for (int i = 1; i < RoleCreator.Instance.Roles.Count; i++)
		{
			if (GameRecordUtil.GetRoleLevel(i) < 1)
			{
				allRolesOpen = false;
				break;
			}
		}
		// Priority order: role gift while a hero is locked, then the hero 4 gift below max level,
		// then the pet gift below 8 unlocked pets, then the hero 8 gift. Each shown button takes
		// GiftTrans1 if it is empty, otherwise GiftTrans2. Once both slots are full the method
		// returns, and the lower-priority buttons stay hidden.
		if (!allRolesOpen)
		{
			this.ToRoleGift.SetActive(true);
			if (this.GiftTrans1.childCount == 0)
			{
				this.ToRoleGift.transform.parent = this.GiftTrans1;
				this.ToRoleGift.transform.localPosition = Vector3.zero;
			}
			else if (this.GiftTrans2.childCount == 0)
			{
				this.ToRoleGift.transform.parent = this.GiftTrans2;
				this.ToRoleGift.transform.localPosition = Vector3.zero;
			}
			this.ToXdGift.SetActive(false);
			this.ToXeGift.SetActive(false);
			this.PetGift.SetActive(false);
			// Example: the super gift is in GiftTrans2 and the role gift just took GiftTrans1, so
			// both slots hold a child and the hero 4, pet and hero 8 buttons stay hidden.
			if (this.GiftTrans1.childCount != 0 && this.GiftTrans2.childCount != 0)
			{
				return;
			}
		}
		else
		{
			this.ToRoleGift.SetActive(false);
			this.ToRoleGift.transform.parent = this.topRight;
		}
		if (GameRecordUtil.GetRoleLevel(4) >= ConfigManager.Instance.RoleMaxLevel)
		{
			this.ToXdGift.SetActive(false);
			this.ToXdGift.transform.parent = this.topRight;
		}
		else
		{
			this.ToXdGift.SetActive(true);
			if (this.GiftTrans1.childCount == 0)
			{
				this.ToXdGift.transform.parent = this.GiftTrans1;
				this.ToXdGift.transform.localPosition = Vector3.zero;
			}
			else if (this.GiftTrans2.childCount == 0)
			{
				this.ToXdGift.transform.parent = this.GiftTrans2;
				this.ToXdGift.transform.localPosition = Vector3.zero;
			}
			this.ToXeGift.SetActive(false);
			this.PetGift.SetActive(false);
			if (this.GiftTrans1.childCount != 0 && this.GiftTrans2.childCount != 0)
			{
				return;
			}
		}
		// Reached only when a slot is still free. Unlocking 8 or more pets removes this button.
		if (Pet_Manager.GetPetUnlockNum() >= 8)
		{
			this.PetGift.SetActive(false);
			this.PetGift.transform.parent = this.topRight;
		}
		else
		{
			this.ToXeGift.SetActive(false);
			this.PetGift.SetActive(true);
			if (this.GiftTrans1.childCount == 0)
			{
				this.PetGift.transform.parent = this.GiftTrans1;
				this.PetGift.transform.localPosition = Vector3.zero;
			}
			else if (this.GiftTrans2.childCount == 0)
			{
				this.PetGift.transform.parent = this.GiftTrans2;
				this.PetGift.transform.localPosition = Vector3.zero;
			}
			if (this.GiftTrans1.childCount != 0 && this.GiftTrans2.childCount != 0)
			{
				return;
			}
		}
		// Last candidate; it takes whatever slot remains, so nothing is checked after it.
		if (GameRecordUtil.GetRoleLevel(8) >= ConfigManager.Instance.RoleMaxLevel)
		{
			this.ToXeGift.SetActive(false);
			this.ToXeGift.transform.parent = this.topRight;
		}
		else
		{
			this.ToXeGift.SetActive(true);
			if (this.GiftTrans1.childCount == 0)
			{
				this.ToXeGift.transform.parent = this.GiftTrans1;
				this.ToXeGift.transform.localPosition = Vector3.zero;
			}
			else if (this.GiftTrans2.childCount == 0)
			{
				this.ToXeGift.transform.parent = this.GiftTrans2;
				this.ToXeGift.transform.localPosition = Vector3.zero;
			}
		}
	}

	private void OnLightStay()
	{
		this.ComeINLight.SetActive(false);
		this.StayLight.SetActive(false);
	}

	public void OnLightComin()
	{
		this.ComeINLight.SetActive(false);
		if (this.animators[this.roleIndex] != null)
		{
			// Starts the come-in animation for the current hero, and 0.5 seconds later OnLightStay
			// hides both light objects.
			this.animators[this.roleIndex].SetBool(this.comeinFirst[this.roleIndex], true);
		}
		base.Invoke("OnLightStay", 0.5f);
	}

	public void OnLightClose()
	{
		this.StayLight.SetActive(false);
		this.ComeINLight.SetActive(false);
	}

	private void OnEnable()
	{
		// Resets both touch points so a gesture left over from before the panel was hidden cannot
		// count as a swipe.
		this.first = this.DefaultCenterPoint;
		this.second = this.DefaultCenterPoint;
		// Hidden here so OnPaymentResult can switch it off and on to replay it.
		this.weaponEff.SetActive(false);
		if (this.startLabel != null)
		{
			// The start button text depends on TmpRecordMgr.isOverNext.
			this.startLabel.text = ((!LanbeRa.TSingleton<TmpRecordMgr>.Instance.isOverNext) ? "开始游戏" : "继续闯关");
		}
		this.isChangeColor = true;
		int chestNum = GameRecordUtil.GetInt("ChestNum");
		this.OnAdjustBoxPos();
		// The chest button shows only when ChestNum is above zero.
		if (chestNum <= 0)
		{
			this.ToBox.SetActive(false);
		}
		else
		{
			this.ToBox.SetActive(true);
		}
		// Runs before RandomRole below, so the random pick sees the current unlock state.
		this.UpdateLockRoles();
		if (this.isStart && this.animators != null && this.animators[this.roleIndex] != null)
		{
			this.PanelComeOutLogic();
		}
		musicManager.self.onChoseRole();
		// The first enable ever only sets the isFristGame flag; later enables may open a gift
		// panel through checkAllRoleGift.
		if (DataUtil.GetBool("isFristGame"))
		{
			this.checkAllRoleGift();
		}
		else
		{
			DataUtil.SetBool("isFristGame", true);
		}
		// A random switch happens only on enables after Start, and never when IsDianXin is true.
		if (this.isStart && !LanbeRa.TSingleton<AldeniaSDK>.Instance.IsDianXin())
		{
			this.RandomRole();
		}
	}

	public void checkAllRoleGift()
	{
		if (!RoleCreator.Instance)
		{
			return;
		}
		if (LanbeRa.TSingleton<AldeniaSDK>.Instance.IsDianXin())
		{
			return;
		}
		bool allRolesOpen = true;
		for (int i = 1; i < RoleCreator.Instance.Roles.Count; i++)
		{
			if (GameRecordUtil.GetRoleLevel(i) < 1)
			{
				allRolesOpen = false;
				break;
			}
		}
		// A mission value of 2 or 4 opens the matching gift panel once, provided that hero is
		// below max level. The value is then set to -1, so the panel does not open again on the
		// next enable.
		if (LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission == 2 && !LanbeRa.TSingleton<TmpRecordMgr>.Instance.isOverNext && GameRecordUtil.GetRoleLevel(4) < ConfigManager.Instance.RoleMaxLevel)
		{
			UIManager.instance.ShowPanel("Panel_DashengGift", 700);
			LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission = -1;
		}
		else if (LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission == 4 && !LanbeRa.TSingleton<TmpRecordMgr>.Instance.isOverNext && GameRecordUtil.GetRoleLevel(8) < ConfigManager.Instance.RoleMaxLevel)
		{
			UIManager.instance.ShowPanel("Panel_JijiaGift", 700);
			LanbeRa.TSingleton<TmpRecordMgr>.Instance.CurrentMission = -1;
		}
		else if (!allRolesOpen && GameDefine.isPopWindows && !LanbeRa.TSingleton<TmpRecordMgr>.Instance.isOverNext)
		{
			UIManager.instance.ShowPanel("GiftBagPanel", 0);
			GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearAll);
		}
	}

	/// <summary>
	/// Only ids 1 to RoleCount-1 are tracked, so hero 0 never enters lockedRoleIds.
	/// </summary>
	private void UpdateLockRoles()
	{
		for (int i = 1; i < ConfigManager.Instance.RoleCount; i++)
		{
			if (!GameRecordUtil.IsRoleOpen(i))
			{
				// The Contains check keeps ids unique; Remove does nothing when the id is absent.
				if (!this.lockedRoleIds.Contains(i))
				{
					this.lockedRoleIds.Add(i);
				}
			}
			else
			{
				this.lockedRoleIds.Remove(i);
			}
		}
	}

	public int OnNextRoleLogic(bool noRand = false)
	{
		// Returns the current zero-based index; noRand does not change the result.
		return this.roleIndex;
	}

	private void ObjInit()
	{
		// Puts each entry widget back at its configured start pose. The title tween is also
		// disabled, so the next enable starts from rest.
		if (this.AppearConEff.bottom != null)
		{
			this.AppearConEff.bottom.transform.localPosition = this.AppearEff.bottom.from;
		}
		if (this.AppearConEff.left != null)
		{
			this.AppearConEff.left.transform.localPosition = this.AppearEff.left.from;
		}
		if (this.AppearConEff.right != null)
		{
			this.AppearConEff.right.transform.localPosition = this.AppearEff.right.from;
		}
		if (this.AppearConEff.Title != null)
		{
			this.AppearConEff.Title.transform.localRotation = Quaternion.Euler(this.AppearEff.Title.from);
			TweenRotation titleTween = this.AppearConEff.Title.GetComponent<TweenRotation>();
			if (titleTween != null)
			{
				titleTween.enabled = false;
			}
		}
	}

	private void PanelComeOutLogic()
	{
		// A widget is tweened only when it exists and its from and to poses differ. from and to
		// are set again after Begin, so the motion runs between the configured poses instead of
		// from wherever the widget is now.
		if (this.AppearConEff.bottom != null && this.AppearEff.bottom.from != this.AppearEff.bottom.to)
		{
			TweenPosition bottomTween = TweenPosition.Begin(this.AppearConEff.bottom, this.AppearEff.outTime1, this.AppearEff.bottom.to);
			bottomTween.ResetToBeginning();
			bottomTween.from = this.AppearEff.bottom.from;
			bottomTween.to = this.AppearEff.bottom.to;
			bottomTween.PlayForward();
		}
		if (this.AppearConEff.left != null && this.AppearEff.left.from != this.AppearEff.left.to)
		{
			TweenPosition leftTween = TweenPosition.Begin(this.AppearConEff.left, this.AppearEff.outTime1, this.AppearEff.left.to);
			leftTween.ResetToBeginning();
			leftTween.from = this.AppearEff.left.from;
			leftTween.to = this.AppearEff.left.to;
			leftTween.PlayForward();
		}
		if (this.AppearConEff.right != null && this.AppearEff.right.from != this.AppearEff.right.to)
		{
			TweenPosition rightTween = TweenPosition.Begin(this.AppearConEff.right, this.AppearEff.outTime1, this.AppearEff.right.to);
			rightTween.ResetToBeginning();
			rightTween.from = this.AppearEff.right.from;
			rightTween.to = this.AppearEff.right.to;
			rightTween.PlayForward();
			// Only the right-hand tween has a completion callback, so the chain continues to
			// ComeOutEnd1 only when the right widget exists and actually moves.
			rightTween.eventReceiver = base.gameObject;
			rightTween.callWhenFinished = "ComeOutEnd1";
		}
	}

	public void ComeOutEnd1()
	{
		if (this.AppearConEff.Title != null && this.AppearEff.Title.from != this.AppearEff.Title.to)
		{
			TweenRotation tweenRotation = TweenRotation.Begin(this.AppearConEff.Title, this.AppearEff.outTime2, Quaternion.Euler(this.AppearEff.Title.to));
			tweenRotation.ResetToBeginning();
			tweenRotation.from = this.AppearEff.Title.from;
			tweenRotation.to = this.AppearEff.Title.to;
			tweenRotation.PlayForward();
			tweenRotation.eventReceiver = base.gameObject;
			// Second step: the title rotation runs over outTime2, then ComeOutEnd2 is called.
			tweenRotation.callWhenFinished = "ComeOutEnd2";
		}
	}

	public void ComeOutEnd2()
	{
		if (this.AppearConEff.Rotate != null && this.AppearEff.Rotate.from != this.AppearEff.Rotate.to)
		{
			// The branch depends on whether the saved hero is open. An open hero spins Rotate[1]
			// and goes on to ComeOutEnd3_1; a locked hero spins Rotate[0] and goes straight to
			// ComeOutEnd3_e.
			bool isRoleOpen = GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt("RoleID"));
			GameObject rotateWidget;
			if (isRoleOpen)
			{
				rotateWidget = this.AppearConEff.Rotate[1];
			}
			else
			{
				rotateWidget = this.AppearConEff.Rotate[0];
			}
			if (rotateWidget != null)
			{
				rotateWidget.SetActive(true);
				TweenRotation tweenRotation = TweenRotation.Begin(rotateWidget, this.AppearEff.outTime3, Quaternion.Euler(this.AppearEff.Rotate.to));
				tweenRotation.ResetToBeginning();
				tweenRotation.from = this.AppearEff.Rotate.from;
				tweenRotation.to = this.AppearEff.Rotate.to;
				// Begin is called with outTime3, but the duration is then set to outTime2, so this
				// spin lasts outTime2.
				tweenRotation.duration = this.AppearEff.outTime2;
				tweenRotation.PlayForward();
				tweenRotation.eventReceiver = base.gameObject;
				if (isRoleOpen)
				{
					tweenRotation.callWhenFinished = "ComeOutEnd3_1";
				}
				else
				{
					tweenRotation.callWhenFinished = "ComeOutEnd3_e";
				}
			}
		}
	}

	public void ComeOutEnd3_1()
	{
		if (this.AppearConEff.Rotate != null && this.AppearEff.Rotate.from != this.AppearEff.Rotate.to)
		{
			// Open heroes only: a third widget, Rotate[2], spins with the same from and to angles.
			// The chain ends at ComeOutEnd3_e.
			this.AppearConEff.Rotate[2].SetActive(true);
			TweenRotation tweenRotation = TweenRotation.Begin(this.AppearConEff.Rotate[2], this.AppearEff.outTime3, Quaternion.Euler(this.AppearEff.Rotate.to));
			tweenRotation.ResetToBeginning();
			tweenRotation.from = this.AppearEff.Rotate.from;
			tweenRotation.to = this.AppearEff.Rotate.to;
			tweenRotation.PlayForward();
			tweenRotation.eventReceiver = base.gameObject;
			tweenRotation.callWhenFinished = "ComeOutEnd3_e";
		}
	}

	public void ComeOutEnd3_e()
	{
	}

	private void reSetRoleShow()
	{
		if (this.animators != null)
		{
			// Moves each hero model back to x = 0 with zero rotation; y and z are left as they
			// are.
			for (int i = 0; i < this.Roles.Length; i++)
			{
				Vector3 localPosition = this.Roles[i].transform.localPosition;
				localPosition.x = 0f;
				this.Roles[i].transform.localPosition = localPosition;
				this.Roles[i].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			}
		}
	}

	private void OnDisable()
	{
		this.ObjInit();
	}

	private void Update()
	{
		// Escape calls the shared back action only when no HongBao dialog is active and none of
		// the ten listed panels is active. In every other case the frame falls through to swipe
		// handling.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (HongBaoDialog.Instance != null && HongBaoDialog.Instance.gameObject.activeSelf)
			{
				return;
			}
			GameObject lotteryPanel = UIManager.instance.GetPanel("Panel_Lottery");
			GameObject boxOpenPanel = UIManager.instance.GetPanel("BoxOpenPanel");
			GameObject currencyBuyPanel = UIManager.instance.GetPanel("CurrencyBuyPanel");
			GameObject roleupPanel = UIManager.instance.GetPanel("RoleupPanel");
			GameObject currencyBuyPanel2 = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
			GameObject superGiftPanel = UIManager.instance.GetPanel("Panel_SuperGift");
			GameObject giftBagPanel = UIManager.instance.GetPanel("GiftBagPanel");
			GameObject jijiaGiftPanel = UIManager.instance.GetPanel("Panel_JijiaGift");
			GameObject dashengGiftPanel = UIManager.instance.GetPanel("Panel_DashengGift");
			GameObject roleBuySuggestPanel = UIManager.instance.GetPanel("RoleBuySuggest");
			if (!((lotteryPanel != null && lotteryPanel.activeSelf) || (boxOpenPanel != null && boxOpenPanel.activeSelf) || (currencyBuyPanel != null && currencyBuyPanel.activeSelf) || (roleupPanel != null && roleupPanel.activeSelf) || (currencyBuyPanel2 != null && currencyBuyPanel2.activeSelf) || (superGiftPanel != null && superGiftPanel.activeSelf) || (giftBagPanel != null && giftBagPanel.activeSelf) || (jijiaGiftPanel != null && jijiaGiftPanel.activeSelf) || (dashengGiftPanel != null && dashengGiftPanel.activeSelf) || (roleBuySuggestPanel != null && roleBuySuggestPanel.activeSelf)))
			{
				PublicMenuPanel.self.OnBack();
				return;
			}
		}
		this.OnScrollDragLogic();
		this.updateTime++;
		// Runs every frame so the come-in and stand flags are cleared soon after their states are
		// reached.
		this.CheckRunInRunOut();
	}

	private void OnGUI()
	{
	}

	private void OnScrollDragLogic()
	{
		if (Input.touchCount > 0)
		{
			// Any HongBaoDialog instance, active or not, blocks swipes completely; the Escape
			// check in Update looks at activeSelf instead.
			if (HongBaoDialog.Instance != null)
			{
				return;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				GameObject lotteryPanel = UIManager.instance.GetPanel("Panel_Lottery");
				GameObject boxOpenPanel = UIManager.instance.GetPanel("BoxOpenPanel");
				GameObject currencyBuyPanel = UIManager.instance.GetPanel("CurrencyBuyPanel");
				GameObject roleupPanel = UIManager.instance.GetPanel("RoleupPanel");
				GameObject currencyBuyPanel2 = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
				GameObject superGiftPanel = UIManager.instance.GetPanel("Panel_SuperGift");
				GameObject giftBagPanel = UIManager.instance.GetPanel("GiftBagPanel");
				GameObject roleBuySuggestPanel = UIManager.instance.GetPanel("RoleBuySuggest");
				GameObject dashengGiftPanel = UIManager.instance.GetPanel("Panel_DashengGift");
				GameObject jijiaGiftPanel = UIManager.instance.GetPanel("Panel_JijiaGift");
				// With an overlay panel open, first is not recorded, so a swipe that starts over
				// the overlay is measured from the centre or an older point.
				if ((lotteryPanel != null && lotteryPanel.activeSelf) || (boxOpenPanel != null && boxOpenPanel.activeSelf) || (currencyBuyPanel != null && currencyBuyPanel.activeSelf) || (roleupPanel != null && roleupPanel.activeSelf) || (currencyBuyPanel2 != null && currencyBuyPanel2.activeSelf) || (superGiftPanel != null && superGiftPanel.activeSelf) || (giftBagPanel != null && giftBagPanel.activeSelf) || (roleBuySuggestPanel != null && roleBuySuggestPanel.activeSelf) || (dashengGiftPanel != null && dashengGiftPanel.activeSelf) || (jijiaGiftPanel != null && jijiaGiftPanel.activeSelf))
				{
					UnityEngine.Debug.Log(string.Empty);
				}
				else
				{
					this.first = Input.GetTouch(0).position;
				}
			}
			// Moved and Ended are checked on the same touch, so second holds the last position
			// reached before the finger lifts.
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				this.second = Input.GetTouch(0).position;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				GameObject lotteryPanel = UIManager.instance.GetPanel("Panel_Lottery");
				GameObject boxOpenPanel = UIManager.instance.GetPanel("BoxOpenPanel");
				GameObject currencyBuyPanel = UIManager.instance.GetPanel("CurrencyBuyPanel");
				GameObject roleupPanel = UIManager.instance.GetPanel("RoleupPanel");
				GameObject currencyBuyPanel2 = UIManager.instance.GetPanel("CurrencyBuyPanel_2");
				GameObject superGiftPanel = UIManager.instance.GetPanel("Panel_SuperGift");
				GameObject giftBagPanel = UIManager.instance.GetPanel("GiftBagPanel");
				GameObject roleBuySuggestPanel = UIManager.instance.GetPanel("RoleBuySuggest");
				GameObject dashengGiftPanel = UIManager.instance.GetPanel("Panel_DashengGift");
				GameObject jijiaGiftPanel = UIManager.instance.GetPanel("Panel_JijiaGift");
				if ((lotteryPanel != null && lotteryPanel.activeSelf) || (boxOpenPanel != null && boxOpenPanel.activeSelf) || (currencyBuyPanel != null && currencyBuyPanel.activeSelf) || (roleupPanel != null && roleupPanel.activeSelf) || (currencyBuyPanel2 != null && currencyBuyPanel2.activeSelf) || (superGiftPanel != null && superGiftPanel.activeSelf) || (giftBagPanel != null && giftBagPanel.activeSelf) || (roleBuySuggestPanel != null && roleBuySuggestPanel.activeSelf) || (dashengGiftPanel != null && dashengGiftPanel.activeSelf) || (jijiaGiftPanel != null && jijiaGiftPanel.activeSelf))
				{
					this.first = this.DefaultCenterPoint;
					this.second = this.DefaultCenterPoint;
				}
				else
				{
					this.lastDeltaPos = this.second - this.first;
					// A swipe counts only when both ends lie between 30% and 85% of screen height
					// and the horizontal travel is over 20 pixels. Example: height 1000, first
					// (600,500), second (400,520) gives ratios 0.5 and 0.52 and dx -200, so
					// OnRightClick runs and the previous hero is chosen.
					float secondHeightRatio = this.second.y / Screen.height;
					float firstHeightRatio = this.first.y / Screen.height;
					if (secondHeightRatio <= 0.85f && secondHeightRatio >= 0.3f && firstHeightRatio <= 0.85f && firstHeightRatio >= 0.3f && Mathf.Abs(this.lastDeltaPos.x) > 20f)
					{
						if (this.second.x < this.first.x)
						{
							this.OnRightClick();
						}
						else
						{
							this.OnLeftClick();
						}
					}
					// Reset after every finished touch; a touch that ends with no Moved phase is
					// measured against this centre point.
					this.first = this.DefaultCenterPoint;
					this.second = this.DefaultCenterPoint;
				}
			}
		}
	}

	public void OnSuperGift()
	{
		// Same FirstPayGift value of 100 as OnAdjustBoxPos, so the panel cannot open once that
		// gift is gone.
		if (GameRecordUtil.GetInt("FirstPayGift") == 100)
		{
			return;
		}
		UIManager.instance.ShowPanel("Panel_SuperGift", 1100);
		LanbeRa.TSingleton<LogSender>.Instance.sendPageLog(2, "角色选择", "首冲礼包", "备注");
	}

	public void OnXDGift()
	{
		UIManager.instance.ShowPanel("GiftBagPanel", 500);
		GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearMaster);
		LanbeRa.TSingleton<LogSender>.Instance.sendPageLog(2, "角色选择", "熊大礼包", "备注");
	}

	public void OnXEGift()
	{
		UIManager.instance.ShowPanel("GiftBagPanel", 500);
		GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearMechine);
		LanbeRa.TSingleton<LogSender>.Instance.sendPageLog(2, "角色选择", "熊二礼包", "备注");
	}

	public void OnPetGift()
	{
		UIManager.instance.ShowPanel("GiftBagPanel", 500);
		GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.PetAll);
		LanbeRa.TSingleton<LogSender>.Instance.sendPageLog(2, "角色选择", "宠物礼包", "备注");
	}

	public void OnRoleGift()
	{
		UIManager.instance.ShowPanel("GiftBagPanel", 500);
		GiftBagPanel.self.SetGiftType(GiftBagPanel.GiftType.BearAll);
		LanbeRa.TSingleton<LogSender>.Instance.sendPageLog(2, "角色选择", "角色礼包", "备注");
	}

	public void setToXiongda()
	{
		// Selects hero id 1 and refreshes the stats panel.
		this.setToRole(1);
		this.UpdateAll();
	}

	private void setToRole(int nextid)
	{
		// Clears the come-in flag on the target hero's animator (nextid - 1), not on the hero
		// being left. nextid must be at least 1 and within the animator and comeinFirst arrays.
		if (this.animators[nextid - 1] != null)
		{
			this.animators[nextid - 1].SetBool(this.comeinFirst[nextid - 1], false);
		}
		GameRecordUtil.SetInt("RoleID", nextid);
		this.roleIndex = nextid - 1;
		RoleCreator.Instance.OnStayPos(nextid);
	}

	private void UpdateAll()
	{
		// Reads the level from the saved RoleID and makes it 0-based; a locked hero at level 0
		// becomes -1.
		this.UpdateChangeData(this.roleIndex, GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) - 1);
	}

	public void OnlevelUp()
	{
		musicManager.self.onClickBtn();
		// At max level only a tip is shown. Otherwise the upgrade panel opens, or, in OnlevelOver,
		// the pay flow for RoleAdd_Max starts.
		if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) >= ConfigManager.Instance.RoleMaxLevel)
		{
			UITipsShow.self.showAlertTip("当前角色已满级！");
			return;
		}
		UIManager.instance.ShowPanel("RoleupPanel", 1200);
	}

	public void OnlevelOver()
	{
		musicManager.self.onClickBtn();
		if (GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID")) >= ConfigManager.Instance.RoleMaxLevel)
		{
			UITipsShow.self.showAlertTip("当前角色已满级！");
			return;
		}
		LanbeRa.TSingleton<PaymentManager>.Instance.StartPayment(ChargeID.RoleAdd_Max, null, null);
	}

	public void OnRoleBuy()
	{
		musicManager.self.onClickBtn();
		this.winNeedCost = false;
		HeroData heroData = ConfigManager.Instance.GetHeroConfig(this.roleIndex + 1);
		// payType 3 is a real-money purchase, with payID used as a ChargeID. For other types payID
		// is the currency price taken by CostCurrency.
		if (heroData.payType == 3)
		{
			LanbeRa.TSingleton<PaymentManager>.Instance.StartPayment((ChargeID)heroData.payID, null, null);
		}
		else if (GameRecordUtil.CostCurrency((UICurrencyType)heroData.payType, heroData.payID, UICurrencyType.None))
		{
			// On a successful spend the hero gets AddRoleLevel(id, 2), the currency display and
			// stats refresh, and the spend is logged.
			GameRecordUtil.AddRoleLevel(this.roleIndex + 1, 2);
			PublicMenuPanel.self.UpdateCurrencyCount();
			this.OnPaymentResult();
			LanbeRa.TSingleton<LogSender>.Instance.sendCurrencyCostLog((UICurrencyType)heroData.payType, heroData.payID, LanbeRa.TSingleton<ItemManager>.Instance.RoleId2ItemId(this.roleIndex + 1));
		}
		else
		{
			this.buycost = heroData.payID;
			this.winNeedCost = true;
			if (heroData.payType == 1)
			{
				int currency = GameRecordUtil.GetCurrency(UICurrencyType.Diamond);
				// When the player cannot afford it, a diamond bundle is offered: 200 if the
				// shortfall is more than 120, otherwise 120. Example: holding 50 for a price of
				// 200, 50 + 120 = 170 < 200, so 200 is offered; holding 100, 220 is not below 200,
				// so 120.
				if (currency + 120 < heroData.payID)
				{
					GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 200, true, true);
				}
				else
				{
					GameRecordUtil.BuyCurrency(UICurrencyType.Diamond, 120, true, true);
				}
			}
			else
			{
				GameRecordUtil.BuyCurrency(UICurrencyType.Coin, 10000, true, true);
			}
		}
	}

	public void OnPaymentResult()
	{
		int roleLevel = GameRecordUtil.GetRoleLevel(GameRecordUtil.GetInt("RoleID"));
		UnityEngine.Debug.Log("level:" + roleLevel);
		this.UpdateChangeData(this.roleIndex, roleLevel - 1);
		// Switching weaponEff off and on again replays its effect even if it was still active.
		RoleRelatePanel.self.weaponEff.SetActive(false);
		RoleRelatePanel.self.weaponEff.SetActive(true);
		// Gift slots are checked again because unlocking or levelling a hero can change which
		// buttons qualify.
		this.CheckRoleGIft();
		if (RoleBuySuggest.Instance != null && RoleBuySuggest.Instance.gameObject.activeSelf)
		{
			UIManager.instance.HidePanel("RoleBuySuggest", false);
		}
	}

	public void UpdateChangeData(int roleIndex, int level)
	{
		// level is 0-based and the config is looked up with level + 1. The parameter roleIndex
		// hides the field, yet whether the hero is open is read from the saved RoleID.
		HeroLevelConfig heroLevelConfig = ConfigManager.Instance.GetHeroLevelConfig(level + 1);
		if (this.RoleName != null && this.RoleName.Length > roleIndex)
		{
			this.RoleNameLabel.text = this.RoleName[roleIndex];
		}
		if (heroLevelConfig != null)
		{
			// At max level the remaining-levels widget and the button's scale pulse are turned off
			// and the buy button is hidden. The upgrade button stays visible with its label set to
			// the full text.
			if (level + 1 >= ConfigManager.Instance.RoleMaxLevel)
			{
				this.Morelevel.transform.parent.gameObject.SetActive(false);
				this.paybtns.LevelAdd.transform.parent.GetComponent<TweenScale>().enabled = false;
				this.paybtns.LevelAdd.transform.parent.localScale = Vector3.one;
				this.levelshow.text = "Lv" + heroLevelConfig.level;
				level = ConfigManager.Instance.RoleMaxLevel - 1;
				this.paybtns.BuyRole.gameObject.SetActive(false);
				this.curLevel.text = "x" + heroLevelConfig.level;
				this.curLife.text = "x" + heroLevelConfig.life;
				this.curBullet.text = "x" + heroLevelConfig.bulletSize;
				if (!this.paybtns.LevelAdd.gameObject.activeSelf)
				{
					this.paybtns.LevelAdd.gameObject.SetActive(true);
				}
				this.paybtns.LevelAdd.transform.FindChild("Label").GetComponent<UILabel>().text = "满级";
			}
			else if (GameRecordUtil.IsRoleOpen(GameRecordUtil.GetInt("RoleID")))
			{
				this.levelshow.text = "Lv" + heroLevelConfig.level;
				if (!this.Morelevel.transform.parent.gameObject.activeSelf)
				{
					this.Morelevel.transform.parent.gameObject.SetActive(true);
					this.paybtns.LevelAdd.transform.parent.GetComponent<TweenScale>().enabled = true;
				}
				this.paybtns.LevelAdd.transform.FindChild("Label").GetComponent<UILabel>().text = "升级";
				// Shows how many levels are left: with max 10 and config level 3 it shows 7.
				this.Morelevel.text = string.Empty + (ConfigManager.Instance.RoleMaxLevel - heroLevelConfig.level);
				this.curLevel.text = "x" + heroLevelConfig.level;
				this.curLife.text = "x" + heroLevelConfig.life;
				this.curBullet.text = "x" + heroLevelConfig.bulletSize;
				if (!this.paybtns.LevelAdd.gameObject.activeSelf)
				{
					this.paybtns.LevelAdd.gameObject.SetActive(true);
				}
				this.paybtns.LevelAdd.enabled = true;
				this.paybtns.LevelFull.enabled = true;
				if (this.paybtns.BuyRole.gameObject.activeSelf)
				{
					this.paybtns.BuyRole.gameObject.SetActive(false);
				}
			}
			else
			{
				this.CurrentRoleUnLockLogic();
			}
		}
		else if (level < 0)
		{
			this.CurrentRoleUnLockLogic();
		}
	}

	private void CurrentRoleUnLockLogic()
	{
		this.levelshow.text = "未解锁";
		this.Morelevel.transform.parent.gameObject.SetActive(false);
		// A locked hero shows level 1 and life 1, with the bullet size from the level 1 config.
		this.curLevel.text = "x" + 1;
		this.curLife.text = "x" + 1;
		HeroLevelConfig heroLevelConfig = ConfigManager.Instance.GetHeroLevelConfig(1);
		this.curBullet.text = "x" + heroLevelConfig.bulletSize;
		HeroData heroData = ConfigManager.Instance.GetHeroConfig(this.roleIndex + 1);
		if (heroData.payType != 3)
		{
			if (heroData.payType == 1)
			{
				this.paybtns.buyCost.text = "  " + heroData.payID;
			}
			else if (heroData.payType == 2)
			{
				this.paybtns.buyCost.text = "  " + heroData.payID;
			}
		}
		// The price text and currency icon show only for currency purchases (payType 1 diamonds, 2
		// coins). For payType 3 both labels show the yuan amount from the pay config instead.
		this.paybtns.buyCost.gameObject.SetActive(heroData.payType != 3);
		this.CostLabel.text = ((heroData.payType != 3) ? "购 买" : string.Format("{0}元购买", ConfigManager.Instance.GetPayConfig((ChargeID)heroData.payID).GetYuan()));
		this.costDesLabel.text = ((heroData.payType != 3) ? string.Empty : string.Format("资费{0}元", ConfigManager.Instance.GetPayConfig((ChargeID)heroData.payID).GetYuan()));
		// The upgrade buttons are hidden and the buy button shown, so exactly one kind of action
		// is offered for a locked hero.
		if (this.paybtns.LevelAdd.gameObject.activeSelf)
		{
			this.paybtns.LevelAdd.gameObject.SetActive(false);
		}
		if (this.paybtns.LevelFull.gameObject.activeSelf)
		{
			this.paybtns.LevelFull.gameObject.SetActive(false);
		}
		if (!this.paybtns.BuyRole.gameObject.activeSelf)
		{
			this.paybtns.BuyRole.gameObject.SetActive(true);
		}
		this.CostIcon.gameObject.SetActive(true);
		if (heroData.payType == 1)
		{
			this.CostIcon.spriteName = "zuanshi";
		}
		else if (heroData.payType == 2)
		{
			this.CostIcon.spriteName = "jinbi";
		}
		else if (heroData.payType == 3)
		{
			this.CostIcon.gameObject.SetActive(false);
		}
	}

	public void CheckRunInRunOut()
	{
		// comeinFirst and toStand must be at least as long as animators. Each flag is cleared once
		// its state plays, so setting it true starts the animation only once.
		for (int i = 0; i < this.animators.Length; i++)
		{
			if (this.animators[i] == null)
			{
				continue;
			}
			AnimatorStateInfo currentAnimatorStateInfo = this.animators[i].GetCurrentAnimatorStateInfo(0);
			if (currentAnimatorStateInfo.IsName("comeIn"))
			{
				this.animators[i].SetBool(this.comeinFirst[i], false);
			}
			if (currentAnimatorStateInfo.IsName("stand"))
			{
				this.animators[i].SetBool(this.toStand[i], false);
			}
		}
	}

	public void RoleToAnother1()
	{
		this.RoleTo();
	}

	public void RoleTo()
	{
		// Applies the saved RoleID again, moving the model and refreshing the stats.
		this.setToRole(GameRecordUtil.GetInt("RoleID"));
		this.UpdateAll();
	}

	public void alltoOneBtn()
	{
	}

	public void updateHeroCloth(int id)
	{
	}

	public void petGuide()
	{
		// Raises the pet sprite and label draw depths to 11 and 12 before showing the guide
		// content.
		this.petSprite.depth = 11;
		this.petlabel.depth = 12;
		this.petGuideContent.SetActive(true);
	}

	public void OnBoxOpen()
	{
		UnityEngine.Debug.Log("开宝箱！！！");
		UIManager.instance.ShowPanel("BoxOpenPanel", 800);
		musicManager.self.onClickBtn();
	}

	/// <summary>
	/// Heroes 4 and 8 take precedence. If both are locked, each is picked with a 50% chance. Only
	/// when both are open is a random id drawn from lockedRoleIds, and an empty list leaves the
	/// selection unchanged.
	/// </summary>
	private void RandomRole()
	{
		bool isRole4Open = GameRecordUtil.IsRoleOpen(4);
		bool isRole8Open = GameRecordUtil.IsRoleOpen(8);
		int nextRoleId = 0;
		if (!isRole4Open && !isRole8Open)
		{
			// Range(0, 100) on ints returns 0 to 99, so values below 50 cover exactly half.
			if (UnityEngine.Random.Range(0, 100) < 50)
			{
				nextRoleId = 4;
			}
			else
			{
				nextRoleId = 8;
			}
		}
		else if (!isRole4Open)
		{
			nextRoleId = 4;
		}
		else if (!isRole8Open)
		{
			nextRoleId = 8;
		}
		else
		{
			if (this.lockedRoleIds.Count <= 0)
			{
				return;
			}
			nextRoleId = this.lockedRoleIds[UnityEngine.Random.Range(0, this.lockedRoleIds.Count)];
		}
		this.ChangeCurRoleById(nextRoleId);
	}

	public void ChangeCurRoleById(int roleId)
	{
		// Clears the come-in flag of the hero being left, then saves the new id, moves the model
		// and refreshes the stats. roleId must be 1-based and within the animator array.
		if (this.animators[this.roleIndex] != null)
		{
			this.animators[this.roleIndex].SetBool(this.comeinFirst[this.roleIndex], false);
		}
		GameRecordUtil.SetInt("RoleID", roleId);
		this.roleIndex = roleId - 1;
		RoleCreator.Instance.OnStayPos(roleId);
		this.UpdateAll();
		musicManager.self.onChoseRole();
	}

	public void OnLeftClick()
	{
		if (this.animators[this.roleIndex] != null)
		{
			this.animators[this.roleIndex].SetBool(this.comeinFirst[this.roleIndex], false);
		}
		int nextRoleId = GameRecordUtil.GetInt("RoleID");
		// Steps forward and wraps past the last hero: with 9 roles, id 9 becomes 1.
		nextRoleId++;
		if (nextRoleId > RoleCreator.Instance.Roles.Count)
		{
			nextRoleId = 1;
		}
		GameRecordUtil.SetInt("RoleID", nextRoleId);
		this.roleIndex = nextRoleId - 1;
		RoleCreator.Instance.updateRolePos(false);
		this.UpdateAll();
		musicManager.self.onChoseRole();
	}

	public void OnRightClick()
	{
		if (this.animators[this.roleIndex] != null)
		{
			this.animators[this.roleIndex].SetBool(this.comeinFirst[this.roleIndex], false);
		}
		int nextRoleId = GameRecordUtil.GetInt("RoleID");
		// Steps back and wraps below 1 to the last hero: id 1 becomes Roles.Count.
		nextRoleId--;
		if (nextRoleId < 1)
		{
			nextRoleId = RoleCreator.Instance.Roles.Count;
		}
		GameRecordUtil.SetInt("RoleID", nextRoleId);
		this.roleIndex = nextRoleId - 1;
		RoleCreator.Instance.updateRolePos(true);
		this.UpdateAll();
		// Switches made while the logo or loading panel is up skip the selection sound.
		if (UIManager.instance.IsPanelActive("LogoMAIN") || UIManager.instance.IsPanelActive("Panel_LOADING"))
		{
			return;
		}
		musicManager.self.onChoseRole();
	}

	public HeroData curHeroData
	{
		get
		{
			// Config of the shown hero, looked up by its 1-based id.
			return ConfigManager.Instance.GetHeroConfig(this.roleIndex + 1);
		}
	}
}
