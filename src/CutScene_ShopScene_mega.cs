/*
 * Runs a step-by-step shop tutorial on a fixed set of missions. It dims and disables the shop UI,
 * then unlocks one control at a time and points a hand sprite at it. Start reads saved flags and
 * the shop model to choose the first step. AfterStart, a moment later, captures and disables every
 * button and routes the equip buttons to this object. Each step coroutine enables one tab and arms
 * a tap flag, and Tap, OnEquip and the buy callbacks move on to the next step. LateUpdate polls
 * the app store state and, for the open item panel, steers the hand toward the scroll arrows or
 * the buy or equip button, until ReadyStart undoes the whole setup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using DG.Tweening;

using CytaVan.Core;

using Mivezo.Domain.Game.UI;
using Mivezo.Scene.Game;
using Mivezo.Configuration;
using Mivezo.App;
using Mivezo.UI.Shops;

/// <summary>
/// Progress is kept in int flags, where 1 means done and 0 means not yet. Bool view and tap flags
/// gate which handlers and LateUpdate branches are live.
/// </summary>
public class CutScene_ShopScene_mega : MonoBehaviour {
	/// <summary>
	/// True when the saved tutorial key is 1 or QuietLawn_2_3 is already completed; when true,
	/// Start does no tutorial setup at all.
	/// </summary>
	private bool TutorialMegaShopSceneComplete;
    /// <summary>
    /// Mirrors the saved bonusGoldnew key; 0 means the one-time gold bonus has not been paid yet.
    /// </summary>
    private int _goldAdd;

    /// <summary>
    /// Hint labels that a step coroutine pulses before it unlocks the matching tab; they are pulsed
    /// only if active.
    /// </summary>
    public Transform   btnSlugMessage;
    public Transform   btnArmorMessage;
    public Transform   btnProntoMessage;

    /// <summary>
    /// Reference point for the scrolled item list; LateUpdate measures each item from 0.7 units
    /// below this position.
    /// </summary>
    public Transform  ScrollView;
    public GameObject EquipStore;
    public GameObject AppStore;
    public GameObject Gifts;
    public GameObject BuyUpgradeRecovery;
    public GameObject BuyUpgrade;
    /// <summary>
    /// Gold that SetGold adds to the wallet, set in the Inspector.
    /// </summary>
    [SerializeField]
    private int AddGold;
    public Transform text_gold;
    /// <summary>
    /// Moved along Z during the tutorial and later returned to the Z values captured in Start.
    /// </summary>
    public Transform[] ConsoleLeft;
	public Transform[] BtnLeft;
    public Transform[] ConsoleRight;
    /// <summary>
    /// Arrows[0] is the hand target when the sought item lies below the scroll reference; Arrows[1]
    /// is the target when it lies at or above it.
    /// </summary>
    public GameObject[] Arrows;

    public ShopItemsScrollController Scroll;

    public tk2dUIItem btnOpenAppStore;
    public tk2dUIItem btnExitAppStore;
	public tk2dUIItem btnMoneyAppStore;
    public tk2dUIItem btnPodpiskaAppStore;
	/// <summary>
	/// Armed once the subscription tab is enabled; LateUpdate consumes it on the first frame that
	/// tab's panel is active.
	/// </summary>
	private bool btnPodpiskaClick;
	public tk2dUIItem btnSlugBuy;
	public tk2dUIItem btnSlugUpgrate;
    public tk2dUIItem btnArmorBuy;
    public tk2dUIItem btnArmorUpgrate;
    public tk2dUIItem btnProntoBuy;
    public tk2dUIItem btnProntoUpgrate;

    public GameObject   EquipPanel;
	public tk2dUIItem   btnSlugEquip;
	/// <summary>
	/// The Target fields keep each equip button's original message target while AfterStart points
	/// the button at this object, so OnEquip can forward to it and ReadyStart can restore it.
	/// </summary>
	private GameObject  TargetSlugEquip;
    public tk2dUIItem   btnArmorEquip;
    private GameObject  TargetArmorEquip;
    public tk2dUIItem   btnProntoEquip;
    private GameObject  TargetProntoEquip;

	public tk2dButton btnSlugKolb1;
	public tk2dButton btnSlugKolb2;
	public tk2dButton btnSlugKolb3;

    /// <summary>
    /// Tab buttons found in AfterStart by the name of their parent object.
    /// </summary>
    private tk2dUIItem btnSlugPanel;
    private tk2dUIItem btnArmorPanel;
    private tk2dUIItem btnProntoPanel;
    private tk2dUIItem btnEliPanel;

    public GameObject Reklama;
    /// <summary>
    /// Each is set by a step coroutine just before the hand points at that tab, and cleared when
    /// the tab is selected, so Tap acts once per step.
    /// </summary>
    private bool SlugTap;
    private bool  ArmorTap;
    private bool ProntoTap;
    private bool   EliTap;

    /// <summary>
    /// Snapshots of every button in the scene, taken in AfterStart; ReadyStart re-enables exactly
    /// these.
    /// </summary>
    private tk2dButton[]  btnMission;
    private tk2dUIItem[]  btnUIItem;
	
	public GameObject hand2d;
	public GameObject hand2dFlip;

    /// <summary>
    /// 1 once the app store step is done (saved as buyAppStore); while it is 0, LateUpdate runs the
    /// app store phase.
    /// </summary>
    private int _buyAppStore;
    /// <summary>
    /// Edge flag that is 1 while the store has been seen open in that phase, so the open and close
    /// reactions each fire once per transition.
    /// </summary>
    private int _ShowAppStore;
    public Transform AppMoneyRoot;
	private InAppItemController[] contentAppMoney;
    public Transform AppPodpiskaRoot;
    private SubscriptionItemController[] contentAppPodpiska;
    private tk2dUIScrollableArea AppMoneyScrollable;
    private tk2dUIScrollableArea AppPodpiskaScrollable;

    /// <summary>
    /// Distance bands. Below minY an item counts as centred under the scroll reference, above maxY
    /// the hand points at an arrow, and between the two the hand is hidden. With both at the
    /// default 0.8, that middle band is empty.
    /// </summary>
    public float minY = 0.8f;
    public float maxY = 0.8f;

    /// <summary>
    /// While a view flag is true, LateUpdate guides the hand for that panel; the transforms are
    /// spawned shop models found by name.
    /// </summary>
    private bool  SlugPanelView;
    private Transform      Arahnet;
    private int             _buyArahnet;
    private int         _ArahnetEquip;
    private Transform     Geoshard;
    private int             _buyGeoshard;
    private int         _GeoshardEquip;

    private bool ArmorPanelView;
    private Transform ArmorLite;
    private int _buyArmorLite;
    private int _ArmorLiteEquip;

    private bool ProntoPanelView;
    private Transform Pronto;
    private int _buyPronto = 1;
    private int _ProntoEquip;

    /// <summary>
    /// Scratch offset reused for every hand placement; each caller rewrites all three components
    /// before passing it on.
    /// </summary>
    private Vector3 offset;

    /// <summary>
    /// Local Z of the first left console, the app store and the first right console, captured
    /// before any tutorial shift. The restores move every console in an array to the Z of its first
    /// element.
    /// </summary>
    private float startZLeft;
    private float startZAppStore;
    private float startZRight;

    public Renderer[] shadow;
	public Renderer[] shadow2;
	private Color black;
	private Color black2;
	private int indexShadow;
	private int indexShadow_2;
	private bool shadowFadeUp;
	private bool shadowFadeDown;
	public float shadowSpeed = 0.25f; //скорость появления тени

    public Transform[] HideElements;
    /// <summary>
    /// Loop counters shared by Start, several coroutines and LateUpdate; the item pulse loops keep
    /// i across yields.
    /// </summary>
    private int s;
    private int i;

    /// <summary>
    /// Set when Start finds every step already done and restores the layout at once; AfterStart
    /// then skips its button capture.
    /// </summary>
    private bool _startReady;

    /// <summary>
    /// Deactivates the whole object unless the mission chosen in the app model is QuietLawn_2_3 or
    /// one of the four daily missions, so none of the later callbacks run on other missions.
    /// </summary>
    void Awake() {
        var desiredMission = AppController.Instance.Model.MissionSetting.Mission;
        if(desiredMission != typeof(QuietLawn_2_3) && desiredMission != typeof(DailyMission_01) && desiredMission != typeof(DailyMission_02) && desiredMission != typeof(DailyMission_03) && desiredMission != typeof(DailyMission_04)) {
            gameObject.SetActive(false);
            return;
        }
	}

	void Start() {
        // A missing key reads as 0, so a fresh install starts with the bonus unpaid and the app
        // store step pending.
        _goldAdd        = PlayerPrefs.GetInt("bonusGoldnew");

        _buyAppStore    = PlayerPrefs.GetInt("buyAppStore");

        _buyPronto      = 1;
        // Each Equip flag comes from the current mission setting, that is, what is equipped now.
        // Each buy flag comes from scanning the shop list for a bought item of that type, and the
        // scan stops at the first match.
        if (AppController.Instance.Model.MissionSetting.Assistant.Type == AllyType.Pronto) {
            _ProntoEquip      = 1;
        }

        if (AppController.Instance.Model.MissionSetting.DefenceSlug.Type == SlugType.Arachnet) {
            _ArahnetEquip = 1;
        }
        for (i = 0; i < AppController.Instance.Model.ShopModel.DefenceSlugs.Count; i ++) {
            if (AppController.Instance.Model.ShopModel.DefenceSlugs[i].IsBought && AppController.Instance.Model.ShopModel.DefenceSlugs[i].Type == SlugType.Arachnet) {
                _buyArahnet = 1;
                break;
            }
        }

        if (AppController.Instance.Model.MissionSetting.SpecialSlug.Type == SlugType.Geoshard) {
            _GeoshardEquip = 1;
        }
        for (i = 0; i < AppController.Instance.Model.ShopModel.SpecialSlugs.Count; i ++) {
            if (AppController.Instance.Model.ShopModel.SpecialSlugs[i].IsBought && AppController.Instance.Model.ShopModel.SpecialSlugs[i].Type == SlugType.Geoshard) {
                _buyGeoshard = 1;
                break;
            }
        }

        if (AppController.Instance.Model.MissionSetting.Armor.Type == Mivezo.Configuration.ArmorType.Light) {
            _ArmorLiteEquip = 1;
        }
        for (i = 0; i < AppController.Instance.Model.ShopModel.Armors.Count; i ++) {
            if (AppController.Instance.Model.ShopModel.Armors[i].IsBought && AppController.Instance.Model.ShopModel.Armors[i].Type == Mivezo.Configuration.ArmorType.Light) {
                _buyArmorLite = 1;
                break;
            }
        }

		// The tutorial counts as finished when the saved key is 1, or when QuietLawn_2_3 is
		// completed even though the key was never written.
		int value = PlayerPrefs.GetInt("Tutor_CutMegaShopScene");

		if (value == 1) {
			TutorialMegaShopSceneComplete = true;
		} else {
			TutorialMegaShopSceneComplete = false;
			if(AppController.Instance.Model.GetLevelItem(typeof(QuietLawn_2_3)).Status == LevelStatus.Completed)
				TutorialMegaShopSceneComplete = true;
		}

		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);

		// Only an unfinished tutorial hides and shifts the UI. The start Z values must be read
		// here, before the shifts below, because the restore code returns to them.
		if (!TutorialMegaShopSceneComplete) {
            black       = Color.black;
            black.a     = 0;
            black2      = black;

            startZLeft          = ConsoleLeft[0].localPosition.z;
            startZAppStore      = AppStore.transform.localPosition.z;
            startZRight         = ConsoleRight[0].localPosition.z;

            // The advert object stays at zero scale until the layout is restored.
            if (Reklama != null) {
                Reklama.transform.localScale = Vector3.zero;
            }

			// Left consoles go 3 units back along Z and HideElements drop 10 units; Part_OpenApp
			// or the restore code reverses these shifts.
			for (s = 0; s < ConsoleLeft.Length; s++) {
                ConsoleLeft[s].position  -= Vector3.forward * 3;
			}
            for (s = 0; s < HideElements.Length; s++) {
                HideElements[s].position  -= Vector3.up * 10;
            }
            // Falls back to the coins label, found by name, when the Inspector leaves the gold
            // text empty.
            if (text_gold == null) {
                text_gold = GameObject.Find("lblCountCoins").transform;
            }

			indexShadow = 1;
			// AfterStart waits only 0.01 s. The step coroutines below wait at least 0.55 s, so
			// they enable their buttons after AfterStart has disabled them all.
			StartCoroutine(AfterStart());

            // Chooses the first step. If both slugs are bought and equipped, the app store and
            // slug steps are skipped and buyAppStore is saved as 1; armor then decides between
            // Part_1_0 and the Pronto check. Otherwise an unvisited app store starts at
            // Part_OpenApp, and a visited one starts at the slug step.
            if (_buyArahnet == 1 && _ArahnetEquip == 1 && _buyGeoshard == 1 && _GeoshardEquip == 1) {
                _buyAppStore = 1;
                PlayerPrefs.SetInt("buyAppStore", 1);
                if (_buyArmorLite == 1 && _ArmorLiteEquip == 1) {
                    if (_ProntoEquip == 0) {
                        StartCoroutine(Part_2_0(0.55f));
                    } else {
                        // Every step is already done, so the shifts are undone inline instead of
                        // through ReadyStart, because btnMission and btnUIItem are not collected
                        // in this case.
                        _startReady = true;
                        indexShadow = 2;

                        offset.x = -1.7943f;
                        offset.y = 0.279f;
                        offset.z = 0;

                        for (s = 0; s < HideElements.Length; s++) {
                            HideElements[s].position  += Vector3.up * 10;
                        }

                        for (s = 0; s < ConsoleLeft.Length; s ++) {
                            ConsoleLeft[s].DOLocalMoveZ(startZLeft, 0);
                        }

                        for (s = 0; s < ConsoleRight.Length; s ++) {
                            ConsoleRight[s].DOLocalMoveZ(startZRight, 0);
                        }

                        AppStore.transform.DOLocalMoveZ(startZAppStore, 0);

                        if (Reklama != null) {
                            Reklama.transform.localScale = Vector3.one;
                        }
                    }
                } else {
                    StartCoroutine(Part_1_0(0.55f));
                }
            } else if (_buyAppStore == 0) {
                StartCoroutine(Part_OpenApp(0.85f));
            } else {
                StartCoroutine(Part_0_0(0.55f));
            }
		}
	}

	/// <summary>
	/// A moment after Start, captures every tk2dButton and tk2dUIItem in the scene and reroutes the
	/// equip and slug buy buttons to this object. It then disables everything except the back
	/// button, unless Start has already restored the layout.
	/// </summary>
	IEnumerator AfterStart() {

		yield return new WaitForSeconds(0.01f);

        if (!_startReady) {
            btnMission = FindObjectsOfType<tk2dButton>();
            btnUIItem = FindObjectsOfType<tk2dUIItem>();

            // The original targets are saved before rerouting; OnEquip forwards to them and
            // ReadyStart puts them back.
            TargetSlugEquip = btnSlugEquip.sendMessageTarget;
            TargetArmorEquip = btnArmorEquip.sendMessageTarget;
            TargetProntoEquip = btnProntoEquip.sendMessageTarget;

            btnSlugEquip.sendMessageTarget = gameObject;
            btnArmorEquip.sendMessageTarget = gameObject;
            btnProntoEquip.sendMessageTarget = gameObject;

            // The slug upgrade button is hidden by zero scale until ReadyStart.
            btnSlugUpgrate.transform.localScale = Vector3.zero;

            // Disabled buttons aimed at EquipStore are rerouted to the empty Temp handler and
            // given a zero-size BoxCollider.
            for (i = 0; i < btnMission.Length; i ++) {
                if (btnMission[i].enabled == false && btnMission[i].targetObject != null && btnMission[i].targetObject.name == "EquipStore") {
                    btnMission[i].targetObject = gameObject;
                    btnMission[i].messageName = "Temp";
                    btnMission[i].gameObject.AddComponent<BoxCollider>();
                    btnMission[i].GetComponent<BoxCollider>().size = Vector3.zero;
                }
            }

            // The item scroller stays off until Part_CloseApp turns it on after the app store
            // step.
            if (_buyAppStore == 0) {
                Scroll.enabled = false;
            }

            // Tabs are recognised by their parent's name. Every item except the back button is
            // disabled, and the back button's parent moves 1 unit toward negative Z instead.
            for (i = 0; i < btnUIItem.Length; i ++) {
                if (btnUIItem[i].transform.parent.name == "btnSlugs") {
                    btnSlugPanel = btnUIItem[i];
                }
                if (btnUIItem[i].transform.parent.name == "btnCompanions") {
                    btnProntoPanel = btnUIItem[i];
                }
                if (btnUIItem[i].transform.parent.name == "btnTotalView") {
                    btnEliPanel = btnUIItem[i];
                }
                if (btnUIItem[i].transform.parent.name == "btnArmor") {
                    btnArmorPanel = btnUIItem[i];
                }
                if (btnUIItem[i].transform.parent.name != "btnBack") {
                    btnUIItem[i].enabled = false;
                } else {
                    btnUIItem[i].transform.parent.position -= Vector3.forward;
                }
            }

            btnOpenAppStore.enabled                         = false;
            btnExitAppStore.enabled                         = false;

            // The scroll areas are the parents of the two content roots; LateUpdate and the app
            // store steps switch their swipe scrolling on and off.
            AppMoneyScrollable                              = AppMoneyRoot.parent.GetComponent<tk2dUIScrollableArea>();
            AppPodpiskaScrollable                           = AppPodpiskaRoot.parent.GetComponent<tk2dUIScrollableArea>();
            btnMoneyAppStore.enabled                        = false;
            btnPodpiskaAppStore.enabled                     = false;

            // The slug buy button sends to this object; LateUpdate later sets its method name to
            // OnButtonClick_A or OnButtonClick_G.
            btnSlugBuy.sendMessageTarget                    = gameObject;
            btnSlugBuy.enabled                              = false;
            btnSlugUpgrate.enabled                          = false;
            btnSlugKolb1.enabled                            = false;
            btnSlugKolb2.enabled                            = false;
            btnSlugKolb3.enabled                            = false;

            ScrollOff();
        }
    }

	/// <summary>
	/// Pays the one-time gold bonus after a delay. It pulses the gold label to 3x, shrinks it back
	/// to 1x 0.75 s later and calls SetGold. Both the money view and the slug tab start this;
	/// whichever runs first sets _goldAdd to 1 synchronously, so the other does nothing.
	/// </summary>
	IEnumerator AddMegaGoldPack(float weit) {
		yield return new WaitForSeconds(weit);
        if (_goldAdd == 0) {
            StartCoroutine(ScaleUp(text_gold, 3f, 0f));
            StartCoroutine(ScaleDown(text_gold, 1f, 0.75f));

            SetGold();
        }
    }

    /// <summary>
    /// Adds AddGold to the wallet and saves bonusGoldnew as 1, so later sessions skip the bonus.
    /// </summary>
    void SetGold() {
        AppController.Instance.Model.Wallet.Gold += AddGold;
        _goldAdd = 1;
        PlayerPrefs.SetInt("bonusGoldnew", 1);
    }

    /// <summary>
    /// After the delay, places the hand at the target's world position plus the offset, with the
    /// given Euler rotation, and activates it. The offset parameter hides the field of the same
    /// name. For example, a tab at (2, 1, 0) with offset (1.555, -0.53978, 0) puts the hand at
    /// (3.555, 0.46022, 0), turned 35 degrees about Z.
    /// </summary>
    IEnumerator ShowHand(Transform obj, Vector3 offset, Vector3 rotation, float weit) {
		yield return new WaitForSeconds(weit);

		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;

		hand2d.SetActive(true);
	}

	/// <summary>
	/// Repositions the hand without changing whether it is active; LateUpdate calls this every
	/// frame while guiding.
	/// </summary>
	void MoveHand(Transform obj, Vector3 offset, Vector3 rotation) {
		hand2d.transform.position = obj.position + offset;
		hand2d.transform.eulerAngles = rotation;
	}

	/// <summary>
	/// Same as ShowHand, but for the mirrored hand sprite.
	/// </summary>
	IEnumerator ShowHandFlip(Transform obj, Vector3 offset, Vector3 rotation, float weit) {
		yield return new WaitForSeconds(weit);

		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;

		hand2dFlip.SetActive(true);
	}

	void MoveHandFlip(Transform obj, Vector3 offset, Vector3 rotation) {
		hand2dFlip.transform.position = obj.position + offset;
		hand2dFlip.transform.eulerAngles = rotation;
	}
	
	/// <summary>
	/// Hides both hand sprites after the delay.
	/// </summary>
	IEnumerator HideHand(float weit) {
		yield return new WaitForSeconds(weit);
		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);
	}


	/// <summary>
	/// ScaleUp and ScaleDown have the same body: after the delay, each starts a 0.25 s DOTween to a
	/// uniform scale.
	/// </summary>
	IEnumerator ScaleUp(Transform obj, float scale, float weit) {
		
		yield return new WaitForSeconds(weit);
        obj.DOScale(Vector3.one * scale, 0.25f);
	}
	
	IEnumerator ScaleDown(Transform obj, float scale, float weit) {
		
		yield return new WaitForSeconds(weit);
        obj.DOScale(Vector3.one * scale, 0.25f);
	}

	/// <summary>
	/// Empty receiver for the EquipStore buttons rerouted in AfterStart, so their clicks do nothing
	/// during the tutorial.
	/// </summary>
	public void Temp() {
	}

	/// <summary>
	/// Receives the type of the tab controller that was tapped and advances only if that tab's step
	/// is armed. For example, tapping the armor tab while only SlugTap is set does nothing.
	/// </summary>
	public void Tap(System.Type tabType) {
		if (ArmorTap && (tabType == typeof(ArmorsTabController))) {
            SelectArmorPanel();
        }

        if (EliTap && (tabType == typeof(EliPreviewTabController))) {
            SelectEliPanel();
        }

		if (SlugTap && (tabType == typeof(SlugsTabController))) {
			SelectSlugPanel();
		}

        if (ProntoTap && (tabType == typeof(AssistantsTabController))) {
            SelectProntoPanel();
        }
	}

    /// <summary>
    /// Receives the equip buttons' click message while they point here. For the open panel, it
    /// forwards OnEquip to the button's original target, updates the equip flags, hides the hand,
    /// locks that tab and starts the next unfinished step: armor, then Pronto, then the Eli
    /// preview.
    /// </summary>
    public void OnEquip() {
        if (SlugPanelView) {
            // SendMessage runs the receiver synchronously, so the mission setting read next
            // reflects any change the receiver makes.
            TargetSlugEquip.SendMessage("OnEquip");

            if (AppController.Instance.Model.MissionSetting.DefenceSlug.Type == SlugType.Arachnet) {
                _ArahnetEquip = 1;
            }
            if (AppController.Instance.Model.MissionSetting.SpecialSlug.Type == SlugType.Geoshard) {
                _GeoshardEquip = 1;
            }

            hand2d.SetActive(false);
            hand2dFlip.SetActive(false);
            btnSlugPanel.enabled = false;
            btnSlugPanel.transform.GetComponent<tk2dUIItem>().enabled = false;

            // The slug step ends only when both Arachnet and Geoshard are equipped; until then,
            // the slug panel stays the only thing left to act on.
            if (_ArahnetEquip == 1 && _GeoshardEquip == 1) {
                if (_ArmorLiteEquip == 0 || _buyArmorLite == 0) {
                    StartCoroutine(Part_1_0(0.55f));
                    return;
                } else if (_ProntoEquip == 0 || _buyPronto == 0) {
                    StartCoroutine(Part_2_0(0.55f));
                    return;
                } else {
                    StartCoroutine(Part_3_0(0.55f));
                }
            }
        }

        if (ArmorPanelView) {
            // Armor is marked equipped without rereading the mission setting.
            TargetArmorEquip.SendMessage("OnEquip");

		    if (_ArmorLiteEquip == 0) {
                _ArmorLiteEquip = 1;
			}

            hand2d.SetActive(false);
            hand2dFlip.SetActive(false);
            btnArmorPanel.enabled = false;
            btnArmorPanel.transform.GetComponent<tk2dUIItem>().enabled = false;

		    if (_ProntoEquip == 0 || _buyPronto == 0) {
                StartCoroutine(Part_2_0(0.55f));
                return;
		    } else {
                StartCoroutine(Part_3_0(0.55f));
            }
        }

        if (ProntoPanelView) {
            // The Pronto branch always leads to the final Eli preview step.
            TargetProntoEquip.SendMessage("OnEquip");

            if (_ProntoEquip == 0) {
                _ProntoEquip = 1;
            }

            hand2d.SetActive(false);
            hand2dFlip.SetActive(false);
            btnProntoPanel.enabled = false;

            StartCoroutine(Part_3_0(0.55f));
        }
    }

	/// <summary>
	/// First app store step. It brings the left consoles back 3 units along Z, undoing Start, and
	/// moves the right consoles 2 units back. It then enables only the open button, hides the exit
	/// button and points the mirrored hand at the open button; LateUpdate detects the store
	/// opening.
	/// </summary>
	IEnumerator Part_OpenApp(float weit) {
        for (i = 0; i < ConsoleLeft.Length; i ++) {
            ConsoleLeft[i].position += Vector3.forward * 3;
        }

        for (i = 0; i < ConsoleRight.Length; i ++) {
            ConsoleRight[i].position -= Vector3.forward * 2;
        }

		yield return new WaitForSeconds(weit);

        btnOpenAppStore.enabled = true;

        btnExitAppStore.transform.gameObject.SetActive(false);

        offset.x = -0.964f; offset.y = -0.802f; offset.z = 0;
        StartCoroutine(ShowHandFlip(btnOpenAppStore.transform, offset, Vector3.forward * 149, 0));
	}

    /// <summary>
    /// Started by LateUpdate when the store opens. It shifts the consoles again, starts the gold
    /// bonus, scrolls the money list to local Y 3.2 over 1.5 s and pulses each item in turn. Each
    /// item grows to 1.2x for 0.18 s and then returns to 1x over 0.4 s, so five items take 0.9 s.
    /// Afterwards swiping is allowed, and the subscription tab is enabled and armed.
    /// </summary>
    IEnumerator Part_ViewMoneyApp(float weit) {
        for (i = 0; i < ConsoleLeft.Length; i ++) {
            ConsoleLeft[i].position -= Vector3.forward * 1.5f;
        }

        for (i = 0; i < ConsoleRight.Length; i ++) {
            ConsoleRight[i].position += Vector3.forward * 2;
        }

        yield return new WaitForSeconds(weit);
        
        StartCoroutine(AddMegaGoldPack(0.5f));

        contentAppMoney = AppMoneyRoot.GetComponentsInChildren<InAppItemController>();

        AppMoneyRoot.DOLocalMoveY(3.2f, 1.5f); //Анимация скроллинга


        for (i = 0; i < contentAppMoney.Length; i ++) {
            contentAppMoney[i].transform.DOScale(1.2f, 0.18f);
            yield return new WaitForSeconds(0.18f);
            contentAppMoney[i].transform.DOScale(1f, 0.4f);
        }

        AppMoneyScrollable.allowSwipeScrolling          = true;

        yield return new WaitForSeconds(0.5f);

        offset.x = -2.21f; offset.y = -0.68f; offset.z = 0;
        StartCoroutine(ShowHandFlip(btnPodpiskaAppStore.transform, offset, Vector3.forward * 150, 0));

        btnPodpiskaAppStore.enabled = true;
        btnPodpiskaClick = true;
    }

	/// <summary>
	/// Started by LateUpdate once the subscription panel shows. With fix set, each item is pulsed
	/// in turn: X scale 1.2 over 0.24 s, then full scale 1 over 0.4 s. After that, swiping is
	/// enabled and the hand moves to the exit button, which becomes visible and clickable.
	/// </summary>
	IEnumerator Part_ViewPodpiskaApp(float weit) {
        bool fix = true;

        yield return new WaitForSeconds(weit);

        if (fix) {
            contentAppPodpiska = AppPodpiskaRoot.GetComponentsInChildren<SubscriptionItemController>();

            for (i = 0; i < contentAppPodpiska.Length; i ++) {
                contentAppPodpiska[i].transform.DOScaleX(1.2f, 0.24f);
                yield return new WaitForSeconds(0.24f);
                contentAppPodpiska[i].transform.DOScale(1f, 0.4f);
            }
            yield return new WaitForSeconds(0.5f);
        } else {
            AppPodpiskaRoot.DOLocalMoveY(8.32f, 2.5f); //Анимация скроллинга
            yield return new WaitForSeconds(2.5f);
        }

        AppPodpiskaScrollable.allowSwipeScrolling       = true;

        offset.x = 0.53f; offset.y = -1.05f; offset.z = 0;
        StartCoroutine(ShowHand(btnExitAppStore.transform, offset, Vector3.forward * 12, 0));

        btnPodpiskaAppStore.enabled                     = true;
        btnExitAppStore.transform.gameObject.SetActive(true);
        btnExitAppStore.transform.DOScale(1f, 0.2f);

        btnExitAppStore.enabled = true;
    }

    /// <summary>
    /// Re-enables the open button, then turns the item scroller back on a second later.
    /// </summary>
    IEnumerator Part_CloseApp(float weit) {
        yield return new WaitForSeconds(weit);

        btnOpenAppStore.enabled = true;

        yield return new WaitForSeconds(1f);
        Scroll.enabled = true;
    }
    
	/// <summary>
	/// Slug step. If the slug hint is visible, it pulses three times: up at 0, 0.7 and 1.4 s, and
	/// down at 0.4, 1.1 and 1.8 s. After a further 0.5 s, the slug tab is enabled, SlugTap is armed
	/// and the hand points at the tab.
	/// </summary>
	IEnumerator Part_0_0(float weit) {
		yield return new WaitForSeconds(weit);

		if (btnSlugMessage.gameObject.activeSelf) {
			StartCoroutine(ScaleUp(btnSlugMessage, 2f, 0));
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
        offset.x = 1.555f; offset.y = -0.53978f; offset.z = 0;
		StartCoroutine(ShowHand(btnSlugPanel.transform, offset, Vector3.forward * 35, 0));
	}

    /// <summary>
    /// Called through Tap when the slug tab is chosen. It disarms the tap, starts the gold bonus
    /// and moves the right consoles 3 units back along Z. After 0.5 s, Part_0_0_1 finds the spawned
    /// Arachnet and Geoshard models and turns on SlugPanelView.
    /// </summary>
    public void SelectSlugPanel() {
        StartCoroutine(HideHand(0));
        StartCoroutine(AddMegaGoldPack(0.5f));

        SlugTap             = false;

        for (i = 0; i < ConsoleRight.Length; i ++) {
            ConsoleRight[i].position -= Vector3.forward * 3;
        }

		indexShadow = 2;
        StartCoroutine(Part_0_0_1(0.5f));
    }

	IEnumerator Part_0_0_1(float weit) {
        yield return new WaitForSeconds(weit);

		// Both clones must exist by now: GameObject.Find returns null for a missing name, and
		// reading transform from null fails.
		Arahnet         = GameObject.Find("prfArachnet_proto(Clone)").transform;
		Geoshard        = GameObject.Find("prfGeoshard_proto(Clone)").transform;

		SlugPanelView  = true;
	}

	/// <summary>
	/// Runs when the slug buy button is clicked while Arachnet is centred, after LateUpdate set its
	/// method name to OnButtonClick_A. It pauses panel guidance and hands the purchase to
	/// BuyUpgradeRecovery. 0.33 s later, guidance resumes with the hand on the equip button, or
	/// Arachnet is recorded as equipped (also saved as arahnetEquip) when that button is hidden.
	/// </summary>
	public void OnButtonClick_A() {	
		_buyArahnet     = 1;

        SlugPanelView   = false;

		hand2d.SetActive(false);
		hand2dFlip.SetActive(false);

		BuyUpgradeRecovery.SendMessage("OnButtonClick");//Купить

        StartCoroutine(Part_0_0_2(0.33f));

        // SlugPanelView is false at this moment, so the slug branch of OnEquip is skipped on this
        // call.
        OnEquip();
	}

	IEnumerator Part_0_0_2(float weit) {
        yield return new WaitForSeconds(weit);

        SlugPanelView = true;

		if (btnSlugEquip.gameObject.activeSelf) {
			offset.x = 0.65f; offset.y = -0.5f; offset.z = 0;
			StartCoroutine(ShowHand(btnSlugEquip.transform, offset, Vector3.zero, 0));
		} else {
			_ArahnetEquip = 1;
			PlayerPrefs.SetInt("arahnetEquip", 1);
		}
	}

	/// <summary>
	/// Geoshard counterpart of OnButtonClick_A. SlugPanelView stays true here, so the OnEquip call
	/// below forwards the equip and may end the slug step.
	/// </summary>
	public void OnButtonClick_G() {
		hand2dFlip.SetActive(false);
		_buyGeoshard = 1;
		BuyUpgradeRecovery.SendMessage("OnButtonClick");//Купить

		OnEquip();
	}

	/// <summary>
	/// Armor step, timed like Part_0_0: pulses the armor hint, then enables the armor tab, arms
	/// ArmorTap and points the hand at it.
	/// </summary>
	IEnumerator Part_1_0(float weit) {
		yield return new WaitForSeconds(weit);

		if (btnArmorMessage.gameObject.activeSelf) {
			StartCoroutine(ScaleUp(btnArmorMessage, 2f, 0));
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
        offset.x = 1.555f; offset.y = -0.53978f; offset.z = 0;
        StartCoroutine(ShowHand(btnArmorPanel.transform, offset, Vector3.forward * 35, 0));
    }

    /// <summary>
    /// Clears the other panel views so LateUpdate guides only the armor panel. After 0.5 s,
    /// Part_1_0_1 finds the shop armor model.
    /// </summary>
    public void SelectArmorPanel() {
        StartCoroutine(HideHand(0));

        SlugPanelView   = false;
        ProntoPanelView = false;
        ArmorTap        = false;

        indexShadow = 2;
        StartCoroutine(Part_1_0_1(0.5f));
    }

    IEnumerator Part_1_0_1(float weit) {
        yield return new WaitForSeconds(weit);

        ArmorLite       = GameObject.Find("EliArmor_ShopModel(Clone)").transform;

        ArmorPanelView  = true;
    }

    /// <summary>
    /// Runs when the armor buy button sends OnButtonClick_Armor. The purchase goes to BuyUpgrade,
    /// and 0.33 s later guidance resumes as in OnButtonClick_A.
    /// </summary>
    public void OnButtonClick_Armor() {	
        _buyArmorLite   = 1;

        ArmorPanelView  = false;

        hand2d.SetActive(false);
        hand2dFlip.SetActive(false);

        BuyUpgrade.SendMessage("OnButtonClick");//Купить

        StartCoroutine(Part_1_0_2(0.33f));
    }

    IEnumerator Part_1_0_2(float weit) {
        yield return new WaitForSeconds(weit);

        ArmorPanelView = true;

        if (btnArmorEquip.gameObject.activeSelf) {
            offset.x = 0.65f; offset.y = -0.5f; offset.z = 0;
            StartCoroutine(ShowHand(btnArmorEquip.transform, offset, Vector3.zero, 0));
        } else {
            _ArmorLiteEquip = 1;
        }
    }

	/// <summary>
	/// Pronto step, timed like Part_0_0, ending with the hand on the Pronto tab.
	/// </summary>
	IEnumerator Part_2_0(float weit) {
		yield return new WaitForSeconds(weit);

		if (btnProntoMessage.gameObject.activeSelf) {
			StartCoroutine(ScaleUp(btnProntoMessage, 2f, 0));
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
        offset.x = 1.555f; offset.y = -0.53978f; offset.z = 0;
        StartCoroutine(ShowHand(btnProntoPanel.transform, offset, Vector3.forward * 35, 0));
    }

    /// <summary>
    /// Clears the other panel views; after 0.5 s, Part_2_0_1 finds the spawned Pronto model and
    /// turns on its guidance.
    /// </summary>
    public void SelectProntoPanel() {
        StartCoroutine(HideHand(0));

        ArmorPanelView  = false;
        SlugPanelView   = false;
        ProntoTap    = false;

        indexShadow = 2;
        StartCoroutine(Part_2_0_1(0.5f));
    }

    IEnumerator Part_2_0_1(float weit) {
        yield return new WaitForSeconds(weit);

        Pronto                  = GameObject.Find("prf_Pronto_Assistant(Clone)").transform;

        ProntoPanelView         = true;
    }

    /// <summary>
    /// Final step: enables the Eli preview tab, arms EliTap and points the hand at the tab, turned
    /// 98 degrees about Z.
    /// </summary>
    IEnumerator Part_3_0(float weit) {
        yield return new WaitForSeconds(weit);

        btnEliPanel.enabled = true;
        EliTap = true;

        btnEliPanel.enabled = true;
        offset.x = 1.714f; offset.y = 0.404f; offset.z = 0;
        StartCoroutine(ShowHand(btnEliPanel.transform, offset, Vector3.forward * 98, 0));
    }

    /// <summary>
    /// Ends all panel guidance and hands over to ReadyStart.
    /// </summary>
    public void SelectEliPanel() {
        StartCoroutine(HideHand(0));

        ProntoPanelView = false;
        SlugPanelView   = false;
        ProntoPanelView = false;
        EliTap          = false;

        indexShadow = 2;
        ReadyStart();
    }

    /// <summary>
    /// Ends the tutorial layout. It restores scales and the Z values captured in Start with
    /// zero-duration tweens, lifts HideElements 10 units and hides both hands. It then re-enables
    /// every button captured in AfterStart and rewires the buy buttons to their real handlers. It
    /// relies on AfterStart having filled btnMission and btnUIItem.
    /// </summary>
    public void ReadyStart() {
        btnSlugUpgrate.transform.localScale                 = Vector3.one;
        btnArmorUpgrate.transform.parent.parent.localScale  = Vector3.one;
        btnProntoUpgrate.transform.parent.parent.localScale = Vector3.one;

        // The slug equip button's target is set again further down to EquipPanel, and that is the
        // value it keeps.
        btnSlugEquip.sendMessageTarget      = TargetSlugEquip;
        btnArmorEquip.sendMessageTarget     = TargetArmorEquip;
        btnProntoEquip.sendMessageTarget    = TargetProntoEquip;

        btnOpenAppStore.enabled         = true;
        btnExitAppStore.enabled         = true;
        btnMoneyAppStore.enabled        = true;
        btnPodpiskaAppStore.enabled     = true;

        if (Reklama != null) {
            Reklama.transform.localScale = Vector3.one;
        }

        EquipPanel.transform.localScale = Vector3.one; //Показать кнопку под слагом

        for (i = 0; i < ConsoleLeft.Length; i++) {
            ConsoleLeft[i].DOLocalMoveZ(startZLeft, 0);
        }
        for (i = 0; i < ConsoleRight.Length; i ++) {
            ConsoleRight[i].DOLocalMoveZ(startZRight, 0);
        }

        AppStore.transform.DOLocalMoveZ(startZAppStore, 0);

        for (i = 0; i < HideElements.Length; i ++) {
            HideElements[i].position  += Vector3.up * 10;
        }

        hand2d.SetActive(false);
        hand2dFlip.SetActive(false);

        for (i = 0; i < btnMission.Length; i ++) {
            btnMission[i].enabled = true;
        }

        for (i = 0; i < btnUIItem.Length; i ++) {
            btnUIItem[i].enabled = true;
        }
        
        btnSlugBuy.sendMessageTarget                    = BuyUpgradeRecovery;
        btnSlugBuy.SendMessageOnClickMethodName         = "OnButtonClick";
        btnSlugBuy.enabled                              = true;
        btnSlugUpgrate.enabled                          = true;

        btnArmorBuy.sendMessageTarget                   = BuyUpgrade;
        btnArmorBuy.SendMessageOnClickMethodName        = "OnButtonClick";
        btnArmorBuy.enabled                             = true;
        btnArmorUpgrate.enabled                         = true;

        btnSlugKolb1.enabled                            = true;
        btnSlugKolb2.enabled                            = true;
        btnSlugKolb3.enabled                            = true;

        btnSlugEquip.sendMessageTarget                  = EquipPanel;
        btnSlugEquip.enabled                            = true;

        // Leaves the scratch offset at the same value Start uses when every step is already done.
        offset.x = -1.7943f; offset.y = 0.279f; offset.z = 0; //То куда опускать должна рука
    }

    /// <summary>
    /// Forwards the start click to EquipStore and saves the tutorial key as 1, so later Start calls
    /// treat the tutorial as complete.
    /// </summary>
    public void OnBtnStartClick() {
        EquipStore.SendMessage("OnBtnStartClick");
        PlayerPrefs.SetInt("Tutor_CutMegaShopScene", 1);
    }

    void ScrollOff() {
        
    }

    void ScrollOn() {
        
    }

    /// <summary>
    /// Each frame, first handles either the app store phase or the hand visibility, then guides the
    /// hand for whichever item panel view is on.
    /// </summary>
    void LateUpdate() {
        // The store opening and closing are detected by comparing AppStore.activeSelf with
        // _ShowAppStore, so each transition triggers its reaction once.
        if(_buyAppStore == 0) {
            if (_ShowAppStore == 0 && AppStore.activeSelf) {
                _ShowAppStore = 1;

                StartCoroutine(HideHand(0));

                StartCoroutine(Part_ViewMoneyApp(0.5f));

                AppMoneyScrollable.allowSwipeScrolling = false;
            }

            // Closing the store ends the phase for good. The saved key becomes 1 and the store
            // controls are reset. StopAllCoroutines cancels any pending app store step, including
            // an unfinished item pulse, and then the slug step starts.
            if (_ShowAppStore == 1 && !AppStore.activeSelf) {
                _ShowAppStore = 0;

                AppMoneyRoot.DOLocalMoveY(0, 0);
                PlayerPrefs.SetInt("buyAppStore", 1);

                AppMoneyScrollable.allowSwipeScrolling          = true;
                AppPodpiskaScrollable.allowSwipeScrolling       = true;

                btnOpenAppStore.enabled                         = false;
                btnPodpiskaAppStore.enabled                     = true;

                btnExitAppStore.transform.gameObject.SetActive(true);
                btnExitAppStore.enabled = true;

                _buyAppStore = 1;

                StopAllCoroutines();
                StartCoroutine(Part_CloseApp(0.5f));
                StartCoroutine(HideHand(0));
                StartCoroutine(Part_0_0(0.55f));
            }

            if (btnPodpiskaClick && AppPodpiskaRoot.parent.gameObject.activeSelf) {
                btnPodpiskaClick = false;
                StartCoroutine(HideHand(0));
                StartCoroutine(Part_ViewPodpiskaApp(0.5f));
            }
        } else {
            // After the phase, the hands are hidden through their MeshRenderer while the app store
            // or gifts are open. This leaves their active state, which the steps control,
            // untouched.
            if (AppStore.activeSelf || Gifts.activeSelf) {
                if (hand2d.GetComponent<MeshRenderer>().enabled) {
                    hand2d.GetComponent<MeshRenderer>().enabled = false;
                }

                if (hand2dFlip.GetComponent<MeshRenderer>().enabled) {
                    hand2dFlip.GetComponent<MeshRenderer>().enabled = false;
                }
            } else {
                if (!hand2d.GetComponent<MeshRenderer>().enabled) {
                    hand2d.GetComponent<MeshRenderer>().enabled = true;
                }
                if (!hand2dFlip.GetComponent<MeshRenderer>().enabled) {
                    hand2dFlip.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }

        // Each item is judged by the 3D distance from 0.7 units below ScrollView to the item. With
        // the defaults of 0.8, a distance of 0.5 arms the buy button, and 1.2 points the hand at
        // an arrow: Arrows[0] if ScrollView y minus item y is positive, otherwise Arrows[1].
        if (SlugPanelView) {
            if (_buyArahnet == 0) {
                if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Arahnet.position) < minY) {
                    hand2d.SetActive(false);

                    offset.x = -1.5f; offset.y = -0.41f; offset.z = 0;
                    hand2dFlip.SetActive(true);
                    MoveHandFlip(btnSlugBuy.transform, offset, Vector3.forward * 133);
					// The buy button is enabled only while the item is centred, and its method
					// name selects which purchase callback runs here.
					btnSlugBuy.enabled = true;

					btnSlugBuy.SendMessageOnClickMethodName = "OnButtonClick_A";
                } else {
                    btnSlugBuy.enabled = false;

                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Arahnet.position) > maxY) {
                        hand2d.SetActive(true);
                        hand2dFlip.SetActive(false);

                        if (ScrollView.position.y - Arahnet.position.y > 0) {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[0].transform, offset, Vector3.zero);
                        } else {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[1].transform, offset, Vector3.zero);
                        }
                    } else {
                        hand2d.SetActive(false);
                    }
                }
            } else if (_ArahnetEquip == 0) {
                // Bought but not equipped: the centred item gets the hand on its equip button, and
                // EquipPanel is shown so that button can be reached.
                if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Arahnet.position) < minY) {//Если дистанция от бутылки меньше чем минимальное значение указанное в Инспекторе
                    hand2d.SetActive(true);//Рука активна

                    if (_ArahnetEquip == 0 && btnSlugEquip.gameObject.activeSelf) {
                        offset.x = 1.5195f; offset.y = 0.47906f; offset.z = 0;
                        MoveHand(btnSlugEquip.transform, offset, Vector3.forward * 95f);
                        EquipPanel.transform.localScale = Vector3.one;
                    }
                } else if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Arahnet.position) > maxY) {//Иначе если дистанция от бутылки больше чем максимальное указанное значение
                    hand2d.SetActive(true);//Рука активна

                    if (ScrollView.position.y - Arahnet.position.y > 0) {//Если по Y скролящегося элемента позиция его больше чем по Y у бутылки
                        offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[0].transform, offset, Vector3.zero);
                    } else {
                        offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[1].transform, offset, Vector3.zero);
                    }
                } else {
                    hand2d.SetActive(false);//Иначе оключаем руку
                }
            } else {
                // Once Arachnet is bought and equipped, EquipPanel is hidden within 4 units of the
                // reference, shown between 4 and 5, and left unchanged beyond 5.
                if (Arahnet != null) {
                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Arahnet.position) < 4) {
                        EquipPanel.transform.localScale = Vector3.zero;
                    } else if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Arahnet.position) < 5) {
                        EquipPanel.transform.localScale = Vector3.one;
                    }
                }
            }

        //=======================================================================================================
        //Следующий слот___________________

            if (_buyArahnet == 1 && _ArahnetEquip == 1) {
                // Geoshard is guided only after Arachnet is bought and equipped. These checks run
                // after the Arachnet block in the same frame, so their hand and EquipPanel changes
                // take effect last.
                if (_buyGeoshard == 0) {
                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Geoshard.position) < minY) {
                        hand2d.SetActive(false);

                        offset.x = -1.5f; offset.y = -0.41f; offset.z = 0;
                        hand2dFlip.SetActive(true);
                        MoveHandFlip(btnSlugBuy.transform, offset, Vector3.forward * 133);
                        btnSlugBuy.enabled = true;

                        btnSlugBuy.SendMessageOnClickMethodName = "OnButtonClick_G";
                    } else {
                        btnSlugBuy.enabled = false;

                        if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Geoshard.position) > maxY) {
                            hand2d.SetActive(true);
                            hand2dFlip.SetActive(false);

                            if (ScrollView.position.y - Geoshard.position.y > 0) {
                                offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                                MoveHand(Arrows[0].transform, offset, Vector3.zero);
                            } else {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                                MoveHand(Arrows[1].transform, offset, Vector3.zero);
                            }
                        } else {
                            hand2d.SetActive(false);
                        }
                    }
                } else if (_GeoshardEquip == 0) {
                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Geoshard.position) < minY) {//Если дистанция от бутылки меньше чем минимальное значение указанное в Инспекторе
                        hand2d.SetActive(true);//Рука активна

                        if (_GeoshardEquip == 0 && btnSlugEquip.gameObject.activeSelf) {
                            offset.x = 1.5195f; offset.y = 0.47906f; offset.z = 0;
                            MoveHand(btnSlugEquip.transform, offset, Vector3.forward * 95f);
                            EquipPanel.transform.localScale = Vector3.one;
                        }
                    } else if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Geoshard.position) > maxY) {//Иначе если дистанция от бутылки больше чем максимальное указанное значение
                        hand2d.SetActive(true);//Рука активна

                        if (ScrollView.position.y - Geoshard.position.y > 0) {//Если по Y скролящегося элемента позиция его больше чем по Y у бутылки
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                            MoveHand(Arrows[0].transform, offset, Vector3.zero);
                        } else {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                            MoveHand(Arrows[1].transform, offset, Vector3.zero);
                        }
                    } else {
                        hand2d.SetActive(false);//Иначе оключаем руку
                    }
                } else {
                    if (Geoshard != null) {
                        if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Geoshard.position) < 4) {
                            EquipPanel.transform.localScale = Vector3.zero;
                        } else if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Geoshard.position) < 5) {
                            EquipPanel.transform.localScale = Vector3.one;
                        }
                    }
                }
            }
        } 
        
        // The same three stages apply to the armor model, except that the finished stage shows
        // EquipPanel at any distance of 4 or more.
        if (ArmorPanelView) {
            if (_buyArmorLite == 0) {
                if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, ArmorLite.position) < minY) {
                    hand2d.SetActive(false);

                    offset.x = -1.5f; offset.y = -0.41f; offset.z = 0;
                    hand2dFlip.SetActive(true);
                    MoveHandFlip(btnArmorBuy.transform, offset, Vector3.forward * 133);
                    btnArmorBuy.enabled = true;

                    btnArmorBuy.SendMessageOnClickMethodName = "OnButtonClick_Armor";
                } else {
                    btnArmorBuy.enabled = false;

                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, ArmorLite.position) > maxY) {
                        hand2d.SetActive(true);
                        hand2dFlip.SetActive(false);

                        if (ScrollView.position.y - ArmorLite.position.y > 0) {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                            MoveHand(Arrows[0].transform, offset, Vector3.zero);
                        } else {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                            MoveHand(Arrows[1].transform, offset, Vector3.zero);
                        }
                    } else {
                        hand2d.SetActive(false);
                    }
                }

            } else if (_ArmorLiteEquip == 0) {
                if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, ArmorLite.position) < minY) {//Если дистанция от бутылки меньше чем минимальное значение указанное в Инспекторе
                    hand2d.SetActive(true);//Рука активна

                    if (_ArmorLiteEquip == 0 && btnArmorEquip.gameObject.activeSelf) {
                        offset.x = 1.5195f; offset.y = 0.47906f; offset.z = 0;
                        MoveHand(btnArmorEquip.transform, offset, Vector3.forward * 95f);
                        EquipPanel.transform.localScale = Vector3.one;
                    }
                } else if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, ArmorLite.position) > maxY) {//Иначе если дистанция от бутылки больше чем максимальное указанное значение
                    hand2d.SetActive(true);//Рука активна

                    if (ScrollView.position.y - ArmorLite.position.y > 0) {//Если по Y скролящегося элемента позиция его больше чем по Y у бутылки
                        offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[0].transform, offset, Vector3.zero);
                    } else {
                        offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[1].transform, offset, Vector3.zero);
                    }
                } else {
                    hand2d.SetActive(false);//Иначе оключаем руку
                }
            } else {
                if (ArmorLite != null) {
                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, ArmorLite.position) < 4) {
                        EquipPanel.transform.localScale = Vector3.zero;
                    } else {
                        EquipPanel.transform.localScale = Vector3.one;
                    }
                }
            }
        }

        // Pronto places the unmirrored hand on its buy button with its own offset; otherwise its
        // stages match the armor panel.
        if (ProntoPanelView) {
            
            if (_buyPronto == 0) {
                if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Pronto.position) < minY) {
                    hand2d.SetActive(true);
                    offset.x = 0.15926f; offset.y = -0.74959f; offset.z = 0;
                    MoveHand(btnProntoBuy.transform, offset, Vector3.forward * 20);
                    btnProntoBuy.enabled = true;

                    btnProntoBuy.SendMessageOnClickMethodName = "OnButtonClick_Pronto";
                } else {
                    btnProntoBuy.enabled = false;

                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Pronto.position) > maxY) {
                        hand2d.SetActive(true);

                        if (ScrollView.position.y - Pronto.position.y > 0) {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                            MoveHand(Arrows[0].transform, offset, Vector3.zero);
                        } else {
                            offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                            MoveHand(Arrows[1].transform, offset, Vector3.zero);
                        }
                    } else {
                        hand2d.SetActive(false);
                    }
                }

            } else if (_ProntoEquip == 0) {
                if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Pronto.position) < minY) {//Если дистанция от бутылки меньше чем минимальное значение указанное в Инспекторе
                    hand2d.SetActive(true);//Рука активна

                    if (_ProntoEquip == 0 && btnProntoEquip.gameObject.activeSelf) {
                        offset.x = 1.5195f; offset.y = 0.47906f; offset.z = 0;
                        MoveHand(btnProntoEquip.transform, offset, Vector3.forward * 95f);
                        EquipPanel.transform.localScale = Vector3.one;
                    }
                } else if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Pronto.position) > maxY) {//Иначе если дистанция от бутылки больше чем максимальное указанное значение
                    hand2d.SetActive(true);//Рука активна

                    if (ScrollView.position.y - Pronto.position.y > 0) {//Если по Y скролящегося элемента позиция его больше чем по Y у бутылки
                        offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[0].transform, offset, Vector3.zero);
                    } else {
                        offset.x = 0.659f; offset.y = -0.8964f; offset.z = 0;
                        MoveHand(Arrows[1].transform, offset, Vector3.zero);
                    }
                } else {
                    hand2d.SetActive(false);//Иначе оключаем руку
                }
            } else {
                if (Pronto != null) {
                    if (Vector3.Distance(ScrollView.position - Vector3.up * 0.7f, Pronto.position) < 4) {
                        EquipPanel.transform.localScale = Vector3.zero;
                    } else {
                        EquipPanel.transform.localScale = Vector3.one;
                    }
                }
            }
        }
	}
}
