/*
 * Shows a debug boss-selection menu drawn with immediate-mode GUI buttons, and reports button
 * presses through events rather than acting on them. OnStart fixes the button rectangles and
 * builds a preview instance of each of seven boss prefabs. Each preview is parked at (1000, 1000,
 * 1000), has its EnemyController and UnitPathFinder disabled, is scaled to half size and starts
 * inactive. The previews are stored by boss controller type, the same Type that OnChoseBossEvent
 * carries. OnBossChanged uses that Type to swap which preview is shown at a fixed position.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using CytaVan.UI;
using CytaVan.Utils;

using Mivezo.Core;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Enemy;

namespace Mivezo.UI.Menu
{
	public class ChoseBossMenuView : UIView
	{
		/// <summary>
		/// Subscribers are optional: each raising method checks for null first, so a press with no
		/// listeners does nothing.
		/// </summary>
		public event Action OnPlayEvent;
		public event Action OnBackEvent;
		/// <summary>
		/// The argument is a boss controller type, matching a key of _bossObjects.
		/// </summary>
		public event Action<Type> OnChoseBossEvent;
		
		
		/// <summary>
		/// Built once in OnStart from fractional (x, y, width, height) values passed through
		/// ScreenUtil.NormalizeRect.
		/// </summary>
		private Rect _playRect;
		private Rect _backRect;
		private Rect _billyRect;
		private Rect _glassesRect;
		private Rect _lockRect;
		private Rect _lodeRect;
		private Rect _nachoRect;
		private Rect _shortyRect;
		private Rect _twistRect;

		/// <summary>
		/// Maps each boss controller type to its preview instance; filled only in OnStart.
		/// </summary>
		private IDictionary<Type, GameObject> _bossObjects;
		/// <summary>
		/// Null until the first OnBossChanged call.
		/// </summary>
		private GameObject _currentBoss;
		/// <summary>
		/// World position where the selected preview is placed.
		/// </summary>
		private Vector3 _baseBossPosition;

		
		protected override void OnStart()
		{
			// Play and Back share y 0.9 and size, on opposite sides: Play at x 0.8 and Back at x
			// 0.05.
			_playRect = ScreenUtil.NormalizeRect(new Rect(0.8f, 0.9f, 0.15f, 0.07f));
			_backRect = ScreenUtil.NormalizeRect(new Rect(0.05f, 0.9f, 0.15f, 0.07f));
			
			// Boss buttons stack in one column at x 0.1, stepping y by 0.08 with height 0.07:
			// Billy runs 0.22 to 0.29 and Glasses starts at 0.30, leaving a 0.01 gap.
			_billyRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.22f, 0.15f, 0.07f));
			_glassesRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.3f, 0.15f, 0.07f));
			_lockRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.38f, 0.15f, 0.07f));
			_lodeRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.46f, 0.15f, 0.07f));
			_nachoRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.54f, 0.15f, 0.07f));
			_shortyRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.62f, 0.15f, 0.07f));
			_twistRect = ScreenUtil.NormalizeRect(new Rect(0.1f, 0.7f, 0.15f, 0.07f));


			_bossObjects = new Dictionary<Type, GameObject>();

			GameObject bossBillyPref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossBillyPrefab") as GameObject;
			// Spawned at 1000 on every axis so it sits far from the menu view until selected.
			GameObject tempBossBilly = (GameObject)GameObject.Instantiate(bossBillyPref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossBilly.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossBilly.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			// Each preview is half size and inactive until OnBossChanged activates it.
			tempBossBilly.transform.localScale = Vector3.one * 0.5f;
			tempBossBilly.SetActive(false);
			// Dictionary.Add throws on a duplicate key, so each controller type may be registered
			// only once.
			_bossObjects.Add(typeof(BossBillyController), tempBossBilly);

			GameObject bossGlassesPref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossGlassesPrefab") as GameObject;
			GameObject tempBossGlasses = (GameObject)GameObject.Instantiate(bossGlassesPref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossGlasses.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossGlasses.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			tempBossGlasses.transform.localScale = Vector3.one * 0.5f;
			tempBossGlasses.SetActive(false);
			_bossObjects.Add(typeof(BossGlassesController), tempBossGlasses);
			
			GameObject bossLockPref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossLockPrefab") as GameObject;
			GameObject tempBossLock = (GameObject)GameObject.Instantiate(bossLockPref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossLock.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossLock.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			tempBossLock.transform.localScale = Vector3.one * 0.5f;
			tempBossLock.SetActive(false);
			_bossObjects.Add(typeof(BossLockController), tempBossLock);
			
			GameObject bossLodePref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossLodePrefab") as GameObject;
			GameObject tempBossLode = (GameObject)GameObject.Instantiate(bossLodePref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossLode.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossLode.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			tempBossLode.transform.localScale = Vector3.one * 0.5f;
			tempBossLode.SetActive(false);
			_bossObjects.Add(typeof(BossLodeController), tempBossLode);
			
			GameObject bossNachoPref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossNachoPrefab") as GameObject;
			GameObject tempBossNacho = (GameObject)GameObject.Instantiate(bossNachoPref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossNacho.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossNacho.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			tempBossNacho.transform.localScale = Vector3.one * 0.5f;
			tempBossNacho.SetActive(false);
			_bossObjects.Add(typeof(BossNachoController), tempBossNacho);
			
			GameObject bossShortyPref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossShortyPrefab") as GameObject;
			GameObject tempBossShorty = (GameObject)GameObject.Instantiate(bossShortyPref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossShorty.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossShorty.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			tempBossShorty.transform.localScale = Vector3.one * 0.5f;
			tempBossShorty.SetActive(false);
			_bossObjects.Add(typeof(BossShortyController), tempBossShorty);
			
			GameObject bossTwistPref = Resources.Load("Prefabs/Game/Units/Humanoids/Enemy/Boss/BossTwistPrefab") as GameObject;
			GameObject tempBossTwist = (GameObject)GameObject.Instantiate(bossTwistPref, Vector3.one * 1000, Quaternion.identity);
			((EnemyController)tempBossTwist.GetComponentInChildren<EnemyController>()).enabled = false;
			((UnitPathFinder)tempBossTwist.GetComponentInChildren<UnitPathFinder>()).enabled = false;
			tempBossTwist.transform.localScale = Vector3.one * 0.5f;
			tempBossTwist.SetActive(false);
			_bossObjects.Add(typeof(BossTwistController), tempBossTwist);
			
			
			// All previews share this spot; only one is active at a time.
			_baseBossPosition = new Vector3(0.3f, 0.45f, -1f);
		}
		
		/// <summary>
		/// OnGUI can run several times per frame. In an else-if chain, once one button reports a
		/// click, the buttons after it are not drawn during that GUI event.
		/// </summary>
		private void OnGUI()
		{
			if (GUI.Button(_playRect, "Play"))
			{
				OnPlay();
			}
			else if (GUI.Button(_backRect, "Back"))
			{
				OnBack();
			}
			else if (GUI.Button(_billyRect, "Billy"))
			{
				OnChoseBoss(typeof(BossBillyController));
			}
			else if (GUI.Button(_glassesRect, "Glasses"))
			{
				OnChoseBoss(typeof(BossGlassesController));
			}
			else if (GUI.Button(_lockRect, "Lock"))
			{
				OnChoseBoss(typeof(BossLockController));
			}
			else if (GUI.Button(_lodeRect, "Lode"))
			{
				OnChoseBoss(typeof(BossLodeController));
			}
			else if (GUI.Button(_nachoRect, "Nacho"))
			{
				OnChoseBoss(typeof(BossNachoController));
			}
			else if (GUI.Button(_shortyRect, "Shorty"))
			{
				OnChoseBoss(typeof(BossShortyController));
			}
			else if (GUI.Button(_twistRect, "Twist"))
			{
				OnChoseBoss(typeof(BossTwistController));
			}
		}
		
		/// <summary>
		/// The view takes no data from its model; choices flow out only through events.
		/// </summary>
		protected override void OnApplyModel (object model)
		{
		}

		private void OnPlay()
		{
			if (OnPlayEvent != null)
			{
				OnPlayEvent();
			}
		}
		
		private void OnBack()
		{
			if (OnBackEvent != null)
			{
				OnBackEvent();
			}
		}

		private void OnChoseBoss(Type bossController)
		{
			if (OnChoseBossEvent != null)
			{
				OnChoseBossEvent(bossController);
			}
		}
		
		/// <summary>
		/// The indexer throws KeyNotFoundException for a type missing from _bossObjects; all seven
		/// button types are registered in OnStart.
		/// </summary>
		private void OnBossChanged(Type boss)
		{
			if (_currentBoss != null)
			{
				// The previous preview goes back to its parked position and is deactivated before
				// the new one is shown.
				_currentBoss.transform.position = Vector3.one * 1000;
				_currentBoss.SetActive(false);
			}
			_currentBoss = _bossObjects[boss];
			_currentBoss.transform.position = _baseBossPosition;
			// Sets the rotation to 180 degrees about Y rather than adding to it, so repeated
			// selections give the same facing.
			_currentBoss.transform.eulerAngles = Vector3.up * 180;
			_currentBoss.SetActive(true);
		}
	}
}
