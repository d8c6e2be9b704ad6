/*
 * Drives tutorial hints for level QuietLawn_2_1 and turns itself off once that level is completed.
 * Events from the slug button set a flag for whether a slug is selected, and the active state of a
 * cooldown object is copied into cd. FixedUpdate checks every 0.25 s. When Eli is within 16 units
 * of targetBot, it shows the hint to select a slug or, once a slug is selected, the fire markers.
 * Every 20 s or more it offers the health-booster hint when health is low and a booster is owned.
 * Flags such as getsgug and fireReagy make each hint show or hide only when its state changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Mivezo.Domain.Shops;
using Mivezo.UI.Game;
using Mivezo.App;
using Mivezo.Game.Units.Ally;
using CytaVan.Core;
using Mivezo.Scene.Game;
using Mivezo.Domain.Game.UI;
using Mivezo.Game.Units.Enemy;

public class CutScene_2_1_Tutor : MonoBehaviour
{
	[SerializeField]
	private TutorHelpInput Help;

	private Collider[] AllTerrain;

	[SerializeField]
	private SlugButtonView _ButtonTemp0;

	[SerializeField]
	private GameObject _ButtonTemp0_cd;

	public CapsuleCollider TouchBot;

	private EliController _eliController;

	public Transform pointShoot;

	[SerializeField]
	private EnemyController targetBot;

	public EnemyController[] tempBot;

	public GameObject[] SlugFireHelp;

	private float timer1;

	private float timer2;

	private bool needUseBoost;

	private bool tutorStart;

	private bool getsgug;

	private bool selectsgug;

	private bool fireReagy;

	private bool cd;

	private List<GameObject> terraain = new List<GameObject>();

	private List<GameObject> probs = new List<GameObject>();

	private List<GameObject> touch = new List<GameObject>();

	private List<ConsumableItem> items = new List<ConsumableItem>();

	private void Start()
	{
		_eliController = GameObject.FindObjectOfType<EliController>();
		_ButtonTemp0.OnUseEvent += SelectSlug;
		_ButtonTemp0.OnEndEvent += FireSlug;
		if (MonoSingleton<AppController>.Instance.Model.GetLevelItem(typeof(QuietLawn_2_1)).Status == LevelStatus.Completed)
		{
			// Deactivating here triggers OnDisable, which unsubscribes the button handlers added
			// above.
			base.gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		_ButtonTemp0.OnUseEvent -= SelectSlug;
		_ButtonTemp0.OnEndEvent -= FireSlug;
	}

	private void SelectSlug()
	{
		selectsgug = true;
	}

	private void FireSlug()
	{
		selectsgug = false;
	}

	/// <summary>
	/// With true, objects in the three lists get the Terrain, PropLayer and TouchLayer layers; with
	/// false, they get Default, UnitsConstraints and CoverLayer. Null entries are skipped.
	/// </summary>
	private void CanMove(bool type)
	{
		for (int i = 0; i < terraain.Count; i++)
		{
			if (type)
			{
				if (terraain[i] != null)
				{
					terraain[i].layer = LayerMask.NameToLayer("Terrain");
				}
			}
			else if (terraain[i] != null)
			{
				terraain[i].layer = LayerMask.NameToLayer("Default");
			}
		}
		for (int j = 0; j < probs.Count; j++)
		{
			if (type)
			{
				if (probs[j] != null)
				{
					probs[j].layer = LayerMask.NameToLayer("PropLayer");
				}
			}
			else if (probs[j] != null)
			{
				probs[j].layer = LayerMask.NameToLayer("UnitsConstraints");
			}
		}
		for (int k = 0; k < touch.Count; k++)
		{
			if (type)
			{
				if (touch[k] != null)
				{
					touch[k].layer = LayerMask.NameToLayer("TouchLayer");
				}
			}
			else if (touch[k] != null)
			{
				touch[k].layer = LayerMask.NameToLayer("CoverLayer");
			}
		}
	}

	private void FixedUpdate()
	{
		// In FixedUpdate, Time.deltaTime gives the fixed step, so both timers count game time.
		timer1 += Time.deltaTime;
		timer2 += Time.deltaTime;
		if (_ButtonTemp0_cd.activeSelf)
		{
			cd = true;
		}
		else if (cd)
		{
			cd = false;
		}
		if (timer1 > 0.25f)
		{
			if (targetBot != null)
			{
				if (!selectsgug && !cd && Vector3.Magnitude(targetBot.transform.position - _eliController.transform.position) < 16f)
				{
					if (!getsgug)
					{
						getsgug = true;
						Help.ShowHelp("selectslug", null, Vector3.zero);
					}
				}
				else if (getsgug)
				{
					getsgug = false;
					Help.DisableHelp("selectslug", null);
				}
				// The fire markers need the slug selected, no cooldown, range under 16 and a
				// target bot that is not already attacking anything.
				if (selectsgug && !cd && Vector3.Magnitude(targetBot.transform.position - _eliController.transform.position) < 16f && targetBot != null && targetBot.AttackTarget == null)
				{
					if (!fireReagy)
					{
						fireReagy = true;
						for (int i = 0; i < SlugFireHelp.Length; i++)
						{
							if (SlugFireHelp[i] != null)
							{
								SlugFireHelp[i].SetActive(true);
							}
						}
					}
				}
				else if (fireReagy)
				{
					fireReagy = false;
					for (int j = 0; j < SlugFireHelp.Length; j++)
					{
						if (SlugFireHelp[j] != null)
						{
							SlugFireHelp[j].SetActive(false);
						}
					}
				}
			}
			else if (getsgug)
			{
				getsgug = false;
				Help.DisableHelp("selectslug", null);
			}
			timer1 = 0f;
		}
		if (timer2 > 20f)
		{
			// The threshold is 40% of max health; with MaxHealth 100, the hint can show at Health
			// 39 but not at 40.
			if (!needUseBoost && _eliController.Model.Health < (float)_eliController.Model.MaxHealth * 0.4f)
			{
				items = MonoSingleton<AppController>.Instance.Model.ShopModel.Consumables;
				foreach (ConsumableItem item in items)
				{
					if (item.Type == ConsumableType.BoosterHealth && item.Count > 0)
					{
						needUseBoost = true;
						Help.ShowHelp("useboost", null, Vector3.zero);
						// Returning leaves FixedUpdate, so timer2 keeps counting and the check
						// repeats on each step until the hint is shown.
						return;
					}
				}
			}
			// The hint is withdrawn only after health rises above 40%, and only then does timer2
			// restart. Until then, every fixed step past 20 s repeats this check.
			if (needUseBoost && _eliController.Model.Health > (float)_eliController.Model.MaxHealth * 0.4f)
			{
				needUseBoost = false;
				Help.DisableHelp("useboost", null);
				timer2 = 0f;
			}
		}
	}
}
