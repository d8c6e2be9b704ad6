/*
 * Runs a guided multiplayer shop walkthrough. On first entry it grants a ticket reward, and it
 * pays a one-time gold bonus once the lobby is active. While the Tutor_Multiplayer preference is
 * 0, it disables every tk2d button except the tutorial button and a few popups. Each step is a
 * Part_* coroutine that enables one panel button and arms a Tap flag; Tap and the Select*Panel
 * methods consume that flag. OnEquip picks the next step from the bought and equipped counters,
 * and ReadyStart restores the layout and re-enables the controls. Progress is kept in PlayerPrefs
 * keys.
 */
using CytaVan.Core;
using DG.Tweening;
using Mivezo;
using Mivezo.Configuration;
using Mivezo.Scene;
using Mivezo.Scene.Multiplayer;
using Mivezo.UI.Shops;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CutScene_Multiplayer_Shop : MonoBehaviour
{
	private bool TutorialMegaShopSceneComplete;

	/// <summary>
	/// 1 once the multiplayer gold bonus has been paid, loaded from the bonusGoldMultiplayer
	/// preference; 0 means the bonus is still owed.
	/// </summary>
	private int _goldAdd;

	/// <summary>
	/// Set when LateUpdate schedules the bonus, so the coroutine starts once per instance even
	/// though _goldAdd stays 0 until the payout runs.
	/// </summary>
	private bool _goldadd;

	public Transform btnSlugMessage;

	public Transform btnArmorMessage;

	public Transform btnProntoMessage;

	public Transform ScrollView;

	public GameObject MultiplayerLobby;

	public GameObject EquipStore;

	public GameObject AppStore;

	public GameObject Gifts;

	public GameObject BuyUpgradeRecovery;

	public GameObject BuyUpgrade;

	/// <summary>
	/// Gold added to the wallet by SetGold, set in the Inspector.
	/// </summary>
	[SerializeField]
	private int AddGold;

	public Transform text_gold;

	public Transform text_gold2;

	/// <summary>
	/// Console groups pushed along world Z during the app store steps; ReadyStart snaps them back
	/// to startZLeft and startZRight.
	/// </summary>
	public Transform[] ConsoleLeft;

	public Transform[] BtnLeft;

	public Transform[] ConsoleRight;

	public GameObject[] Arrows;

	public ShopItemsScrollController Scroll;

	public tk2dUIItem btnOpenAppStore;

	public tk2dUIItem btnExitAppStore;

	public tk2dUIItem btnMoneyAppStore;

	public tk2dUIItem btnPodpiskaAppStore;

	private bool btnPodpiskaClick;

	public tk2dUIItem btnSlugBuy;

	public tk2dUIItem btnSlugUpgrate;

	public tk2dUIItem btnArmorBuy;

	public tk2dUIItem btnArmorUpgrate;

	public tk2dUIItem btnProntoBuy;

	public tk2dUIItem btnProntoUpgrate;

	public GameObject EquipPanel;

	public tk2dUIItem btnSlugEquip;

	private GameObject TargetSlugEquip;

	public tk2dUIItem btnArmorEquip;

	private GameObject TargetArmorEquip;

	public tk2dUIItem btnProntoEquip;

	private GameObject TargetProntoEquip;

	public tk2dButton btnSlugKolb1;

	public tk2dButton btnSlugKolb2;

	public tk2dButton btnSlugKolb3;

	private tk2dUIItem btnSlugPanel;

	private tk2dUIItem btnArmorPanel;

	private tk2dUIItem btnProntoPanel;

	private tk2dUIItem btnEliPanel;

	public GameObject Reklama;

	/// <summary>
	/// Armed by a Part_* step when it enables its panel button and cleared by the matching Select
	/// method, so Tap only reacts to the tab the current step expects.
	/// </summary>
	private bool SlugTap;

	private bool ArmorTap;

	private bool ProntoTap;

	private bool EliTap;

	private tk2dButton[] btnMission;

	private tk2dUIItem[] btnUIItem;

	/// <summary>
	/// Second pointing hand, shown by ShowHandFlip; most steps and HideHand hide it together with
	/// hand2d.
	/// </summary>
	public GameObject hand2dFlip;

	public Vector3 offsetflip;

	private tk2dButton btmCurrent;

	public GameObject hand2d;

	/// <summary>
	/// Offset from a target's position to the hand, overwritten by each step before ShowHand or
	/// ShowHandFlip; those coroutines get their own copy because Vector3 is a struct.
	/// </summary>
	public Vector3 offset;

	private int _buyAppStore;

	private int _ShowAppStore;

	public Transform AppMoneyRoot;

	private InAppItemController[] contentAppMoney;

	public Transform AppPodpiskaRoot;

	private SubscriptionItemController[] contentAppPodpiska;

	private tk2dUIScrollableArea AppMoneyScrollable;

	private tk2dUIScrollableArea AppPodpiskaScrollable;

	/// <summary>
	/// While true, OnEquip acts on the slug target. The armor, assistant and Eli Select methods
	/// clear some of the other view flags so only one panel is handled.
	/// </summary>
	private bool SlugPanelView;

	private Transform Arahnet;

	/// <summary>
	/// The _buy* and *Equip fields hold 0 or 1 and record what the walkthrough has seen bought or
	/// equipped; OnEquip reads them to choose the next step.
	/// </summary>
	private int _buyArahnet;

	private int _ArahnetEquip;

	private Transform Geoshard;

	private int _buyGeoshard;

	private int _GeoshardEquip;

	private bool ArmorPanelView;

	private Transform ArmorLite;

	private int _buyArmorLite;

	private int _ArmorLiteEquip;

	/// <summary>
	/// Starts at 1, so OnEquip treats the assistant as already bought and only _ProntoEquip decides
	/// whether the assistant step runs.
	/// </summary>
	private int _buyPronto = 1;

	private bool ProntoPanelView;

	private Transform Pronto;

	private int _ProntoEquip;

	private float startZLeft;

	private float startZAppStore;

	private float startZRight;

	public Renderer[] shadow;

	public Renderer[] shadow2;

	public float minY = 0.8f;

	public float maxY = 0.8f;

	public float shadowSpeed = 0.25f;

	private Color black;

	private Color black2;

	private int indexShadow;

	private int indexShadow_2;

	private bool shadowFadeUp;

	private bool shadowFadeDown;

	private int s;

	public Transform[] HideElements;

	private int i;

	private bool _startReady;

	private bool TutorialMapSceneComplete3;

	/// <summary>
	/// Loads the bonus flag before LateUpdate checks it. It grants the ticket reward only while the
	/// gift preference is 0, and GiftTicket then sets it to 1 so the grant is not repeated.
	/// </summary>
	private void Awake()
	{
		_goldAdd = PlayerPrefs.GetInt("bonusGoldMultiplayer");
		Debug.Log("CutScene_Multiplayer_Shop(ADD GOLD) = " + _goldAdd);
		int num = PlayerPrefs.GetInt("Tutor_MultiplayerGiftTicket");
		if (num == 0)
		{
			GiftTicket();
		}
	}

	/// <summary>
	/// Falls back to the scene's lblCountCoins label when no gold text is assigned. It starts the
	/// button lockdown only while Tutor_Multiplayer is 0, which is also what GetInt returns for a
	/// missing key.
	/// </summary>
	private void Start()
	{
		if (text_gold == null)
		{
			text_gold = GameObject.Find("lblCountCoins").transform;
		}
		TutorialMapSceneComplete3 = true;
		int num = PlayerPrefs.GetInt("Tutor_Multiplayer");
		if (num == 0)
		{
			TutorialMapSceneComplete3 = false;
		}
		if (!TutorialMapSceneComplete3)
		{
			AfterStart3();
		}
	}

	/// <summary>
	/// Every active tk2dButton is scanned: a button whose parent is named btnTutor gets the
	/// pointing hand after 0.5 s, and all others are disabled. The second pass re-enables buttons
	/// that open the daily bonus, confirm, ad feedback or Facebook goals popups, plus those under
	/// btnBack. Each button must have a parent, since its parent's name is read unconditionally.
	/// </summary>
	private void AfterStart3()
	{
		btnMission = Object.FindObjectsOfType<tk2dButton>();
		for (i = 0; i < btnMission.Length; i++)
		{
			if (btnMission[i].transform.parent.name == "btnTutor")
			{
				btmCurrent = btnMission[i];
				offset.x = 1.9f;
				offset.y = 0.5f;
				offset.z = -0.1f;
				// Places the hand 1.9 right, 0.5 up and 0.1 toward the camera from the button,
				// turned 96 degrees about Z.
				StartCoroutine(ShowHand(btmCurrent.transform, offset, 96f * Vector3.forward, 0.5f));
			}
			else
			{
				btnMission[i].enabled = false;
			}
		}
		for (i = 0; i < btnMission.Length; i++)
		{
			if ((btnMission[i].targetObject != null && btnMission[i].targetObject.name == "PopupDailyBonus") || (btnMission[i].targetObject != null && btnMission[i].targetObject.name == "PopupConfirm") || (btnMission[i].targetObject != null && btnMission[i].targetObject.name == "PopupAdFeedback") || (btnMission[i].targetObject != null && btnMission[i].targetObject.name == "PopupFacebookGoals") || btnMission[i].transform.parent.name == "btnBack")
			{
				btnMission[i].enabled = true;
			}
		}
	}

	/// <summary>
	/// Rechecks _goldAdd after the wait so the bonus cannot be paid twice. Both labels jump to
	/// scale 3 at once and return to 1 after 0.75 s, each change tweened over 0.25 s, while SetGold
	/// credits the wallet.
	/// </summary>
	private IEnumerator AddMegaGoldPack(float weit)
	{
		yield return new WaitForSeconds(weit);
		if (_goldAdd == 0)
		{
			StartCoroutine(ScaleUp(text_gold, 3f, 0f));
			StartCoroutine(ScaleDown(text_gold, 1f, 0.75f));
			StartCoroutine(ScaleUp(text_gold2, 3f, 0f));
			StartCoroutine(ScaleDown(text_gold2, 1f, 0.75f));
			SetGold();
		}
	}

	/// <summary>
	/// Credits the gold and stores the paid flag in one call. With AddGold 500 and a balance of
	/// 1200 the wallet reads 1700, and bonusGoldMultiplayer becomes 1 so later sessions skip the
	/// bonus.
	/// </summary>
	private void SetGold()
	{
		MonoSingleton<Mivezo.App.AppController>.Instance.Model.Wallet.Gold += AddGold;
		_goldAdd = 1;
		PlayerPrefs.SetInt("bonusGoldMultiplayer", 1);
	}

	private void GiftTicket()
	{
		MonoSingleton<Mivezo.App.AppController>.Instance.Model.Wallet.OnGetTicketRewardSuccessEvent();
		PlayerPrefs.SetInt("Tutor_MultiplayerGiftTicket", 1);
	}

	/// <summary>
	/// Waits, then places and shows the hand; MoveHand does the same placement with no delay and no
	/// activation, for a hand that is already visible.
	/// </summary>
	private IEnumerator ShowHand(Transform obj, Vector3 offset, Vector3 rotation, float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;
		hand2d.SetActive(value: true);
	}

	private void MoveHand(Transform obj, Vector3 offset, Vector3 rotation)
	{
		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;
	}

	private IEnumerator ShowHandFlip(Transform obj, Vector3 offset, Vector3 rotation, float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;
		hand2dFlip.SetActive(value: true);
	}

	private void MoveHandFlip(Transform obj, Vector3 offset, Vector3 rotation)
	{
		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;
	}

	private IEnumerator HideHand(float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2d.SetActive(value: false);
		hand2dFlip.SetActive(value: false);
	}

	/// <summary>
	/// ScaleUp and ScaleDown are the same tween: after the delay, scale uniformly to the factor
	/// over 0.25 s. The tween is skipped if the transform was destroyed in the meantime.
	/// </summary>
	private IEnumerator ScaleUp(Transform obj, float scale, float weit)
	{
		yield return new WaitForSeconds(weit);
		if (obj != null)
		{
			obj.DOScale(Vector3.one * scale, 0.25f);
		}
	}

	private IEnumerator ScaleDown(Transform obj, float scale, float weit)
	{
		yield return new WaitForSeconds(weit);
		if (obj != null)
		{
			obj.DOScale(Vector3.one * scale, 0.25f);
		}
	}

	public void OnTutor()
	{
		SceneLoader.LoadScene<TutorialMultiplayer>(true);
	}

	public void Temp()
	{
	}

	/// <summary>
	/// Receives the type of the tab the player opened and calls the matching Select method only if
	/// that step armed its flag; early or unexpected tab presses do nothing here.
	/// </summary>
	public void Tap(System.Type tabType)
	{
		if (ArmorTap && tabType == typeof(ArmorsTabController))
		{
			SelectArmorPanel();
		}
		if (EliTap && tabType == typeof(EliPreviewTabController))
		{
			SelectEliPanel();
		}
		if (SlugTap && tabType == typeof(SlugsTabController))
		{
			SelectSlugPanel();
		}
		if (ProntoTap && tabType == typeof(AssistantsTabController))
		{
			SelectProntoPanel();
		}
	}

	/// <summary>
	/// Sends OnEquip to the open panel's target, records what is now equipped, hides both hands,
	/// disables that panel's button and schedules the next step 0.55 s later.
	/// </summary>
	public void OnEquip()
	{
		if (SlugPanelView)
		{
			TargetSlugEquip.SendMessage("OnEquip");
			// Equip flags are read back from the mission settings. Arachnet counts only when it is
			// in the defence slot, and Geoshard only when it is in the special slot.
			if (MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting.DefenceSlug.Type == SlugType.Arachnet)
			{
				_ArahnetEquip = 1;
			}
			if (MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting.SpecialSlug.Type == SlugType.Geoshard)
			{
				_GeoshardEquip = 1;
			}
			hand2d.SetActive(value: false);
			hand2dFlip.SetActive(value: false);
			btnSlugPanel.enabled = false;
			btnSlugPanel.transform.GetComponent<tk2dUIItem>().enabled = false;
			// The next step is armor unless armor is both bought and equipped, then the assistant
			// unless it is both, else Eli. Example: armor bought and equipped with _ProntoEquip 0
			// gives Part_2_0.
			if (_ArahnetEquip == 1 && _GeoshardEquip == 1)
			{
				if (_ArmorLiteEquip == 0 || _buyArmorLite == 0)
				{
					StartCoroutine(Part_1_0(0.55f));
					// Returning here keeps the armor and assistant blocks below from running in
					// the same call; the Part_3_0 branch has no return and falls through to them.
					return;
				}
				else if (_ProntoEquip == 0 || _buyPronto == 0)
				{
					StartCoroutine(Part_2_0(0.55f));
					return;
				}
				else
				{
					StartCoroutine(Part_3_0(0.55f));
				}
			}
		}
		if (ArmorPanelView)
		{
			TargetArmorEquip.SendMessage("OnEquip");
			if (_ArmorLiteEquip == 0)
			{
				_ArmorLiteEquip = 1;
			}
			hand2d.SetActive(value: false);
			hand2dFlip.SetActive(value: false);
			btnArmorPanel.enabled = false;
			btnArmorPanel.transform.GetComponent<tk2dUIItem>().enabled = false;
			// Once armor is equipped, the only choices are the assistant step or the Eli step.
			if (_ProntoEquip == 0 || _buyPronto == 0)
			{
				StartCoroutine(Part_2_0(0.55f));
				return;
			}
			else
			{
				StartCoroutine(Part_3_0(0.55f));
			}
		}
		if (ProntoPanelView)
		{
			TargetProntoEquip.SendMessage("OnEquip");
			if (_ProntoEquip == 0)
			{
				_ProntoEquip = 1;
			}
			hand2d.SetActive(value: false);
			hand2dFlip.SetActive(value: false);
			btnProntoPanel.enabled = false;
			// The assistant is the last equip step, so this branch always moves on to Eli.
			StartCoroutine(Part_3_0(0.55f));
		}
	}

	/// <summary>
	/// Before the wait, the left consoles move 3 units along +Z and the right ones 2 along -Z.
	/// After it, only the open button is enabled, the exit button is hidden and the flipped hand
	/// points at the open button. Part_ViewMoneyApp later moves left back 1.5 and right forward 2,
	/// leaving the left side net +1.5.
	/// </summary>
	private IEnumerator Part_OpenApp(float weit)
	{
		for (i = 0; i < ConsoleLeft.Length; i++)
		{
			ConsoleLeft[i].position += Vector3.forward * 3f;
		}
		for (i = 0; i < ConsoleRight.Length; i++)
		{
			ConsoleRight[i].position -= Vector3.forward * 2f;
		}
		yield return new WaitForSeconds(weit);
		btnOpenAppStore.enabled = true;
		btnExitAppStore.transform.gameObject.SetActive(value: false);
		offset.x = -0.964f;
		offset.y = -0.802f;
		offset.z = 0f;
		StartCoroutine(ShowHandFlip(btnOpenAppStore.transform, offset, Vector3.forward * 149f, 0f));
	}

	/// <summary>
	/// After the wait, collects the in-app items, slides their root to local Y 3.2 over 1.5 s and
	/// pulses each item to 1.2 and back to 1, 0.18 s apart (about 0.9 s for five items). It then
	/// allows swiping and enables the subscription button with the flipped hand pointing at it.
	/// </summary>
	private IEnumerator Part_ViewMoneyApp(float weit)
	{
		for (i = 0; i < ConsoleLeft.Length; i++)
		{
			ConsoleLeft[i].position -= Vector3.forward * 1.5f;
		}
		for (i = 0; i < ConsoleRight.Length; i++)
		{
			ConsoleRight[i].position += Vector3.forward * 2f;
		}
		yield return new WaitForSeconds(weit);
		contentAppMoney = AppMoneyRoot.GetComponentsInChildren<InAppItemController>();
		AppMoneyRoot.DOLocalMoveY(3.2f, 1.5f);
		for (i = 0; i < contentAppMoney.Length; i++)
		{
			contentAppMoney[i].transform.DOScale(1.2f, 0.18f);
			yield return new WaitForSeconds(0.18f);
			contentAppMoney[i].transform.DOScale(1f, 0.4f);
		}
		AppMoneyScrollable.allowSwipeScrolling = true;
		yield return new WaitForSeconds(0.5f);
		offset.x = -2.21f;
		offset.y = -0.68f;
		offset.z = 0f;
		StartCoroutine(ShowHandFlip(btnPodpiskaAppStore.transform, offset, Vector3.forward * 150f, 0f));
		btnPodpiskaAppStore.enabled = true;
		btnPodpiskaClick = true;
	}

	/// <summary>
	/// Pulses each subscription item along X to 1.2, then back to uniform scale 1, 0.24 s apart. It
	/// then allows swiping and brings in the exit button at scale 1 over 0.2 s, enabled.
	/// </summary>
	private IEnumerator Part_ViewPodpiskaApp(float weit)
	{
		bool fix = true;
		yield return new WaitForSeconds(weit);
		if (fix)
		{
			contentAppPodpiska = AppPodpiskaRoot.GetComponentsInChildren<SubscriptionItemController>();
			for (i = 0; i < contentAppPodpiska.Length; i++)
			{
				contentAppPodpiska[i].transform.DOScaleX(1.2f, 0.24f);
				yield return new WaitForSeconds(0.24f);
				contentAppPodpiska[i].transform.DOScale(1f, 0.4f);
			}
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			AppPodpiskaRoot.DOLocalMoveY(8.32f, 2.5f);
			yield return new WaitForSeconds(2.5f);
		}
		AppPodpiskaScrollable.allowSwipeScrolling = true;
		offset.x = 0.53f;
		offset.y = -1.05f;
		offset.z = 0f;
		btnPodpiskaAppStore.enabled = true;
		btnExitAppStore.transform.gameObject.SetActive(value: true);
		btnExitAppStore.transform.DOScale(1f, 0.2f);
		btnExitAppStore.enabled = true;
	}

	/// <summary>
	/// Re-enables the open button after the delay and the item scroll controller one second later.
	/// </summary>
	private IEnumerator Part_CloseApp(float weit)
	{
		yield return new WaitForSeconds(weit);
		btnOpenAppStore.enabled = true;
		yield return new WaitForSeconds(1f);
		Scroll.enabled = true;
	}

	/// <summary>
	/// If the slug message is showing, it pulses three times: to scale 2 at 0, 0.7 and 1.4 s, and
	/// back to 1 at 0.4, 1.1 and 1.8 s. The pulses run on their own coroutines, so the panel button
	/// is enabled and SlugTap armed 0.5 s in, while they still play.
	/// </summary>
	private IEnumerator Part_0_0(float weit)
	{
		yield return new WaitForSeconds(weit);
		if (btnSlugMessage.gameObject.activeSelf)
		{
			StartCoroutine(ScaleUp(btnSlugMessage, 2f, 0f));
			StartCoroutine(ScaleDown(btnSlugMessage, 1f, 0.4f));
			StartCoroutine(ScaleUp(btnSlugMessage, 2f, 0.7f));
			StartCoroutine(ScaleDown(btnSlugMessage, 1f, 1.1f));
			StartCoroutine(ScaleUp(btnSlugMessage, 2f, 1.4f));
			StartCoroutine(ScaleDown(btnSlugMessage, 1f, 1.8f));
		}
		yield return new WaitForSeconds(0.5f);
		btnSlugPanel.enabled = true;
		SlugTap = true;
		btnSlugPanel.transform.GetComponent<tk2dUIItem>().enabled = true;
		offset.x = 1.555f;
		offset.y = -0.53978f;
		offset.z = 0f;
	}

	/// <summary>
	/// Pushes the right consoles 3 units along -Z and, half a second later, looks up the spawned
	/// slug models and opens the slug view for OnEquip.
	/// </summary>
	public void SelectSlugPanel()
	{
		StartCoroutine(HideHand(0f));
		SlugTap = false;
		for (i = 0; i < ConsoleRight.Length; i++)
		{
			ConsoleRight[i].position -= Vector3.forward * 3f;
		}
		indexShadow = 2;
		StartCoroutine(Part_0_0_1(0.5f));
	}

	private IEnumerator Part_0_0_1(float weit)
	{
		yield return new WaitForSeconds(weit);
		// GameObject.Find returns null when no active object has the name, so both slug model
		// clones must be spawned and active by the end of the wait.
		Arahnet = GameObject.Find("prfArachnet_proto(Clone)").transform;
		Geoshard = GameObject.Find("prfGeoshard_proto(Clone)").transform;
		SlugPanelView = true;
	}

	/// <summary>
	/// Forwards the buy click with the slug view already closed, so the OnEquip call right after
	/// skips the slug branch; Part_0_0_2 reopens the view 0.33 s later.
	/// </summary>
	public void OnButtonClick_A()
	{
		_buyArahnet = 1;
		SlugPanelView = false;
		hand2d.SetActive(value: false);
		hand2dFlip.SetActive(value: false);
		BuyUpgradeRecovery.SendMessage("OnButtonClick");
		StartCoroutine(Part_0_0_2(0.33f));
		OnEquip();
	}

	/// <summary>
	/// A hidden equip button is taken to mean Arachnet is already equipped, which is also stored in
	/// the arahnetEquip preference.
	/// </summary>
	private IEnumerator Part_0_0_2(float weit)
	{
		yield return new WaitForSeconds(weit);
		SlugPanelView = true;
		if (btnSlugEquip.gameObject.activeSelf)
		{
			offset.x = 0.65f;
			offset.y = -0.5f;
			offset.z = 0f;
		}
		else
		{
			_ArahnetEquip = 1;
			PlayerPrefs.SetInt("arahnetEquip", 1);
		}
	}

	/// <summary>
	/// Unlike the Arachnet handler, this leaves the slug view open, so OnEquip runs its slug branch
	/// at once and may advance the walkthrough.
	/// </summary>
	public void OnButtonClick_G()
	{
		hand2dFlip.SetActive(value: false);
		_buyGeoshard = 1;
		BuyUpgradeRecovery.SendMessage("OnButtonClick");
		OnEquip();
	}

	private IEnumerator Part_1_0(float weit)
	{
		yield return new WaitForSeconds(weit);
		if (btnArmorMessage.gameObject.activeSelf)
		{
			StartCoroutine(ScaleUp(btnArmorMessage, 2f, 0f));
			StartCoroutine(ScaleDown(btnArmorMessage, 1f, 0.4f));
			StartCoroutine(ScaleUp(btnArmorMessage, 2f, 0.7f));
			StartCoroutine(ScaleDown(btnArmorMessage, 1f, 1.1f));
			StartCoroutine(ScaleUp(btnArmorMessage, 2f, 1.4f));
			StartCoroutine(ScaleDown(btnArmorMessage, 1f, 1.8f));
		}
		yield return new WaitForSeconds(0.5f);
		btnArmorPanel.enabled = true;
		ArmorTap = true;
		btnArmorPanel.transform.GetComponent<tk2dUIItem>().enabled = true;
		offset.x = 1.555f;
		offset.y = -0.53978f;
		offset.z = 0f;
	}

	/// <summary>
	/// Closes the slug and assistant views so OnEquip acts only on armor; the armor view opens once
	/// the armor model is found 0.5 s later.
	/// </summary>
	public void SelectArmorPanel()
	{
		StartCoroutine(HideHand(0f));
		SlugPanelView = false;
		ProntoPanelView = false;
		ArmorTap = false;
		indexShadow = 2;
		StartCoroutine(Part_1_0_1(0.5f));
	}

	private IEnumerator Part_1_0_1(float weit)
	{
		yield return new WaitForSeconds(weit);
		ArmorLite = GameObject.Find("EliArmor_ShopModel(Clone)").transform;
		ArmorPanelView = true;
	}

	/// <summary>
	/// Closes the armor view while BuyUpgrade handles the click and reopens it 0.33 s later; a
	/// hidden armor equip button at that point counts as armor equipped.
	/// </summary>
	public void OnButtonClick_Armor()
	{
		_buyArmorLite = 1;
		ArmorPanelView = false;
		hand2d.SetActive(value: false);
		hand2dFlip.SetActive(value: false);
		BuyUpgrade.SendMessage("OnButtonClick");
		StartCoroutine(Part_1_0_2(0.33f));
	}

	private IEnumerator Part_1_0_2(float weit)
	{
		yield return new WaitForSeconds(weit);
		ArmorPanelView = true;
		if (btnArmorEquip.gameObject.activeSelf)
		{
			offset.x = 0.65f;
			offset.y = -0.5f;
			offset.z = 0f;
		}
		else
		{
			_ArmorLiteEquip = 1;
		}
	}

	/// <summary>
	/// Same pulse-and-arm pattern as Part_0_0, for the assistant message and panel button.
	/// </summary>
	private IEnumerator Part_2_0(float weit)
	{
		yield return new WaitForSeconds(weit);
		if (btnProntoMessage.gameObject.activeSelf)
		{
			StartCoroutine(ScaleUp(btnProntoMessage, 2f, 0f));
			StartCoroutine(ScaleDown(btnProntoMessage, 1f, 0.4f));
			StartCoroutine(ScaleUp(btnProntoMessage, 2f, 0.7f));
			StartCoroutine(ScaleDown(btnProntoMessage, 1f, 1.1f));
			StartCoroutine(ScaleUp(btnProntoMessage, 2f, 1.4f));
			StartCoroutine(ScaleDown(btnProntoMessage, 1f, 1.8f));
		}
		yield return new WaitForSeconds(0.5f);
		btnProntoPanel.enabled = true;
		ProntoTap = true;
		btnProntoPanel.enabled = true;
		offset.x = 1.555f;
		offset.y = -0.53978f;
		offset.z = 0f;
	}

	public void SelectProntoPanel()
	{
		StartCoroutine(HideHand(0f));
		ArmorPanelView = false;
		SlugPanelView = false;
		ProntoTap = false;
		indexShadow = 2;
		StartCoroutine(Part_2_0_1(0.5f));
	}

	private IEnumerator Part_2_0_1(float weit)
	{
		yield return new WaitForSeconds(weit);
		Pronto = GameObject.Find("prf_Pronto_Assistant(Clone)").transform;
		ProntoPanelView = true;
	}

	/// <summary>
	/// The last guided step enables the Eli panel button and arms EliTap; no hand is shown for it.
	/// </summary>
	private IEnumerator Part_3_0(float weit)
	{
		yield return new WaitForSeconds(weit);
		btnEliPanel.enabled = true;
		EliTap = true;
		btnEliPanel.enabled = true;
		offset.x = 1.714f;
		offset.y = 0.404f;
		offset.z = 0f;
	}

	/// <summary>
	/// Ends the walkthrough by closing the panel views and handing over to ReadyStart.
	/// </summary>
	public void SelectEliPanel()
	{
		StartCoroutine(HideHand(0f));
		ProntoPanelView = false;
		SlugPanelView = false;
		ProntoPanelView = false;
		EliTap = false;
		indexShadow = 2;
		ReadyStart();
	}

	/// <summary>
	/// Undoes the tutorial layout. It resets scales to 1, snaps the consoles and app store back to
	/// their start Z with zero-length tweens, lifts HideElements 10 units up and hides both hands.
	/// The buy buttons are pointed at their purchase objects with the OnButtonClick method name,
	/// and btnSlugEquip's later target, EquipPanel, is the one that stays.
	/// </summary>
	public void ReadyStart()
	{
		btnSlugUpgrate.transform.localScale = Vector3.one;
		btnArmorUpgrate.transform.parent.parent.localScale = Vector3.one;
		btnProntoUpgrate.transform.parent.parent.localScale = Vector3.one;
		btnSlugEquip.sendMessageTarget = TargetSlugEquip;
		btnArmorEquip.sendMessageTarget = TargetArmorEquip;
		btnProntoEquip.sendMessageTarget = TargetProntoEquip;
		btnOpenAppStore.enabled = true;
		btnExitAppStore.enabled = true;
		btnMoneyAppStore.enabled = true;
		btnPodpiskaAppStore.enabled = true;
		if (Reklama != null)
		{
			Reklama.transform.localScale = Vector3.one;
		}
		EquipPanel.transform.localScale = Vector3.one;
		for (i = 0; i < ConsoleLeft.Length; i++)
		{
			ConsoleLeft[i].DOLocalMoveZ(startZLeft, 0f);
		}
		for (i = 0; i < ConsoleRight.Length; i++)
		{
			ConsoleRight[i].DOLocalMoveZ(startZRight, 0f);
		}
		AppStore.transform.DOLocalMoveZ(startZAppStore, 0f);
		for (i = 0; i < HideElements.Length; i++)
		{
			HideElements[i].position += Vector3.up * 10f;
		}
		hand2d.SetActive(value: false);
		hand2dFlip.SetActive(value: false);
		// btnMission is filled only by AfterStart3, so this loop needs that method to have run
		// first.
		for (i = 0; i < btnMission.Length; i++)
		{
			btnMission[i].enabled = true;
		}
		for (i = 0; i < btnUIItem.Length; i++)
		{
			btnUIItem[i].enabled = true;
		}
		btnSlugBuy.sendMessageTarget = BuyUpgradeRecovery;
		btnSlugBuy.SendMessageOnClickMethodName = "OnButtonClick";
		btnSlugBuy.enabled = true;
		btnSlugUpgrate.enabled = true;
		btnArmorBuy.sendMessageTarget = BuyUpgrade;
		btnArmorBuy.SendMessageOnClickMethodName = "OnButtonClick";
		btnArmorBuy.enabled = true;
		btnArmorUpgrate.enabled = true;
		btnSlugKolb1.enabled = true;
		btnSlugKolb2.enabled = true;
		btnSlugKolb3.enabled = true;
		btnSlugEquip.sendMessageTarget = EquipPanel;
		btnSlugEquip.enabled = true;
		offset.x = -1.7943f;
		offset.y = 0.279f;
		offset.z = 0f;
	}

	/// <summary>
	/// Forwards the start click to the equip store and marks the shop cut scene done in
	/// Tutor_CutMegaShopScene.
	/// </summary>
	public void OnBtnStartClick()
	{
		EquipStore.SendMessage("OnBtnStartClick");
		PlayerPrefs.SetInt("Tutor_CutMegaShopScene", 1);
	}

	private void ScrollOff()
	{
	}

	private void ScrollOn()
	{
	}

	/// <summary>
	/// Waits until the bonus is still owed and the lobby is active, then schedules the payout once.
	/// text_gold2 falls back to lblCountCoins only at that point, because GameObject.Find sees only
	/// active objects.
	/// </summary>
	private void LateUpdate()
	{
		if (_goldAdd == 0 && MultiplayerLobby.activeSelf && !_goldadd)
		{
			if (text_gold2 == null)
			{
				text_gold2 = GameObject.Find("lblCountCoins").transform;
			}
			_goldadd = true;
			StartCoroutine(AddMegaGoldPack(1f));
		}
	}
}
