using UnityEngine;
using System.Collections;
using DG.Tweening;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;

public class CutScene_BackpackScene : MonoBehaviour
{
	private bool TutorialBackpackSceneComplete; 	// дает доступ если туториал завершен

    private byte _goldAdd;

    private byte _openAppStore;
	public Transform[] ConsoleLeft;
	public Transform[] ConsoleRight;

	public GameObject[] Arrows;

	[SerializeField]
	private int AddGold; 		// конкретное количество Голды любой подходящей суммы для обучения
	public Transform[] text_gold;
    public GameObject Gifts;
	public GameObject AppStore;
	public GameObject SlugPriviwe;

	public tk2dUIItem btnOpenAppStore;
	public GameObject Recomendation;
	private byte _ShowAppStore;
	private byte _buyAppStore; 		// покупка в апсторе

	public tk2dUIItem btnExitAppStore;

	public tk2dUIItem btnMoneyAppStore;
	public tk2dUIItem btnAlmazAppStore;
	private bool btnAlmazClick;
	public tk2dUIItem btnPodpiskaAppStore;
	private bool btnPodpiskaClick;
	public Transform AppMoneyRoot; 		// весь апстор пренадлежещ к моенам
	private Transform[] contentAppMoney;
	public Transform AppPodpiskaRoot;	// весь апстор пренадлежащ к подписку
	private SubscriptionItemController[] contentAppPodpiska;

	public Transform AppGemsRoot;	// весь апстор пренадлежищ к молнии
	private Transform[] contentAppGems;

	public tk2dUIScrollableArea ScrollableAreaRecommended;
	public ShopShadowConttroller ScrollableShadow; 	// тень вокруг сворачиваемой

	public RecommendedItemView[] RecommendedItem;
	public Transform AreaRecommendedRoot;
	public tk2dUIScrollableArea AppMoneyScrollable;
	public tk2dUIScrollableArea AppGemsScrollable;
	public tk2dUIScrollableArea AppPodpiskaScrollable;

	private tk2dButton[] btnMission; 		// блокирует если например  Select Items
	private tk2dUIItem[] btnUIItem; 		// блокирует если например  Select Items 

	// кнопка выходт в главное меню только скрываемых кнопок
	public tk2dButton btnExitSlugShow;
	// кнопка старта миссии
	public tk2dButton BtnStart;
	// кнопка пересброса иис
	public tk2dButton BtnArsenal;
	private Transform btnBack;

	public GameObject hand2d;		// рука 2d
	public GameObject hand2dFlip; 	// рука 2d для кнопок с закругленными углами
	private bool SelectItems; 		// стартует когда перекидываются карточки и завершается в методе reduce

	private byte _ShowInfurnus;
	private RecommendedItemView Infurnus;
	// Infurnus
	private int _buyInfurnus; 		// покупка 
	private int _InfurnusEquip; 		// установить 
	private int _InfurnusUpgrade; 	// улучшения 
	// Arahnet
	private RecommendedItemView Arahnet;
	private int _buyArahnet; 		// покупка 
	private int _ArahnetEquip; 		// установить 
	private int _ArahnetUpgrade; 	// улучшения 
	// Geoshard
	private RecommendedItemView Geoshard;
	private int _buyGeoshard; 		// покупка 
	private int _GeoshardEquip; 		// установить 
	private int _GeoshardUpgrade; 	// улучшения 
	// Pronto
	private RecommendedItemView Pronto;
	private int _buyPronto = 1; 		// покупка 
	private int _ProntoEquip; 	// установит 
	private int _ProntoUpgrade; 	// улучшения 

	private Vector3 offset;
	public Renderer[] shadow;
	public Renderer[] shadow2;
	public float shadowSpeed = 0.25f;
	private Color black;
	private Color black2;
	private int indexShadow;
	private int indexShadow_2;
	private bool shadowFadeUp; // открытия рекомендоваго 2 тень
	private bool shadowFadeDown; // закрытия рекомендоваго 2 тень

	private int i;
	private bool EventActive;

	void OnDisable()
	{
		// удаляет вызываемы действия при деактивации
		if (EventActive)
		{
			BtnStart.ButtonPressedEvent -= OnBtnStartClick;
			btnExitSlugShow.ButtonUpEvent -= SlugShowBack;
			Infurnus.CurButton(0).ButtonPressedEvent -= OnChekEquip;
			Infurnus.CurButton(1).ButtonPressedEvent -= OnChekEquip;
			Infurnus.CurButton(2).ButtonPressedEvent -= OnChekEquip;
			Infurnus.CurButton(4).ButtonPressedEvent -= SlugShow; 		// показывает инфо слага
			Arahnet.CurButton(0).ButtonPressedEvent -= OnChekEquip;
			Arahnet.CurButton(1).ButtonPressedEvent -= OnChekEquip;
			Arahnet.CurButton(2).ButtonPressedEvent -= OnChekEquip;
			Geoshard.CurButton(0).ButtonPressedEvent -= OnChekEquip;
			Geoshard.CurButton(1).ButtonPressedEvent -= OnChekEquip;
			Geoshard.CurButton(2).ButtonPressedEvent -= OnChekEquip;
			Pronto.CurButton(0).ButtonPressedEvent -= OnChekEquip;
			Pronto.CurButton(1).ButtonPressedEvent -= OnChekEquip;
			Pronto.CurButton(2).ButtonPressedEvent -= OnChekEquip;
		}
	}

