/*
 * Shows a slug's localized title and description and four stat bars: damage, projectile speed,
 * splash area and recharge. OnEnable scans every level of every slug config for the largest value
 * of each stat. OnApplyModel divides the selected slug's level params by those maxima to fill the
 * bars through PlaceProgress. OnStart looks up preview objects in the scene when they are not
 * assigned and hooks the back button, which OnReleaseResource unhooks. The preview click hides the
 * equip UI and plays the slug preview attack; the back button restores the equip UI and stops the
 * fire.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.UI.Utils;
using Mivezo.App;
using Mivezo.Utils;

namespace Mivezo.UI.Shops
{
	public class SlugInfoView : UIView
	{
		[SerializeField]
		protected TextMesh _title;
		[SerializeField]
		protected TextMesh _description;
		[SerializeField]
		private ItemDashboardStats _damageStats;
		[SerializeField]
		private ItemDashboardStats _speedStats;
		[SerializeField]
		private ItemDashboardStats _splashAreaStats;
		[SerializeField]
		private ItemDashboardStats _rechargeStats;
		[SerializeField]
		private SlugItem _item;
		/// <summary>
		/// These four maxima are rebuilt in OnEnable and serve as the divisors that turn a stat
		/// into a 0..1 bar fraction.
		/// </summary>
		private float _maxDamage;
		private float _maxHittingArea;
		private float _maxCallDown;
		private float _maxProjectileSpeed;
		[SerializeField]
		private PreviewSlugs _slugPreview;
		[SerializeField]
		private GameObject _UIEquip;
		[SerializeField]
		private GameObject _slugPreviewCam;
		[SerializeField]
		private GameObject _slugPreviewUI;
		[SerializeField]
		private tk2dButton _btnBack;
		private readonly Color CUSTOM_COLOR_RED = new Color(1f, 0.0f, 0.11764706f, 1f);
		private readonly Color CUSTOM_COLOR_GREEN = new Color(0.0f, 0.8862745f, 0.19607843f, 1f);
		private readonly Color CUSTOM_COLOR_YELLOW = new Color(1f, 0.8980392f, 0.0f, 1f);

		public event Action OnBtnInfoClickEvent;

		public SlugInfoView()
		{
		}

		private void OnEnable()
		{
			GameConfiguration instance = MonoSingleton<GameConfiguration>.Instance;

			// The maxima are reset on every enable so they reflect the current configs. Because
			// they start at 0, a stat whose values are all zero or negative leaves its maximum at
			// 0.
			_maxDamage = _maxProjectileSpeed = _maxHittingArea = _maxCallDown = 0.0f;

			// Every level of every config is scanned. For example, damage values of 10, 40 and 25
			// across levels give _maxDamage = 40.
			foreach(SlugConfig item in instance.SlugConfigManager.GetSlugConfigs())
			{
				for(int i = 0; i < item.levels.Count; i++)
				{
					var option = item.levels[i];

					if(_maxDamage < option.Damage)
					{
						_maxDamage = option.Damage;
					}

					if(_maxProjectileSpeed < option.ProjectileSpeed)
					{
						_maxProjectileSpeed = option.ProjectileSpeed;
					}

					if(_maxHittingArea < option.HittingArea)
					{
						_maxHittingArea = option.HittingArea;
					}

					if(_maxCallDown < option.CallDown)
					{
						_maxCallDown = option.CallDown;
					}
				}
			}
		}

		private void OnDisable()
		{
		}

		protected override void OnStart()
		{
			// Inspector-assigned references take precedence, and scene lookups run only for fields
			// that are still null.
			if(_slugPreview == null)
			{
				_slugPreview = GameObject.FindObjectOfType<PreviewSlugs>();
			}

			if(_UIEquip == null)
			{
				_UIEquip = GameObject.FindObjectOfType<BackpackController>().gameObject;
			}

			if(_slugPreviewCam == null)
			{
				_slugPreviewCam = GameObject.Find("SlugPreviewRoot").transform.FindChild("Misc/SlugPreviewDetector/Animaton/SlugCamera").gameObject;
			}

			// _slugPreviewUI must be resolved before _btnBack, because the button is found by a
			// path under it.
			if(_slugPreviewUI == null)
			{
				_slugPreviewUI = GameObject.Find("UIEquip").transform.FindChild("SlugPreview").gameObject;
			}

			if(_btnBack == null)
			{
				_btnBack = _slugPreviewUI.transform.FindChild("UpperLeft/btnBackGameService/btnBack/btn").GetComponent<tk2dButton>();
			}

			if(_btnBack != null)
			{
				_btnBack.ButtonUpEvent += OnBtnBackClick;
			}
		}

		protected override void OnReleaseResource()
		{
			if(_btnBack != null)
			{
				_btnBack.ButtonUpEvent -= OnBtnBackClick;
			}
		}

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);

			// An inactive object skips the update entirely, so it keeps showing the last model
			// applied while it was active.
			if(!gameObject.activeSelf)
			{
				return;
			}

			if(model is SlugItem)
			{
				_item = model as SlugItem;
				var gameConfig = MonoSingleton<GameConfiguration>.Instance;
				SlugConfig config = gameConfig.SlugConfigManager.GetSlugConfiguration(_item.Type);
				_title.text = Localization.GetValue(config.title, string.Empty);
				_description.text = Localization.GetValue(config.description, string.Empty);
				var missionModel = MonoSingleton<AppController>.Instance.Model.MissionSetting;

				// The bars use the parameters for the item's current Level, not for its best
				// level.
				var config1 = gameConfig.SlugConfigManager.GetSlugParams(_item.Type, _item.Level);

				// The same value is passed as both value and owned value, so PlaceProgress always
				// takes its equal branch: a yellow colour with the compare bar and arrow hidden.
				PlaceProgress(config1.Damage, config1.Damage, _maxDamage, _damageStats.Progress, _damageStats.ProgressCompare, _damageStats.Arrow);
				PlaceProgress(config1.ProjectileSpeed, config1.ProjectileSpeed, _maxProjectileSpeed, _speedStats.Progress, _speedStats.ProgressCompare, _speedStats.Arrow);
				PlaceProgress(config1.HittingArea, config1.HittingArea, _maxHittingArea, _splashAreaStats.Progress, _splashAreaStats.ProgressCompare, _splashAreaStats.Arrow);
				// Recharge is inverted, so a shorter CallDown fills more of the bar. For example,
				// CallDown 2 with a maximum of 8 gives 1 - 0.25 = 0.75.
				PlaceProgress(config1.CallDown, config1.CallDown, _maxCallDown, _rechargeStats.Progress, _rechargeStats.ProgressCompare, _rechargeStats.Arrow,true);
				_damageStats.ProgressCompare.gameObject.SetActive(false);
				_speedStats.ProgressCompare.gameObject.SetActive(false);
				_splashAreaStats.ProgressCompare.gameObject.SetActive(false);
				_rechargeStats.ProgressCompare.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sets the main bar to value/maxValue, or 1 minus that when inverted. For example, value
		/// 30 with a maximum of 120 gives 0.25, or 0.75 inverted. When value and valueOwned differ,
		/// it also shows a compare bar and arrow, coloured by which fraction is larger.
		/// </summary>
		private void PlaceProgress(float value, float valueOwned, float maxValue,
			tk2dUIProgressBar progress, tk2dUIProgressBar progressCompare, tk2dSprite arrow, bool invertAlgoritm = false)
		{
			Color RED = new Color(1f, 0.0f, 0.11764706f, 1f);
			Color GREEN = new Color(0.0f, 0.8862745f, 0.19607843f, 1f);
			Color YELLOW = new Color(1f, 0.8980392f, 0.0f, 1f);
			float factorValue, factorValueOwn;

			if(invertAlgoritm)
			{
				factorValue = 1.0f - value / maxValue;
				factorValueOwn = 1.0f - valueOwned / maxValue;
			}
			else
			{
				factorValue = value / maxValue;
				factorValueOwn = valueOwned / maxValue;
			}

			Color color = GREEN;
			progress.Value = factorValue;

			// Equal values show only the main bar and use yellow for the hidden compare bar and
			// arrow.
			if(value == valueOwned)
			{
				color = YELLOW;
				progressCompare.gameObject.SetActive(false);
				arrow.gameObject.SetActive(false);
			}
			else
			{
				progressCompare.gameObject.SetActive(true);
				arrow.gameObject.SetActive(true);
				// When the shown value beats the owned one, the main bar drops to the owned
				// fraction and the compare bar shows the gain in green, with the arrow turned 180
				// degrees. Otherwise the colour is red, the compare bar shows the owned fraction
				// and the main bar keeps the shown value.
				if(factorValue > factorValueOwn)
				{
					progressCompare.Value = factorValue;
					progress.Value = factorValueOwn;
					arrow.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
				}
				else
				{
					color = RED;
					progressCompare.Value = factorValueOwn;
					arrow.transform.rotation = Quaternion.identity;
				}
			}

			// The colour is applied even when the compare bar and arrow are hidden.
			progressCompare.slicedSpriteBar.color = color;
			arrow.color = color;
		}

		/// <summary>
		/// Does nothing until a SlugItem has been applied. OnBtnInfoClickEvent listeners are
		/// notified before the UI switches to the preview.
		/// </summary>
		private void OnBtnPreviewClick()
		{
			if(_item == null)
			{
				return;
			}

			if(OnBtnInfoClickEvent != null)
			{
				OnBtnInfoClickEvent();
			}

			_UIEquip.SetActive(false);
			_slugPreviewUI.SetActive(true);
			_slugPreviewCam.SetActive(true);
			// The preview type is set before Attack so that the preview fires the selected slug.
			_slugPreview.Type = _item.Type;
			_slugPreview.Attack();

		}

		/// <summary>
		/// Undoes every object toggle made by OnBtnPreviewClick and stops the preview's fire.
		/// </summary>
		private void OnBtnBackClick(tk2dButton source)
		{
			_UIEquip.SetActive(true);
			_slugPreviewUI.SetActive(false);
			_slugPreviewCam.SetActive(false);
			_slugPreview.StopElliFire();
		}
	}
}
