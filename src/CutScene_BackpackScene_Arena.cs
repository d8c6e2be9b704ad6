#define MOVE_WITHOUT_EVENTS
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using DG.Tweening;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Scene.Game;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using UnityEngine;

public class CutScene_BackpackScene_Arena : MonoBehaviour
{
	void OnEnable()
	{
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission !=
		    typeof (ScorchedSparksTutorial_1_1))
		{
			StopAllCoroutines();
			gameObject.SetActive(false);
			return;
		}

		AreaRevalsRoot.transform.localPosition = Vector3.left*2.88f;
		AreaRecommendedRoot.transform.localPosition = Vector3.zero;
	}

	void OnDisable()
	{
		if (EventActive)
		{
			BtnStart.ButtonPressedEvent -= OnBtnStartClick;
			BtnNext.ButtonPressedEvent -= OnBtnNextClick;
			if (Revals != null)
			{
				Revals.CurButton(0).ButtonPressedEvent -= RavalEquip;
			}
			if (MedKit != null)
			{
				MedKit.CurButton(1).ButtonPressedEvent -= MedKidTap;
			}
			if (SlugFood != null)
			{
				SlugFood.CurButton(1).ButtonPressedEvent -= SlugFoodTap;
			}
		}
	}

	bool TutorialBackpackSceneComplete;

	byte _goldAdd;
	[SerializeField]
	int AddGold_med;
	[SerializeField]
	int AddGold_Food;
	int AddGold;
	public Transform[] text_gold;

	public GameObject Gifts;
	public GameObject AppStore;
	public GameObject Recomendation;

	public tk2dUIScrollableArea ScrollableAreaRevals;
	public tk2dUIScrollableArea ScrollableAreaRecommended;

	public ArenaItemController[] RevalsItem;
	public RecommendedItemController[] RecommendedItem;

	public Transform AreaRecommendedRoot;
	public Transform AreaRevalsRoot;

	tk2dButton[] btnMission;
	tk2dUIItem[] btnUIItem;

	public tk2dButton BtnStart;
	public tk2dButton BtnNext;
	Transform btnBack;

	public GameObject hand2d, hand2dFlip;

	bool SelectRevals;
	bool SelectItems;

	ArenaItemView Revals;
	RecommendedItemView MedKit;
	int _buyMedKit;
	RecommendedItemView SlugFood;
	int _buySlugFood;

	Vector3 offset;

	public Renderer[] shadow;
	public Renderer[] shadow2;
	public float shadowSpeed = 0.25f;

	Color black;
	Color black2;
	int indexShadow;
	int indexShadow_2;
	bool shadowFadeUp;
	bool shadowFadeDown;

	int i;

	bool EventActive;

	void Awake()
	{
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission !=
		    typeof (ScorchedSparksTutorial_1_1))
		{
			StopAllCoroutines();
			gameObject.SetActive(false);
			return;
		}
	}

	void Start()
	{
		_goldAdd = (byte)PlayerPrefs.GetInt("bonusGoldBackpack_arena");
		_buyMedKit = (byte)PlayerPrefs.GetInt("bonusGoldBackpack_arena_medkid");
		_buySlugFood = (byte)PlayerPrefs.GetInt("bonusGoldBackpack_arena_slugfood");
		Recomendation.GetComponent<MoveAnimUI>().enabled = false;
		Recomendation.transform.localPosition = -Vector3.up;
		Recomendation.SetActive(false);
		AddGold_med =
			(int)
				MonoSingleton<GameConfiguration>.Instance.ConsumableConfigurationManager.GetConsumablePrice(
					ConsumableType.First, 5);
		AddGold_Food =
			(int)
				MonoSingleton<GameConfiguration>.Instance.ConsumableConfigurationManager.GetConsumablePrice(
					ConsumableType.SlugFood, 5);

		int t = PlayerPrefs.GetInt("Tutor_CutBackpackSceneComplete_arena");

		if (t == 1)
		{
			TutorialBackpackSceneComplete = true;
		}
		else
		{
			TutorialBackpackSceneComplete = false;
		}

		SelectRevals = true;
		StartCoroutine(SelectRevalsKord());
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);

		if (!TutorialBackpackSceneComplete)
		{
			black = Color.black;
			black.a = 0;
			black2 = black;
			if (_buyMedKit == 1 && _buySlugFood == 1)
			{
				StartCoroutine(Part_Start());
			}
		}
	}

	public void StartScene(List<ArenaItemController> items)
	{
		RevalsItem = items.ToArray();
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission == typeof (ScorchedSparksTutorial_1_1))
		{
			for (i = 0; i < RevalsItem.Length; i++)
			{
				if (RevalsItem[i].View.ItemValue == EnemyType.BossKord)
				{
					Revals = RevalsItem[i].View;
					Revals.ItemViewType = ArenaItemViewType.NeedEquip;
					Revals.UpdateForTutor();
				}
				else
				{
					RevalsItem[i].View.CurButton(0).enabled = false;
				}
			}
		}
	}

	IEnumerator SelectRevalsKord()
	{
		yield return new WaitForSeconds(0.1f);

		for (i = 0; i < RevalsItem.Length; i++)
		{
			if (RevalsItem[i].View.ItemValue == EnemyType.BossKord)
			{
				Revals = RevalsItem[i].View;

				((Transform)Revals.transform.FindChild("btnInfo")).GetComponent<tk2dUIItem>().enabled = false;

				Revals.CurButton(0).ButtonPressedEvent += RavalEquip;
				if (Revals.ItemViewType == ArenaItemViewType.NeedEquip)
				{
					ScrollableAreaRecommended.allowSwipeScrolling = true;
					ScrollableAreaRecommended.allowScrollWheel = true;
					BtnNext.enabled = true;
				}
			}
		}

		BtnStart.ButtonPressedEvent += OnBtnStartClick;

		BtnNext.ButtonPressedEvent += OnBtnNextClick;

		EventActive = true;
	}

	public void StartBackpack(List<RecommendedItemController> items)
	{
		RecommendedItem = items.ToArray();
		if (RecommendedItem.Length > 0)
		{
			RecommendedItem[0].View.CurUIItem(0).enabled = false;
		}
	}

	IEnumerator AfterNext()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(MoveLocalX(AreaRecommendedRoot, 0.0f, 6.0f));

		btnMission = FindObjectsOfType<tk2dButton>();
		btnUIItem = FindObjectsOfType<tk2dUIItem>();

		for (i = 0; i < btnMission.Length; i++)
		{
			if (btnMission[i].transform.parent.name != "btnBack")
			{
				btnMission[i].enabled = false;
			}
		}
		for (i = 0; i < btnUIItem.Length; i++)
		{
			if (btnUIItem[i].transform.name != "ScrollableAreaRecommended")
			{
				btnUIItem[i].enabled = false;
			}
		}

		for (i = 1; i < RecommendedItem.Length; i++)
		{
			if (RecommendedItem[i].View.ConsumableType == ConsumableType.Medkit)
			{
				MedKit = RecommendedItem[i].View;
				MedKit.CurButton(1).ButtonPressedEvent += MedKidTap;

				if (MedKit.CurrentViewType == AnnounceItemViewType.Acquired ||
				    ((_goldAdd == 1) && (_buyMedKit == 0) &&
				     MonoSingleton<AppController>.Instance.Model.Wallet.Gold < AddGold_med))
				{
					_buyMedKit = 1;
				}
				else
				{
					((Transform)MedKit.transform.FindChild("btnInfo")).GetComponent<tk2dUIItem>().enabled = false;
				}
			}
			if (RecommendedItem[i].View.ConsumableType == ConsumableType.SlugFood)
			{
				SlugFood = RecommendedItem[i].View;
				SlugFood.CurButton(1).ButtonPressedEvent += SlugFoodTap;
				if (SlugFood.CurrentViewType == AnnounceItemViewType.Acquired ||
				    ((_goldAdd == 1) &&
				     (_buyMedKit == 0 && _buySlugFood == 0 &&
				      MonoSingleton<AppController>.Instance.Model.Wallet.Gold < AddGold_Food) ||
				     (_buyMedKit == 1 && _buySlugFood == 0 &&
				      MonoSingleton<AppController>.Instance.Model.Wallet.Gold < AddGold_Food)))
				{
					_buySlugFood = 1;
				}
				else
				{
					((Transform)SlugFood.transform.FindChild("btnInfo")).GetComponent<tk2dUIItem>().enabled = false;
				}
			}
		}

		RecommendedItem[0].View.ShowFakeGUISlug(SlugType.Infurnus, AnnounceItemViewType.Acquired, 0);
		RecommendedItem[0].View.CurUIItem(0).enabled = false;

		OnChekEquip();
	}

	IEnumerator AddMegaGoldPack(float weit)
	{
		yield return new WaitForSeconds(weit);
		if (_goldAdd == 0)
		{
			for (int j = 0; j < text_gold.Length; j++)
			{
				StartCoroutine(ScaleUp(text_gold[j], 1.8f, 0f));
				StartCoroutine(ScaleDown(text_gold[j], 1f, 0.75f));
			}
			SetGold();
		}
	}

	void SetGold()
	{
		if (_buyMedKit == 1)
		{
			AddGold_med = 0;
		}
		if (_buySlugFood == 1)
		{
			AddGold_Food = 0;
		}
		AddGold = AddGold_med + AddGold_Food;
		int t2 = AddGold;
		t2 -= (int)MonoSingleton<AppController>.Instance.Model.Wallet.Gold;
		if (t2 <= 0)
		{
			AddGold = 0;
		}
		else
		{
			AddGold = t2;
		}

		MonoSingleton<AppController>.Instance.Model.Wallet.Gold += AddGold;
		_goldAdd = 1;
		PlayerPrefs.SetInt("bonusGoldBackpack_arena", 1);
	}

	IEnumerator ShowHand(Transform obj, Vector3 offset, Vector3 rotation, float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;
		hand2d.SetActive(true);
	}

	void MoveHand(Transform obj, Vector3 offset, Vector3 rotation)
	{
		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;
	}

	IEnumerator ShowHandFlip(Transform obj, Vector3 offset, Vector3 rotation, float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;
		hand2dFlip.SetActive(true);
	}

	void MoveHandFlip(Transform obj, Vector3 offset, Vector3 rotation)
	{
		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;
	}

	IEnumerator HideHand(float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
	}

	IEnumerator ScaleUp(Transform obj, float scale, float weit)
	{
		yield return new WaitForSeconds(weit);
		obj.DOScale(Vector3.one*scale, 0.5f);
	}

	IEnumerator ScaleDown(Transform obj, float scale, float weit)
	{
		yield return new WaitForSeconds(weit);
		obj.DOScale(Vector3.one*scale, 0.5f);
	}

	IEnumerator MoveLocalX(Transform obj, float NewPosX, float speed)
	{
		var tempPos = obj.localPosition;
		tempPos.x = NewPosX;
		while ((Vector3.Distance(tempPos, obj.localPosition) > 0.01f))
		{
			yield return new WaitForSeconds(Time.smoothDeltaTime);
			obj.localPosition = Vector3.MoveTowards(obj.localPosition, tempPos, speed*Time.smoothDeltaTime);
		}
	}

	IEnumerator Part_Item(float weit)
	{
		StartCoroutine(AddMegaGoldPack(0.5f));
		yield return new WaitForSeconds(weit);
		SelectItems = true;
	}

	IEnumerator Part_Start()
	{
		yield return new WaitForSeconds(1f);

		offset.x = -1.845f;
		offset.y = 0.7f;
		offset.z = 0;

		MoveHandFlip(BtnStart.transform, offset, Vector3.forward*82);
		hand2dFlip.SetActive(true);
	}

	void RavalEquip(tk2dButton t)
	{
		StartCoroutine(HideHand(0f));
		BtnNext.enabled = true;
	}

	void MedKidTap(tk2dButton t)
	{
		_buyMedKit = 1;
		PlayerPrefs.SetInt("bonusGoldBackpack_arena_medkid", 1);
		OnChekEquip();
	}

	void SlugFoodTap(tk2dButton t)
	{
		_buySlugFood = 1;
		PlayerPrefs.SetInt("bonusGoldBackpack_arena_slugfood", 1);
		OnChekEquip();
	}

	void OnChekEquip()
	{
		if (_buyMedKit == 1 && _buySlugFood == 0 &&
		    MonoSingleton<AppController>.Instance.Model.Wallet.Gold < AddGold_Food)
		{
			_buySlugFood = 1;
		}

		if (_buyMedKit == 1 && _buySlugFood == 1)
		{
			ReadyStart();
		}

		StartCoroutine(HideHand(0f));
	}

	public void OnBtnStartClick(tk2dButton temp)
	{
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
		Recomendation.SetActive(false);

		PlayerPrefs.SetInt("Tutor_CutBackpackSceneComplete_arena", 1);
	}

	public void OnBtnNextClick(tk2dButton temp)
	{
		SelectRevals = false;
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
		Recomendation.SetActive(false);
		StartCoroutine(AfterNext());
		StartCoroutine(Part_Item(0.2f));
	}

	public void ReadyStart()
	{
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);

		PlayerPrefs.SetInt("Tutor_CutBackpackSceneComplete_arena", 1);

		StartCoroutine(MoveLocalX(AreaRecommendedRoot, 0.0f, 6.0f));

		if (Revals != null)
		{
			((Transform)Revals.transform.FindChild("btnInfo")).GetComponent<tk2dUIItem>().enabled = true;
		}

		if (MedKit != null)
		{
			((Transform)MedKit.transform.FindChild("btnInfo")).GetComponent<tk2dUIItem>().enabled = true;
		}
		if (SlugFood != null)
		{
			((Transform)SlugFood.transform.FindChild("btnInfo")).GetComponent<tk2dUIItem>().enabled = true;
		}
		StartCoroutine(Part_Start());

		for (i = 0; i < btnMission.Length; i++)
		{
			btnMission[i].enabled = true;
		}
		for (i = 0; i < btnUIItem.Length; i++)
		{
			btnUIItem[i].enabled = true;
		}
		ScrollableAreaRecommended.allowScrollWheel = true;
		ScrollableAreaRecommended.allowSwipeScrolling = true;

		if (RecommendedItem.Length > 0)
		{
			RecommendedItem[0].View.CurUIItem(0).enabled = false;
		}
	}

	float dist;

	void Update()
	{
		if (SelectRevals)
		{
			dist = Vector3.Distance(AreaRevalsRoot.transform.localPosition, Vector3.left*2.88f);
		}

		if (SelectRevals && dist > 4.0f)
		{
#if (MOVE_WITHOUT_EVENTS)
			ScrollableAreaRevals.enabled = false;
			ScrollableAreaRevals.allowSwipeScrolling = false;
			ScrollableAreaRevals.allowScrollWheel = false;
			AreaRevalsRoot.transform.localPosition = Vector3.MoveTowards(AreaRevalsRoot.transform.localPosition,
				Vector3.left*2.88f, Time.deltaTime*8f);
#endif
		}
		else if (dist < 1)
		{
			ScrollableAreaRevals.enabled = true;
			ScrollableAreaRevals.allowSwipeScrolling = true;
			ScrollableAreaRevals.allowScrollWheel = true;
		}
		else
		{
#if (MOVE_WITHOUT_EVENTS)
			AreaRevalsRoot.transform.localPosition = Vector3.MoveTowards(AreaRevalsRoot.transform.localPosition,
				Vector3.left*2.88f,
				Time.deltaTime*8f);
#endif
		}
	}

	void LateUpdate()
	{
		if (SelectRevals && Revals != null)
		{
			if (Revals.ItemViewType == ArenaItemViewType.NeedEquip)
			{
				BtnNext.enabled = false;
				hand2d.SetActive(false);
				offset.x = -1.5f;
				offset.y = -0.41f;
				offset.z = 0;
				MoveHandFlip(Revals.CurButton(0).transform, offset, Vector3.forward*133);
				hand2dFlip.SetActive(true);
				Revals.CurButton(0).enabled = true;
			}
			else
			{
				BtnNext.enabled = true;
				hand2d.SetActive(false);
				offset.x = -1.845f;
				offset.y = 0.7f;
				offset.z = 0;
				MoveHandFlip(BtnNext.transform, offset, Vector3.forward*82);
				hand2dFlip.SetActive(true);
				Revals.CurButton(0).enabled = true;
			}
		}
		if (SelectItems && !SelectRevals && MedKit != null && SlugFood != null)
		{
			if (_buyMedKit == 0)
			{
				hand2d.SetActive(false);
				offset.x = -1.5f;
				offset.y = -0.41f;
				offset.z = 0;
				MoveHandFlip(MedKit.CurButton(1).transform, offset, Vector3.forward*133);
				hand2dFlip.SetActive(true);
				MedKit.CurButton(1).enabled = true;
				AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(
					AreaRecommendedRoot.transform.localPosition, Vector3.zero,
					Time.deltaTime*8f);
			}
			if (_buyMedKit == 1 && _buySlugFood == 0)
			{
				hand2d.SetActive(false);
				offset.x = -1.5f;
				offset.y = -0.41f;
				offset.z = 0;
				MoveHandFlip(SlugFood.CurButton(1).transform, offset, Vector3.forward*133);
				hand2dFlip.SetActive(true);
				SlugFood.CurButton(1).enabled = true;
				AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(
					AreaRecommendedRoot.transform.localPosition, Vector3.zero,
					Time.deltaTime*8f);
			}
			if (_buyMedKit == 1 && _buySlugFood == 1)
			{
				SelectItems = false;
				ReadyStart();
			}
		}

		if (!SelectItems)
		{
			if (AppStore.activeSelf || Gifts.activeSelf)
			{
				if (hand2d.GetComponent<MeshRenderer>().enabled)
				{
					hand2d.GetComponent<MeshRenderer>().enabled = false;
				}
				if (hand2dFlip.GetComponent<MeshRenderer>().enabled)
				{
					hand2dFlip.GetComponent<MeshRenderer>().enabled = false;
				}
			}
			else
			{
				if (!hand2d.GetComponent<MeshRenderer>().enabled)
				{
					hand2d.GetComponent<MeshRenderer>().enabled = true;
				}
				if (!hand2dFlip.GetComponent<MeshRenderer>().enabled)
				{
					hand2dFlip.GetComponent<MeshRenderer>().enabled = true;
				}
			}
		}
	}
}