	void Awake()
	{
		// Проверка текущего уровня
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Mission != typeof(QuietLawn_2_3))
		{
			StopAllCoroutines();
			gameObject.SetActive(false);
			return;
		}
	}

 void Start()
	{
		// A missing key reads as 0, so on a first run the gold bonus, the store step and the
		// Infurnus info step all count as not yet done.
		_goldAdd = (byte)PlayerPrefs.GetInt("bonusGoldBackpack");
		_buyAppStore = (byte)PlayerPrefs.GetInt("buyAppStoreBackpack");
		_ShowInfurnus = (byte)PlayerPrefs.GetInt("showInfurnusBackpack");
		// This runs before the completion check so the equip flags already reflect the saved
		// loadout when Start picks which part to resume.
		OnChekEquipStart();

		// This flag is written as 1 by either OnBtnStartClick or ReadyStart, and it is never reset
		// here.
		int getCompleteState = PlayerPrefs.GetInt("Tutor_CutBackpackSceneComplete");

		if (getCompleteState == 1)
		{
			TutorialBackpackSceneComplete = true;
		}
		else
		{
			TutorialBackpackSceneComplete = false;

			// дополнительная проверка на повторного показа при туториал был привезен к 2-3 уровню анилогично TutorialFirstActions
			if (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_3)).Status == LevelStatus.Completed
				|| MonoSingleton<AppController>.Instance.Model.MissionSetting.AttackSlug.Type != SlugType.Infurnus
				|| (MonoSingleton<AppController>.Instance.Model.MissionSetting.DefenceSlug.Type != SlugType.Arachnet && MonoSingleton<AppController>.Instance.Model.MissionSetting.DefenceSlug.Type != SlugType.None)
				|| (MonoSingleton<AppController>.Instance.Model.MissionSetting.SpecialSlug.Type != SlugType.Geoshard && MonoSingleton<AppController>.Instance.Model.MissionSetting.SpecialSlug.Type != SlugType.None))
			{
				// The tutorial is dropped when the level is already completed or the loadout holds
				// slugs other than the recommended ones. An empty defence or special slot (None)
				// still lets it run.
				TutorialBackpackSceneComplete = true; 	// полностью завершаем обучение и блокируем все обьекты обучения

				StopAllCoroutines();
				gameObject.SetActive(false);
				return;
			}
		}
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);

		// эффект затемнения при открытии и закрытии меню
		if (!TutorialBackpackSceneComplete)
		{
			black = Color.black;
			black.a = 0f;
			black2 = black; 		// defaul black

			// отключить эффекты сдвигания и затемнения сдвигаемого рекомендоваго
			Recomendation.GetComponent<MoveAnimUI>().enabled = false;
			Recomendation.transform.localPosition = -Vector3.up;
			Recomendation.SetActive(false);

			// отключить кнопки и  выключить кнопки которые были задействоны
			BtnStart.enabled = false;
			BtnArsenal.enabled = false;
			btnOpenAppStore.enabled = false;

			// 0 means the player has not yet opened and closed the store in an earlier session, so
			// the flow starts from the gold bonus and the store button.
			if (_buyAppStore == 0)
			{
				// первая часть получить Золото добавив золото и активация рекомендованных кнопок
				StartCoroutine(AfterStart());

				// вторая часть запуск стора
				StartCoroutine(Part_OpenApp(0.2f));
			}
			else // если апстор куплен
			{
				// перезапуск инфо в рекомендованом слаге и выбрать первую карточку
				if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1 && _buyArahnet == 1 && _ArahnetEquip == 1 && _ArahnetUpgrade == 1 && _buyGeoshard == 1 && _GeoshardEquip == 1 && _GeoshardUpgrade == 1 && _ProntoEquip == 1 && _ProntoUpgrade == 1)
				{
					// тоже самое что и проиходит при выполнении кода
					StartCoroutine(Part_Start(0f));
				}
				else
				{
					// AfterStart must run on this path too, because it fills Infurnus, Arahnet,
					// Geoshard and Pronto, and the LateUpdate item steps read them.
					StartCoroutine(AfterStart());
					StartCoroutine(Part_Item(0.2f));
				}
			}
		}
		else // если туториал завершен проверяет завершен со звездами или нет
		{
			// The tutorial is finished, but the level is not yet completed, so the player is still
			// pointed at the start button.
			if (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_3)).Status != LevelStatus.Completed)
			{
				 // если туториал завешен без звезд то заппускает кнопку старт и меняет координаты пальца в свзяке с этим кидает в корутину на чуть попозже
				StartCoroutine(Part_Start(0f));
			}
		}
	}

// 	method
	private IEnumerator AfterStart()
	{
		// The short wait lets the loadout screen create its buttons and cards first.
		// FindObjectsOfType only returns active objects, so anything still inactive here is
		// neither locked nor hooked.
		yield return new WaitForSeconds(0.1f);
		// отключает всех компонентов и активирует через тайм смоментом
		btnMission = FindObjectsOfType<tk2dButton>();
		btnUIItem = FindObjectsOfType<tk2dUIItem>();

		RecommendedItem = FindObjectsOfType<RecommendedItemView>();

		// This loop reuses the shared field i, which other loops and coroutines in this class also
		// use as their counter.
		for (i = 0; i < RecommendedItem.Length; i++)
		{
			if (RecommendedItem[i].SlugType == SlugType.Infurnus)
			{
				Infurnus = RecommendedItem[i];

				// запускать метод OnEquipEvent когда путает на кнопки только для обучения
				Infurnus.CurButton(0).ButtonPressedEvent += OnChekEquip;
				Infurnus.CurButton(1).ButtonPressedEvent += OnChekEquip;
				Infurnus.CurButton(2).ButtonPressedEvent += OnChekEquip;
				Infurnus.CurButton(4).ButtonPressedEvent += SlugShow; 		// показывает инфо слага
			}
			if (RecommendedItem[i].SlugType == SlugType.Arachnet)
			{
				Arahnet = RecommendedItem[i];

				Arahnet.CurButton(0).ButtonPressedEvent += OnChekEquip;
				Arahnet.CurButton(1).ButtonPressedEvent += OnChekEquip;
				Arahnet.CurButton(2).ButtonPressedEvent += OnChekEquip;
			}
			if (RecommendedItem[i].SlugType == SlugType.Geoshard)
			{
				Geoshard = RecommendedItem[i];

				Geoshard.CurButton(0).ButtonPressedEvent += OnChekEquip;
				Geoshard.CurButton(1).ButtonPressedEvent += OnChekEquip;
				Geoshard.CurButton(2).ButtonPressedEvent += OnChekEquip;
			}
			if (RecommendedItem[i].AllyType == AllyType.Pronto)
			{
				Pronto = RecommendedItem[i];

				Pronto.CurButton(0).ButtonPressedEvent += OnChekEquip;
				Pronto.CurButton(1).ButtonPressedEvent += OnChekEquip;
				Pronto.CurButton(2).ButtonPressedEvent += OnChekEquip;
			}

			// Cards whose local x lies beyond 14.4 are hidden while the tutorial runs, so only the
			// recommended cards near the start of the strip stay visible.
			if (RecommendedItem[i].transform.localPosition.x > 14.4f)
			{
				RecommendedItem[i].gameObject.SetActive(false);
			}
		}

		// активирует кнопки в рекомендованых навсегда лагает
		BtnStart.ButtonPressedEvent += OnBtnStartClick;

		// подключает выход из инфо слагов в рекомендованом слаге
		btnExitSlugShow.ButtonUpEvent += SlugShowBack;

		// Set only after every handler above is attached, so OnDisable detaches them only when
		// they exist. If one of the four cards was not found, this point is not reached.
		EventActive = true;

		// Every found button except those under "btnBack" is locked. The tutorial then unlocks
		// only the one it points at, and ReadyStart unlocks them all again.
		for (i = 0; i < btnMission.Length; i++)
		{
			if (btnMission[i].transform.parent.name != "btnBack")
			{
				btnMission[i].enabled = false;
			}
		}

		// The recommended scroll area itself stays enabled, so its input component is not switched
		// off along with the other items.
		for (i = 0; i < btnUIItem.Length; i++)
		{
			if (btnUIItem[i].transform.name != "ScrollableAreaRecommended")
			{
				btnUIItem[i].enabled = false;
			}
		}

		btnMoneyAppStore.enabled = false;
		btnPodpiskaAppStore.enabled = false;
		btnAlmazAppStore.enabled = false;
		btnOpenAppStore.enabled = false;

		// скрывет скролы из Рекомендованых слагов
		ScrollableAreaRecommended.allowScrollWheel = false;
		ScrollableAreaRecommended.allowSwipeScrolling = false;

	}

	/// <summary>
	/// Guarded by _goldAdd, so the bonus is granted once across sessions even though both Part_Item
	/// and Part_ViewMoneyApp start this coroutine.
	/// </summary>
	private IEnumerator AddMegaGoldPack(float weit) // анимация добавление золота
	{
		yield return new WaitForSeconds(weit);

		if (_goldAdd == 0)
		{
			for (int j = 0; j < text_gold.Length; j++)
			{
				// Each gold label grows to 1.8 at once and shrinks back to 1 after 0.75 s, and
				// each of these tweens runs for 0.5 s.
				StartCoroutine(ScaleUp(text_gold[j], 1.8f, 0f));
				StartCoroutine(ScaleDown(text_gold[j], 1f, 0.75f));
			}
			SetGold();
		}
	}

	/// <summary>
	/// Tops the wallet up to AddGold instead of adding AddGold. With AddGold 500 and 200 gold, 300
	/// is added. With 600 gold, nothing is added and AddGold becomes 0. The field is overwritten,
	/// so calling this a second time would use the new value.
	/// </summary>
	private void SetGold()
	{
		int tempAdd = AddGold;

		tempAdd -= (int)MonoSingleton<AppController>.Instance.Model.Wallet.Gold;

		if (tempAdd <= 0)
		{
			AddGold = 0;
		}
		else
		{
			AddGold = tempAdd;
		}

		MonoSingleton<AppController>.Instance.Model.Wallet.Gold += AddGold;

		_goldAdd = 1;
		// Saved right away so that a restart cannot grant the bonus again.
		PlayerPrefs.SetInt("bonusGoldBackpack", 1);
	}

	/// <summary>
	/// The hand appears only if the target is active when the wait ends. Otherwise it stays hidden
	/// and is not retried.
	/// </summary>
	private IEnumerator ShowHand(Transform obj, Vector3 offset, Vector3 rotation, float weit)
	{
		yield return new WaitForSeconds(weit);
		
		if (obj.gameObject.activeSelf)
		{
			hand2d.transform.position = obj.position + offset;
			hand2d.transform.eulerAngles = rotation;
			hand2d.SetActive( true );
		}
	}
	// голое движение руки
	private void MoveHand(Transform obj, Vector3 offset, Vector3 rotation)
	{
		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;
	}

	// тоже самое да при округлени краев
	private IEnumerator ShowHandFlip(Transform obj, Vector3 offset, Vector3 rotation, float weit)
	{
		yield return new WaitForSeconds(weit);

		if (obj.gameObject.activeSelf)
		{
			hand2dFlip.transform.position = obj.position + offset;
			hand2dFlip.transform.eulerAngles = rotation;
			hand2dFlip.SetActive( true );
		}
	}
	// Flip

	// голое движение руки
	private void MoveHandFlip(Transform obj, Vector3 offset, Vector3 rotation)
	{
		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;
	}

	private IEnumerator HideHand(float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
	}

	private IEnumerator ScaleUp(Transform obj, float scale, float weit)
	{
		yield return new WaitForSeconds(weit);
		obj.DOScale(Vector3.one * scale, 0.5f);
	}

	private IEnumerator ScaleDown(Transform obj, float scale, float weit)
	{
		yield return new WaitForSeconds(weit);		
		obj.DOScale(Vector3.one * scale, 0.5f);
	}

	// сдвигает по oposition обьект
	private IEnumerator MoveLocalX(Transform obj, float NewPosX, float speed)
	{
		Vector3 tempPos = obj.localPosition;
		tempPos.x = NewPosX;
		// If NewPosX cannot be reached, for example when something else keeps moving obj, this
		// loop does not end and the scroll area stays locked.
		while (Vector3.Distance(tempPos, obj.localPosition) > 0.01f)
		{
			yield return new WaitForSeconds(Time.smoothDeltaTime);
			obj.localPosition = Vector3.MoveTowards(obj.localPosition, tempPos, speed * Time.smoothDeltaTime);
		}
		// включает скроллы в рекомендованом
		ScrollableAreaRecommended.allowScrollWheel = true;
		ScrollableAreaRecommended.allowSwipeScrolling = true;
	}
// 	part

	private IEnumerator Part_Item(float weit) // устанвливает слаг переходит к Part_Start
	{
		//начисление Золото и выдать сообщение и задержка
		StartCoroutine(AddMegaGoldPack(0.5f));

		yield return new WaitForSeconds(weit);

		// начать действия в рекомендованом
		SelectItems = true;
	}

	/// <summary>
	/// Only the open-store button is unlocked, and the exit button is locked so the store cannot be
	/// closed before its tabs are shown.
	/// </summary>
	private IEnumerator Part_OpenApp(float weit)
	{
		yield return new WaitForSeconds(weit);

		// делает активной кнопку
		btnOpenAppStore.enabled = true;
		btnExitAppStore.enabled = false;

		// движения руки устраняет недочеты по солоению пальца
		offset.x = -0.964f;
		offset.y = -0.802f;
		offset.z = 0f;

		// в координаты пикселей руку новую как демка для обучения через тайм смомент кнопки появляеться
		StartCoroutine(ShowHandFlip(btnOpenAppStore.transform, offset, Vector3.forward * 149f, 0f));
	}

	private IEnumerator Part_ViewMoneyApp(float weit)
	{
		// The shadow state is set before the wait so the list is dimmed during the delay, then
		// switched for the tab run.
		ScrollableShadow.ActiveScrollTutorial(0, 1);

		yield return new WaitForSeconds(weit);

		// Scrolling stays locked while the items pulse, so the player cannot move the list under
		// the animation.
		AppMoneyScrollable.allowSwipeScrolling = false;
		AppMoneyScrollable.allowScrollWheel = false;
		ScrollableShadow.ActiveScrollTutorial(1, 10);

		btnMoneyAppStore.enabled = true;

		StartCoroutine(AddMegaGoldPack(0.5f));
		AdsItemController[] tempContentAppMoneyAds = AppMoneyRoot.GetComponentsInChildren<AdsItemController>();
		InAppItemController[] tempContentAppMoney = AppMoneyRoot.GetComponentsInChildren<InAppItemController>();
		// Ads items fill the first slots and in-app items follow. With 2 ads and 3 in-app items,
		// indices 0–1 are ads and 2–4 are in-app.
		contentAppMoney = new Transform[tempContentAppMoney.Length + tempContentAppMoneyAds.Length];

		int j = 0;
		int z = 0;
		for (z = 0; z < contentAppMoney.Length; z++)
		{
			if (j < tempContentAppMoneyAds.Length)
			{
				contentAppMoney[z] = tempContentAppMoneyAds[j].transform;
			}
			else
			{
				contentAppMoney[z] = tempContentAppMoney[j - tempContentAppMoneyAds.Length].transform;
			}

			j++;
		}

		StartCoroutine(MoveLocalX(AppMoneyRoot, -9.85f, 14f));

		// Each item pulses in turn with 0.2 s between them, so 5 items take about 1 s before the
		// final 0.5 s wait.
		for (i = 0; i < contentAppMoney.Length; i++)
		{
			contentAppMoney[i].transform.DOScale(0.9f, 0.18f);
			yield return new WaitForSeconds(0.2f);

			contentAppMoney[i].transform.DOScale(1f, 0.4f);
		}
		yield return new WaitForSeconds(0.5f);

		AppMoneyScrollable.allowSwipeScrolling = true;
		AppMoneyScrollable.allowScrollWheel = true;

		offset.x = 1.54f;
		offset.y = -0.9f;
		offset.z = -1f;

		// The hand then points to the subscription tab. btnPodpiskaClick lets LateUpdate start the
		// next part once that tab's content becomes active.
		StartCoroutine(ShowHand(btnPodpiskaAppStore.transform, offset, Vector3.forward * 12f, 0f));
		btnMoneyAppStore.enabled = false;

		btnPodpiskaAppStore.enabled = true;
		btnPodpiskaClick = true;

	}

	private IEnumerator Part_ViewPodpiskaApp(float weit)
	{
		bool fix = true;
		ScrollableShadow.ActiveScrollTutorial(0, 1);

		yield return new WaitForSeconds(weit);

		AppPodpiskaScrollable.allowSwipeScrolling = false;
		AppPodpiskaScrollable.allowScrollWheel = false;

		if (fix)
		{
			// The subscription tab has no ads items, so only SubscriptionItemController children
			// are pulsed.
			contentAppPodpiska = AppPodpiskaRoot.GetComponentsInChildren<SubscriptionItemController>();

			for (i = 0; i < contentAppPodpiska.Length; i++)
			{
				contentAppPodpiska[i].transform.DOScale(0.9f, 0.24f);
				yield return new WaitForSeconds(0.24f);
				contentAppPodpiska[i].transform.DOScale(1f, 0.4f);
			}

			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			// дополнительная анимацианый сдвиг
			AppPodpiskaRoot.DOLocalMoveY( 8.32f, 2.5f );
			yield return new WaitForSeconds(2.5f);
		}

		yield return new WaitForSeconds(0.5f);

		AppPodpiskaScrollable.allowSwipeScrolling = true;
		AppPodpiskaScrollable.allowScrollWheel = true;

		offset.x = 1.54f;
		offset.y = -0.9f;
		offset.z = -1f;

		// The same hand-off as the money tab, this time to the gems tab through btnAlmazClick.
		StartCoroutine(ShowHand(btnAlmazAppStore.transform, offset, Vector3.forward * 12f, 0f));
		btnPodpiskaAppStore.enabled = false;

		btnAlmazAppStore.enabled = true;
		btnAlmazClick = true;

	}

	private IEnumerator Part_ViewGemApp(float weit)
	{

		ScrollableShadow.ActiveScrollTutorial(0, 1);

		yield return new WaitForSeconds(weit);

		AppGemsScrollable.allowSwipeScrolling = false;
		AppGemsScrollable.allowScrollWheel = false;

		ScrollableShadow.ActiveScrollTutorial(1, 10);

		AdsItemController[] tempContentAppGemsAds = AppGemsRoot.GetComponentsInChildren<AdsItemController>();
		InAppItemController[] tempContentGemsMoney = AppGemsRoot.GetComponentsInChildren<InAppItemController>();

		contentAppGems = new Transform[tempContentGemsMoney.Length + tempContentAppGemsAds.Length];

		int j = 0;
		int z = 0;
		for (z = 0; z < contentAppGems.Length; z++)
		{
			if (j < tempContentAppGemsAds.Length)
			{
				contentAppGems[z] = tempContentAppGemsAds[j].transform;
			}
			else
			{
				contentAppGems[z] = tempContentGemsMoney[j - tempContentAppGemsAds.Length].transform;
			}

			j++;
		}
		StartCoroutine(MoveLocalX(AppGemsRoot, -7.21f, 14f));

		for (i = 0; i < contentAppGems.Length; i++)
		{
			contentAppGems[i].transform.DOScale(0.9f, 0.18f);
			yield return new WaitForSeconds(0.2f);

			contentAppGems[i].transform.DOScale(1f, 0.4f);

		}

		yield return new WaitForSeconds(0.5f);

		AppGemsScrollable.allowSwipeScrolling = true;
		AppGemsScrollable.allowScrollWheel = true;

		offset.x = -1.13f;
		offset.y = -0.78f;
		offset.z = -1f;

		// The gems tab is the last one. The hand points at the exit button and all tabs are
		// unlocked, so closing the store is what moves the flow on.
		StartCoroutine(ShowHandFlip(btnExitAppStore.transform, offset, Vector3.forward * 150f, 0f));

		btnAlmazAppStore.enabled = true;
		btnMoneyAppStore.enabled = true;
		btnPodpiskaAppStore.enabled = true;
		btnExitAppStore.enabled = true;

	}

	/// <summary>
	/// Used by every path that ends the item steps. It only places the flipped hand on the start
	/// button and does not save anything.
	/// </summary>
	private IEnumerator Part_Start(float weit)
	{
		yield return new WaitForSeconds( weit );

		// сдвигает немного точку обучения кнопки старт и выводит новый палец
		offset.x = -1.845f;
		offset.y = 0.7f;
		offset.z = 0f;

		MoveHandFlip( BtnStart.transform, offset, Vector3.forward * 82f );

		hand2dFlip.SetActive( true );
	}

// ''''''''''''''''''''''''''''''' BUTTONS ''''''''''''''''''''''''''''''''''''''''''''''''''''

	// сохраняет покупки в миссии
	private void OnChekEquipStart()
	{
		// Infurnus
		// показывает руку в рекомендованом
		_buyInfurnus = 1;
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.AttackSlug.Type == SlugType.Infurnus)
		{
			_InfurnusEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.AttackSlug.Level > 0)
			{
				_InfurnusUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}
		for (i = 0; i < MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs.Count; i++)
		{
			if (MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs[i].IsBought && MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs[i].Type == SlugType.Infurnus)
			{
				_buyInfurnus = 1; 	// показывет руку в рекомендованом
				break;
			}
		}

		// Arahnet
		// показывает руку в рекомендованом
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.DefenceSlug.Type == SlugType.Arachnet)
		{
			_ArahnetEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.DefenceSlug.Level >= 0)
			{
				_ArahnetUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}
		for (i = 0; i < MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs.Count; i++)
		{
			if (MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs[i].IsBought && MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs[i].Type == SlugType.Arachnet)
			{
				_buyArahnet = 1; 	// показывет руку в рекомендованом
				break;
			}
		}

		// Geoshard
		// показывает руку в рекомендованом
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.SpecialSlug.Type == SlugType.Geoshard)
		{
			_GeoshardEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.SpecialSlug.Level >= 0)
			{
				_GeoshardUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}
		for (i = 0; i < MonoSingleton<AppController>.Instance.Model.ShopModel.SpecialSlugs.Count; i++)
		{
			if (MonoSingleton<AppController>.Instance.Model.ShopModel.SpecialSlugs[i].IsBought && MonoSingleton<AppController>.Instance.Model.ShopModel.SpecialSlugs[i].Type == SlugType.Geoshard)
			{
				_buyGeoshard = 1; 	// показывет руку в рекомендованом
				break;
			}
		}

		// Pronto
		// показывает руку в рекомендованом 
		_buyPronto = 1;
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Assistant.Type == AllyType.Pronto)
		{
			_ProntoEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Assistant.Level > 0)
			{
				_ProntoUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}
	}

	/// <summary>
	/// Runs on any tracked card button. The model is re-read instead of trusting the button index,
	/// so the flags match the actual loadout after each press.
	/// </summary>
	private void OnChekEquip(tk2dButton t)
	{
		// Infurnus
		// показывает руку в рекомендованом
		_buyInfurnus = 1;
		// Unlike OnChekEquipStart, any non-empty attack slug counts here, not only Infurnus.
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.AttackSlug.Type != SlugType.None)
		{
			_InfurnusEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.AttackSlug.Level > 0)
			{
				_InfurnusUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}

		// Arahnet
		// показывает руку в рекомендованом
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.DefenceSlug.Type == SlugType.Arachnet)
		{
			_ArahnetEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.DefenceSlug.Level >= 0)
			{
				_ArahnetUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}
		for (i = 0; i < MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs.Count; i++)
		{
			if (MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs[i].IsBought && MonoSingleton<AppController>.Instance.Model.ShopModel.DefenceSlugs[i].Type == SlugType.Arachnet)
			{
				_buyArahnet = 1; 	// показывет руку в рекомендованом
				break;
			}
		}

		// Geoshard
		// показывает руку в рекомендованом
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.SpecialSlug.Type == SlugType.Geoshard)
		{
			_GeoshardEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.SpecialSlug.Level >= 0)
			{
				_GeoshardUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}
		for (i = 0; i < MonoSingleton<AppController>.Instance.Model.ShopModel.SpecialSlugs.Count; i++)
		{
			if (MonoSingleton<AppController>.Instance.Model.ShopModel.SpecialSlugs[i].IsBought && MonoSingleton<AppController>.Instance.Model.ShopModel.SpecialSlugs[i].Type == SlugType.Geoshard)
			{
				_buyGeoshard = 1; 	// показывет руку в рекомендованом
				break;
			}
		}

		// Pronto
		// показывает руку в рекомендованом 
		_buyPronto = 1;
		if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Assistant.Type == AllyType.Pronto)
		{
			_ProntoEquip = 1; 	// показывет руку в рекомендованом
			if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Assistant.Level > 0)
			{
				_ProntoUpgrade = 1; 	// показывет руку в рекомендованом
			}
		}

		// _buyPronto is not part of this check, since it is always 1.
		if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1 && _buyArahnet == 1 && _ArahnetEquip == 1 && _ArahnetUpgrade == 1 && _buyGeoshard == 1 && _GeoshardEquip == 1 && _GeoshardUpgrade == 1 && _ProntoEquip == 1 && _ProntoUpgrade == 1)
		{
			// ReadyStart saves completion and unlocks everything. This can happen before
			// LateUpdate's own check, and the two do the same work.
			ReadyStart();
		}

		StartCoroutine(HideHand(0f)); 	// скрывает при выборе рекомендован карты любой рекомендованого в бэкпаке
	}

	public void SlugShow(tk2dButton t)
	{
		StartCoroutine(HideHand(0f)); 	// убирает палец в рекомендованом слаге

		offset.x = 1.38f;
		offset.y = -0.47906f;
		offset.z = 0f;
		StartCoroutine(ShowHand(btnExitSlugShow.transform, offset, Vector3.forward * 35f, 2f));
	}

	public void SlugShowBack(tk2dButton t)
	{
		StartCoroutine(HideHand(0f)); 	// убирает палец в рекомендованом слаге
		// Saved when the info view is closed, so the Infurnus info step is not shown again in a
		// later session.
		PlayerPrefs.SetInt("showInfurnusBackpack", 1);

		Recomendation.SetActive(false);

		// The recommended scroll is locked again so the next card steps can move the strip on
		// their own.
		ScrollableAreaRecommended.allowScrollWheel = false;
		ScrollableAreaRecommended.allowSwipeScrolling = false;

		_ShowInfurnus = 1;
	}

	public void OnBtnStartClick(tk2dButton temp)
	{
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
		// Pressing start alone counts as finishing, even with item steps still open.
		PlayerPrefs.SetInt("Tutor_CutBackpackSceneComplete", 1); 	// Обучение выполнено   <<<<
	}

	public void ReadyStart() 	// активирует чтобы кнопки день нельзя нажат для игрока
	{
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
		PlayerPrefs.SetInt("Tutor_CutBackpackSceneComplete", 1); 	// Обучение выполнено   <<<<
		StartCoroutine(Part_Start(0f));

		// включает кнопки
		for (i = 0; i < btnMission.Length; i++)
		{
			btnMission[i].enabled = true;
		}

		for (i = 0; i < btnUIItem.Length; i++)
		{
			btnUIItem[i].enabled = true;
		}

		// Устанавливает скроллы в рекомендованом слаге
		ScrollableAreaRecommended.allowScrollWheel = true;
		ScrollableAreaRecommended.allowSwipeScrolling = true;

		// включает скроллы в апстор
		AppMoneyScrollable.allowSwipeScrolling = true;
		AppMoneyScrollable.allowScrollWheel = true;
		AppGemsScrollable.allowSwipeScrolling = true;
		AppGemsScrollable.allowScrollWheel = true;
		AppPodpiskaScrollable.allowSwipeScrolling = true;
		AppPodpiskaScrollable.allowScrollWheel = true;

		// включает все кнопки
		btnMoneyAppStore.enabled = true;
		btnPodpiskaAppStore.enabled = true;
		btnAlmazAppStore.enabled = true;
		btnOpenAppStore.enabled = true;
	}

	/// <summary>
	/// LateUpdate drives the tutorial as a state machine: the store steps while _buyAppStore is 0,
	/// then the item steps while SelectItems is set, then the hand visibility rule.
	/// </summary>
	void LateUpdate()
	{
		// запуск 2 части после нажатия на кнопку appStore (начинается работа с аппстором)
		if (_buyAppStore == 0)
		{
			// _ShowAppStore catches the store window opening and closing, so each open starts the
			// money tab once instead of on every frame.
			if (_ShowAppStore == 0 && AppStore.activeSelf)
			{
				_ShowAppStore = 1;
				StartCoroutine(HideHand(0f));

				StartCoroutine(Part_ViewMoneyApp(1f));
			}
			// Closing the store after it was seen marks the store step done for good, whether or
			// not the tabs finished.
			if (_ShowAppStore == 1 && !AppStore.activeSelf)
			{
				_ShowAppStore = 0; 	// можно перезагрузить
				AppMoneyRoot.DOLocalMoveY( 0f, 0f ); 	// сброс высоты контейнера

				// сброс для дапстора в общем блок синего слоя куча проверок при активации окна начнёт второй туториал
				PlayerPrefs.SetInt("buyAppStoreBackpack", 1);
				_buyAppStore = 1; 	// покупка в апстору совершена
				// Stops the pending store coroutines so that a late tab part cannot move the hand
				// or relock buttons after the store is closed.
				StopAllCoroutines();


				// включет скролы в апсторе
				AppMoneyScrollable.allowSwipeScrolling = true;
				AppMoneyScrollable.allowScrollWheel = true;
				AppGemsScrollable.allowSwipeScrolling = true;
				AppGemsScrollable.allowScrollWheel = true;
				AppPodpiskaScrollable.allowSwipeScrolling = true;
				AppPodpiskaScrollable.allowScrollWheel = true;

				// переключает кноки что бы небыло накладных ошибок при уже сделаном туториале
				btnOpenAppStore.enabled = false;
				btnAlmazAppStore.enabled = true;
				btnMoneyAppStore.enabled = true;
				btnPodpiskaAppStore.enabled = true;
				btnExitAppStore.enabled = true;

				// скрыть руку
				StartCoroutine(HideHand(0f));

				// Part_Item comes after StopAllCoroutines on purpose, so it is not cancelled along
				// with the store parts.
				StartCoroutine(Part_Item(0.55f));
			}

			// The click flag is cleared at once so the tab part starts only once, even though the
			// tab stays active on later frames.
			if (btnPodpiskaClick && AppPodpiskaRoot.parent.gameObject.activeSelf)
			{
				btnPodpiskaClick = false;
				StartCoroutine(HideHand(0f));
				StartCoroutine(Part_ViewPodpiskaApp(0.5f));
			}

			if (btnAlmazClick && AppGemsRoot.parent.gameObject.activeSelf)
			{
				btnAlmazClick = false;
				StartCoroutine(HideHand(0f));
				StartCoroutine(Part_ViewGemApp(0.5f));
			}
		}

		// Steps run strictly in order: Infurnus info, then buy/equip/upgrade for Infurnus,
		// Arahnet, Geoshard, and finally Pronto. Each later block runs only when all earlier flags
		// are 1.
		if (SelectItems)
		{
			// двигает позицию 2d руки по screens
			if (_ShowInfurnus == 0)
			{
				// While the card is not in its info state, the hand points at its info item and
				// only that item is enabled.
				if ( !Infurnus.IsInformation )
				{
					hand2d.SetActive( false );

					offset.x = -1.085f;
					offset.y = -0.465f;
					offset.z = 0f;

					MoveHandFlip( Infurnus.CurUIItem(0).transform, offset, Vector3.forward * 133f );
					hand2dFlip.SetActive( true );
					Infurnus.CurUIItem(0).enabled = true;
				}
				else 
				{
					if ( SlugPriviwe.activeSelf )
					{
						hand2dFlip.SetActive( false );

						offset.x = 1.5195f;
						offset.y = 0.47906f;
						offset.z = 0f;
						
						// скрывает инфо кнопки в рекомендованом слаге
						Infurnus.CurUIItem(0).enabled = false;

						MoveHand( Infurnus.CurButton(4).transform, offset, Vector3.forward * 95f );
						hand2d.SetActive( true );

					}
				}
				// The recommended strip slides toward its target x at 8 units per second. The
				// targets −0.92, −1.92, −2.88 and −5.6 bring each card in turn into view.
				AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 0.92f, Time.deltaTime * 8f);
			}
			else
			{

				// _buyInfurnus  and _InfurnusUpgrade   Check
				if (_buyInfurnus == 0)
				{
					hand2d.SetActive(false);

					offset.x = -1.5f;
					offset.y = -0.41f;
					offset.z = 0f;

					MoveHandFlip(Infurnus.CurButton(1).transform, offset, Vector3.forward * 133f);
					hand2dFlip.SetActive(true);
					Infurnus.CurButton(1).enabled = true;

					AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 0.92f, Time.deltaTime * 8f);
				}
				else if (_InfurnusEquip == 0 || _InfurnusUpgrade == 0)
				{
					hand2dFlip.SetActive(false);

					offset.x = 1.5195f;
					offset.y = 0.47906f;
					offset.z = 0f;

					MoveHand(Infurnus.CurButton(0).transform, offset, Vector3.forward * 95f);
					hand2d.SetActive(true);

					Infurnus.CurButton(0).enabled = true;
					Infurnus.CurButton(2).enabled = true;

					AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 0.92f, Time.deltaTime * 8f);
				}

				// _buyArahnet  and _ArahnetEquip and _ArahnetUpgrade  Check
				if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1)
				{
					if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1)
					{
						if (_buyArahnet == 0)
						{
							hand2d.SetActive(false);

							offset.x = -1.5f;
							offset.y = -0.41f;
							offset.z = 0f;

							MoveHandFlip(Arahnet.CurButton(1).transform, offset, Vector3.forward * 133f);
							hand2dFlip.SetActive(true);
							Arahnet.CurButton(1).enabled = true;

							AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 1.92f, Time.deltaTime * 8f);
						}
						else if (_ArahnetEquip == 0 || _ArahnetUpgrade == 0)
						{
							hand2dFlip.SetActive(false);

							offset.x = 1.5195f;
							offset.y = 0.47906f;
							offset.z = 0f;

							MoveHand(Arahnet.CurButton(0).transform, offset, Vector3.forward * 95f);
							hand2d.SetActive(true);

							Arahnet.CurButton(0).enabled = true;
							Arahnet.CurButton(2).enabled = true;

							AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 1.92f, Time.deltaTime * 8f);
						}
					}

					// _buyGeoshard  and _GeoshardEquip and _GeoshardUpgrade  Check
					if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1 && _buyArahnet == 1 && _ArahnetEquip == 1 && _ArahnetUpgrade == 1)
					{
						if (_buyGeoshard == 0)
						{
							hand2d.SetActive(false);

							offset.x = -1.5f;
							offset.y = -0.41f;
							offset.z = 0f;

							hand2dFlip.SetActive(true);
							MoveHandFlip(Geoshard.CurButton(1).transform, offset, Vector3.forward * 133f);
							Geoshard.CurButton(1).enabled = true;

							AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 2.88f, Time.deltaTime * 8f);
						}
						else if (_GeoshardEquip == 0 || _GeoshardUpgrade == 0)
						{
							hand2dFlip.SetActive(false);

							offset.x = 1.5195f;
							offset.y = 0.47906f;
							offset.z = 0f;

							MoveHand(Geoshard.CurButton(0).transform, offset, Vector3.forward * 95f);
							hand2d.SetActive(true);

							Geoshard.CurButton(0).enabled = true;
							Geoshard.CurButton(2).enabled = true;

							AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 2.88f, Time.deltaTime * 8f);
						}
					}

					// _buyPronto  and _ProntoEquip and _ProntoUpgrade  Check
					if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1 && _buyArahnet == 1 && _ArahnetEquip == 1 && _ArahnetUpgrade == 1 && _buyGeoshard == 1 && _GeoshardEquip == 1 && _GeoshardUpgrade == 1 && _buyPronto == 1)
					{
						// Pronto has no buy step. The hand points at button 2, and buttons 0 and 2
						// are unlocked.
						if (_ProntoEquip == 0 || _ProntoUpgrade == 0)
						{
							hand2d.SetActive(false);

							offset.x = -1.5f;
							offset.y = -0.41f;
							offset.z = 0f;

							MoveHandFlip(Pronto.CurButton(2).transform, offset, Vector3.forward * 133f);
							hand2dFlip.SetActive(true);

							Pronto.CurButton(0).enabled = true;
							Pronto.CurButton(2).enabled = true;

							AreaRecommendedRoot.transform.localPosition = Vector3.MoveTowards(AreaRecommendedRoot.transform.localPosition, Vector3.left * 5.6f, Time.deltaTime * 8f);
						}
					}
				}

				// проверка обного форов если сделано моэно включать кнопку старта
				if (_buyInfurnus == 1 && _InfurnusEquip == 1 && _InfurnusUpgrade == 1 && _buyArahnet == 1 && _ArahnetEquip == 1 && _ArahnetUpgrade == 1 && _buyGeoshard == 1 && _GeoshardEquip == 1 && _GeoshardUpgrade == 1 && _ProntoEquip == 1 && _ProntoUpgrade == 1)
				{
					// выполнен вывод
					SelectItems = false;
					ReadyStart();
				}
			}
		}

		// если лут или апстор или подсказка в рекомендованом то перестает показывать палбцы и рангон и потом 2d теперь повторняет последние действия не стандартные :D
		if (_buyAppStore == 1) // пред.  АпСтор выключена
		{
			if (AppStore.activeSelf || Gifts.activeSelf ||
				(!SlugPriviwe.activeSelf && Infurnus != null
					&& Infurnus.IsInformation))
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
