/*
 * Drives a player-controlled humanoid: on creation it builds its model, behavior strategy and
 * input strategy through abstract factory methods, registers with PlayerManager, takes its blaster
 * type from the scene's GameController model and spawns blaster and slug observer objects. While
 * control is enabled, InputManager events are forwarded to the input strategy. Control is gated by
 * a set of disabler types, so input is subscribed only when no disabler remains. The attack target
 * comes from auto-attack view-area events or a priority list; the player observes the target's
 * model so its death clears the target. In TPC mode a coroutine moves the CharacterController
 * every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaVan.Domain.Observer;
using CytaVan.Core.Input;
using CytaVan.Core.Sound;
using CytaVan.Core.Command;
using CytaVan.Utils;
using CytaVan.Core;
using CytaVan.Core.State;
using Mivezo.Domain.Game.Factory;
using Mivezo.Game.Units.Slugs;
using Mivezo.Game.Units.Player.Strategy;
using UnityStandardAssets.Cameras;
using Mivezo.Domain.Game.Animals;
using Mivezo.Game.Units.Animals;
using Mivezo.Game.Units.AreaTrigger;
using Mivezo.Game.Item;
using Mivezo.Game.Blasters;
using Mivezo.UI.Game;
using Mivezo.UI.Game.Camera;
using Mivezo.Game.Duel;
using Mivezo.Domain.Game.Blasters;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.Units.Slugs;
using Mivezo.Domain;
using Mivezo.Game.Environment;
using Mivezo.Multiplayer.Player;
using Mivezo.Domain.Game.Units;

namespace Mivezo.Game.Units.Player
{
	/// <summary>
	/// Subclasses supply the model and both strategies; IObserver lets the attack target's model
	/// notify this controller when it changes.
	/// </summary>
	public abstract class PlayerController : HumanoidController, IObserver
	{
		#region Editor fields
		/// <summary>
		/// When true, OnStart narrows the view area to 30 degrees and disables the damage system,
		/// and OnUpdate moves the character through UpdateControl; otherwise the view area covers
		/// 360 degrees.
		/// </summary>
		[SerializeField]
		private bool _isTPCMode;
		[SerializeField] 
		protected PlayerView _view;
		[SerializeField]
		private PickUpAreaTrigger _pickUpArea;
		[SerializeField]
		private PlayerWaypoint _playerWaypoint;
		[SerializeField]
		private Transform _attackPointLight;
		[SerializeField]
		private SoundContainer _slugLoadSound;
		[SerializeField]
		private SoundContainer _cheerSound;
		/// <summary>
		/// When false, OnPlayerAreaEnter, OnPlayerAreaExit and OnBeginAttack return at once, so no
		/// target is picked automatically.
		/// </summary>
		[SerializeField]
		private bool _useAutoattack;
		#endregion
		
		protected Mivezo.Domain.Game.Units.Humanoid _model;
		/// <summary>
		/// Destroyed entries compare equal to null in Unity and are pruned every OnUpdate.
		/// </summary>
		public List<SlugController> RealisedSlugs = new List<SlugController>();
		[SerializeField]
		private bool _canSwipe = true;

		private bool _isIgnorEnemy = false;

		private Slug _nextSlug;
		private ReloadCommand _reloadCommand;

		/// <summary>
		/// Each type appears at most once, so repeated DisableControl calls from one type are
		/// undone by a single EnableControl with that type.
		/// </summary>
		private List<Type> _controllDisablers = new List<Type>();
		/// <summary>
		/// Stops EnableControl from subscribing the same handlers twice.
		/// </summary>
		private bool _isControlEnabled;

		private Vector3 _swipeStartPosition = Vector3.zero;

		/// <summary>
		/// Shots left in the magazine; OnReloadSlug starts a ReloadCommand only when this is zero.
		/// </summary>
		private int _shootCounter;
		[SerializeField]
		private ETCButton _button;
		private CharacterController _characterController;
		[SerializeField]
		private AutoCam _cam;
		/// <summary>
		/// Read by UpdateControl: x moves along transform.right, y along transform.forward.
		/// </summary>
		public Vector2 MoveAxises;
		/// <summary>
		/// Position at the previous ProcessWalkAnimation call, used to derive velocity for the
		/// animator.
		/// </summary>
		private Vector3 _prevPosition;
		/// <summary>
		/// Time.time of the last walk sound that actually played.
		/// </summary>
		private float _lastPlaySound;

		public PickUpAreaTrigger PickUpArea
		{
			get
			{
				return _pickUpArea;
			}
		}

		public PlayerWaypoint Waypoint
		{
			get
			{
				return _playerWaypoint;
			}
		}

		public Transform AttackPointLight
		{
			get
			{
				return _attackPointLight;
			}
		}

		public bool CanSwipe
		{
			get { return _canSwipe; }
			set { _canSwipe = value; }
		}

		public bool UseAutoattack
		{
			get { return _useAutoattack; }
			set { _useAutoattack = value; }
		}

		public NetworkPlayerRoot NetworkRoot { get; set; }
		/// <summary>
		/// A player without a network root counts as local, so input is subscribed in a game
		/// without networking.
		/// </summary>
		public bool IsLocal 
		{
			get
			{
				if (NetworkRoot != null)
				{
					return NetworkRoot.IsLocalPlayer;	
				}
				return true;
			}
		}

		public override Unit Model
		{
			get
			{
				return _model;
			}
		}

		public IInputStrategy InputStrategy { protected set; get; }
		public IBehaviorStrategy BehaviorStrategy
		{
			protected set; 
			get;
		}
		public bool WasAttackBegun { set; get; }

		/// <summary>
		/// Stops observing the old target's model before replacing it and observes the new one, so
		/// OnObjectChanged only hears from the current target. A transform without a UnitController
		/// is not observed. The strategy is told even when the value is unchanged, so
		/// BehaviorStrategy must exist before any assignment.
		/// </summary>
		public override Transform AttackTarget
		{
			set
			{
				if (AttackTarget != null)
				{
					var unitController = AttackTarget.GetComponent<UnitController>();
					if (unitController != null)
					{
						unitController.Model.RemoveObserver(this);
					}
				}
				base.AttackTarget = value;
				if (AttackTarget != null)
				{
					var unitController = AttackTarget.GetComponent<UnitController>();
					if (unitController != null)
					{
						unitController.Model.AddObserver(this);
					}
				}
				BehaviorStrategy.OnAttackTargetChanged(value);
			}
			get
			{
				return base.AttackTarget;
			}
		}

		/// <summary>
		/// Animation and rotation change here only while a target exists; with no target the flag
		/// is stored and applied later by OnAttackTargetChanged.
		/// </summary>
		public bool IsIgnorEnemy
		{
			set
			{
				_isIgnorEnemy = value;
				if (AttackTarget != null)
				{
					if (_isIgnorEnemy)
					{
						RotateToTarget = false;
						Animator.SetBool("EnemyInSight", false);
					}
					else
					{
						RotateToTarget = true;
						Animator.SetBool("EnemyInSight", true);
					}
				}
			}
			get
			{
				return _isIgnorEnemy;
			}
		}

		public Slug NextSlug
		{
			get
			{
				return _nextSlug;
			}
		}

		public ReloadCommand ReloadCommand
		{
			get
			{
				return _reloadCommand;
			}
		}

		public bool IsReloadSlug
		{
			get
			{
				return _reloadCommand != null;
			}
		}

		public FireCommand FireCommand { get; set; }

		/// <summary>
		/// Values outside 0 to MagazineCapacity are dropped silently: with a capacity of 6, setting
		/// 7 or -1 leaves the counter as it was.
		/// </summary>
		public int ShootCounter
		{
			set
			{
				if (value >= 0 && value <= (Model as global::Mivezo.Domain.Game.Units.Humanoid).Blaster.MagazineCapacity)
				{
					_shootCounter = value;
				}
			}
			get
			{
				return _shootCounter;
			}
		}
		/// <summary>
		/// Both strategies are created before anything can assign AttackTarget, whose setter calls
		/// BehaviorStrategy. SetBlasterType runs before CreateBlasterObserver because that method
		/// reads BlasterType. FindObjectOfType requires a GameController in the scene.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();
			_model = CreateModel();
			_model.Clear(Time.time);
			BehaviorStrategy = CreateBehaviorStrategy();	
			InputStrategy = CreateInputStrategy();
			PlayerManager.Add(this);
			var gameController = FindObjectOfType<GameController>();
			var model = gameController.Model;
			SetBlasterType(model.Eli.Blaster.Type);
			CreateBlasterObserver();
			CreateSlugObserver();
		}

		protected abstract Domain.Game.Units.Humanoid CreateModel();
		protected abstract IInputStrategy CreateInputStrategy();
		protected abstract IBehaviorStrategy CreateBehaviorStrategy();

		/// <summary>
		/// Enabling control under this controller's own type clears any disabler of that type left
		/// from earlier. The CharacterController is cached here; UpdateControl relies on it.
		/// </summary>
		protected override void OnStart()
		{
			base.OnStart();
			_model.Clear(Time.time);
			if (_slugLoadSound != null)
			{
				_slugLoadSound.RegisterInSoundManager();
			}

			if (_cheerSound != null)
			{
				_cheerSound.RegisterInSoundManager();
			}
			ViewArea.SetBaseTransform(Animator.transform);
			ViewArea.SetBaseLayer(gameObject.layer);
			if (_isTPCMode)
			{
				ViewArea.SetAngle(30);
				// The radius stays one unit short of the blaster range: a range of 10 gives a
				// radius of 9.
				ViewArea.SetRadius((Model as Domain.Game.Units.Humanoid).Blaster.Range - 1);
				DamageSystem.enabled = false;
			}
			else
			{
				ViewArea.SetAngle(360);
			}
			_pickUpArea.SetBaseTransform(Animator.transform);
			EnableControl(GetType());
			_characterController = GetComponent<CharacterController>();
			Model.CurrentSpeed = Model.RunSpeed;
		}

		#region Events
		/// <summary>
		/// A humanoid entering replaces a non-humanoid target; with no target, any item entering
		/// becomes the target; otherwise the current target is kept.
		/// </summary>
		protected override void OnPlayerAreaEnter(Transform item)
		{
			if (!UseAutoattack)
			{
				return;
			}
			if (AttackTarget != null && AttackTarget.GetComponent<HumanoidController>() == null && item.GetComponent<HumanoidController>() != null)
			{
				AttackTarget = item;
			}
			if (AttackTarget == null && item != null)
			{
				AttackTarget = item;
            }
		}

		/// <summary>
		/// The item is removed from the visible list first so it cannot be chosen again; when it
		/// was the target, or there was none, the best remaining candidate or null takes its place.
		/// </summary>
		protected override void OnPlayerAreaExit(Transform item)
		{
			if (!UseAutoattack)
			{
				return;
			}
			ViewArea.VisibleItems.Remove(item);
			if (AttackTarget == null || AttackTarget.Equals(item))
			{
				if (ViewArea.VisibleItems.Count > 0)
				{
					var targets = BuildTargetsPriorityList();
					if (targets.Count > 0)
						AttackTarget = targets[0];
					else
						AttackTarget = null;
				}
				else
				{
					AttackTarget = null;
				}
			}
		}

		/// <summary>
		/// Subscriptions are paired with OnDisable so a disabled player receives no state changes.
		/// </summary>
		protected virtual void OnEnable()
		{
			if(StateMachine)
			{
                StateMachine.OnStateChanged += OnStateChanged;
			}
		}

		protected virtual void OnDisable()
		{
			if(StateMachine)
			{
                StateMachine.OnStateChanged -= OnStateChanged;
			}

			// Going through the setter stops observing the target and informs the behavior
			// strategy.
			if(AttackTarget != null)
			{
				AttackTarget = null;
			}
		}

		/// <summary>
		/// Behavior runs before input each frame. In TPC mode a new coroutine starts every frame,
		/// and each moves the character once at the end of that frame.
		/// </summary>
		protected override void OnUpdate()
		{
			BehaviorStrategy.OnUpdate();
			InputStrategy.OnUpdate();
			RealisedSlugs.RemoveAll(s => s == null);
			if (_isTPCMode)
			{
				StartCoroutine(UpdateControl());
			}
		}

		/// <summary>
		/// Called by the observed target's model; on death the strategy is told first, then the
		/// target is cleared, which also stops observing it.
		/// </summary>
		public virtual void OnObjectChanged(object observable)
		{
			if (observable is Domain.Game.Units.Unit &&(observable as Domain.Game.Units.Unit).IsDead())
			{
				BehaviorStrategy.OnEnemyKilled();
				AttackTarget = null;
			}
		}

		private void OnStateChanged(MonoState state)
		{
			BehaviorStrategy.OnStateChanged(state as PlayerState);
		}

		/// <summary>
		/// With no target, or while ignoring enemies, turning stops and any running link command on
		/// the attack light is finished. Otherwise a LinkCommand starts on the light towards the
		/// target, the light is placed at the target and shown, and OnLinkFinish handles its end.
		/// WasAttackBegun is reset in both cases.
		/// </summary>
		protected override void OnAttackTargetChanged()
		{
			if (AttackTarget == null || IsIgnorEnemy)
			{
				Animator.SetBool("EnemyInSight", false);
				RotateToTarget = false;
				if (_attackPointLight.gameObject.activeSelf)
				{
					LinkCommand linkCommand = _attackPointLight.GetComponent<LinkCommand>();
					if (linkCommand != null)
					{
						linkCommand.Finish(true);
					}
				}
			}
			else
			{
				if (!IsFallDown)
				{
					Animator.SetBool("EnemyInSight", true);
				}
				if (!IsIgnorEnemy)
				{
					RotateToTarget = true;
				}
				LinkCommand command = MonoCommand.ExecuteOn<LinkCommand>(_attackPointLight.gameObject, AttackTarget);
				command.AsyncToken.AddResponder(new Responder<LinkCommand>(OnLinkFinish));
				
				_attackPointLight.transform.position = AttackTarget.position;
				_attackPointLight.gameObject.SetActive(true);
			}
			WasAttackBegun = false;
		}

		/// <summary>
		/// TPC mode turns the whole body; otherwise only the animator's transform turns towards the
		/// target.
		/// </summary>
		protected override void RotateToAttackTarget()
		{
			if (_isTPCMode)
			{
				RotateToAttackTarget(Transform);
			}
			else
			{
				RotateToAttackTarget(Animator.transform);
			}
		}

		/// <summary>
		/// Keeps the current target when the view area reports no enemy.
		/// </summary>
		private void ChangeAttackTarget()
		{
			if (IsIgnorEnemy)
			{
				return;
			}
			Transform enemy = ViewArea.GetEnemy();
			if (enemy != null)
			{
				AttackTarget = enemy;
			}
		}

		public void SetCanAttack(bool value)
		{
			CanAttack = value;
		}

		/// <summary>
		/// Asking for the slug type already queued does nothing; SlugType.None clears the queue;
		/// any other type is fetched from the model.
		/// </summary>
		public void SetNextSlug(SlugType slugType)
		{
			if (_nextSlug != null && _nextSlug.Type == slugType)
				return;
			
			_nextSlug = null;
            if (slugType != SlugType.None)
            {
                Slug slug = _model.GetSlug(slugType);
                _nextSlug = slug;
            }
		}

		/// <summary>
		/// The disabler is removed first; handlers are subscribed only when none remain and they
		/// are not already attached. OnTouchEnd feeds both OnTap and OnRelease. OnTouch is not
		/// subscribed in the DesertBase_1Test scene; removing it later in DisableControl has no
		/// effect there.
		/// </summary>
		public void EnableControl(Type type)
		{
			if (IsLocal)
			{
				if (_controllDisablers.Contains(type))
				{
					_controllDisablers.Remove(type);
				}

				if (_controllDisablers.Count == 0 && !_isControlEnabled)
				{
					InputManager.Instance.OnTouchEnd += OnTap;
					InputManager.Instance.OnSwipeStart += OnSwipeStart;
					InputManager.Instance.OnSwipeEnd += OnSwipeEnd;
					InputManager.Instance.OnTouchStart += OnPress;
					InputManager.Instance.OnTouchEnd += OnRelease;
					InputManager.Instance.OnDoubleTap += OnDoubleTap;
					InputManager.Instance.OnJoysticOnMove_movement += OnMove;
					InputManager.Instance.OnJoysticOnMoveEnd_movement += OnMoveEnd;
					InputManager.Instance.OnJoysticOnMove_rotation += OnRotate;
					InputManager.Instance.OnJoysticOnMoveEnd_rotation += OnRotateEnd;
					InputManager.Instance.OnNextTarget += OnNextTarget;
					InputManager.Instance.OnPrevTarget += OnPrevTarget;
					InputManager.Instance.OnBeginAttack += OnBeginAttack;
					if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Scene !=
						typeof (Scene.Game.DesertBase_1Test))
					{
						InputManager.Instance.OnTouch += OnTouch;
					}
					if (_button)
					{
						_button.onDown.AddListener(OnBeginAttack);
					}
					_isControlEnabled = true;
				}
			}
		}

		/// <summary>
		/// Every handler is detached regardless of other disablers, then the type is recorded. The
		/// closing OnRelease lets the input strategy end any press still held when control is lost.
		/// </summary>
		public void DisableControl(Type type)
		{
			if (IsLocal)
			{
				if (InputManager.Instance != null)
				{
					InputManager.Instance.OnTouchEnd -= OnTap;
					InputManager.Instance.OnSwipeStart -= OnSwipeStart;
					InputManager.Instance.OnSwipeEnd -= OnSwipeEnd;
					InputManager.Instance.OnTouchStart -= OnPress;
					InputManager.Instance.OnTouchEnd -= OnRelease;
					InputManager.Instance.OnDoubleTap -= OnDoubleTap;
					InputManager.Instance.OnJoysticOnMove_movement -= OnMove;
					InputManager.Instance.OnJoysticOnMoveEnd_movement -= OnMoveEnd;
					InputManager.Instance.OnJoysticOnMove_rotation -= OnRotate;
					InputManager.Instance.OnJoysticOnMoveEnd_rotation -= OnRotateEnd;
					InputManager.Instance.OnNextTarget -= OnNextTarget;
					InputManager.Instance.OnPrevTarget -= OnPrevTarget;
					InputManager.Instance.OnBeginAttack -= OnBeginAttack;
					InputManager.Instance.OnTouch -= OnTouch;
					if (_button)
					{
						_button.onDown.RemoveListener(OnBeginAttack);
					}
					_isControlEnabled = false;
				}
				if (!_controllDisablers.Contains(type))
				{
					_controllDisablers.Add(type);
				}
				OnRelease(Vector3.zero, 0);
			}
		}

		/// <summary>
		/// An empty magazine starts a ReloadCommand and refills the counter at once, not when
		/// reloading ends; with shots left, the requested slug is only queued as the next slug.
		/// </summary>
		public void OnReloadSlug(SlugType slugType)
		{
			if (!CanAttack)
			{
				return;
			}
			if (_shootCounter == 0)
			{
				_reloadCommand = MonoCommand.ExecuteOn<ReloadCommand>(GameObject, this, slugType);
				_reloadCommand.AsyncToken.AddResponder(new Responder<ReloadCommand>(OnReloadFinish));
				_shootCounter = (Model as global::Mivezo.Domain.Game.Units.Humanoid).Blaster.MagazineCapacity;
			}
			else
			{
				SetNextSlug(slugType);
			}
		}

		/// <summary>
		/// Clearing the command makes IsReloadSlug false again.
		/// </summary>
		private void OnReloadFinish(ReloadCommand command)
		{
			_reloadCommand = null;
		}

		/// <summary>
		/// The popped transform's ItemController may sit on a child object, so the search covers
		/// children.
		/// </summary>
		public void OnPickUp()
		{
			Transform itemTransform = PickUpArea.Pop();
			ItemController item = itemTransform.GetComponentInChildren<ItemController>();
			item.PickUp(_model);
		}

		public void SetArmorView(ArmorType type)
		{
			if (_view != null)
			{
				_view.SetArmor(type);
			}
		}

		private void OnPress(Vector3 mousePosition)
		{
			InputStrategy.OnPress(mousePosition);
		}

		private void OnRelease(Vector3 mousePosition, float actionTime)
		{
			InputStrategy.OnRelease(mousePosition, actionTime);
		}

		private void OnTap(Vector3 mousePosition, float actionTime)
		{
			InputStrategy.OnTap(mousePosition, actionTime);
		}

		private void OnSwipeStart(Vector3 startPosition)
		{
			_swipeStartPosition = startPosition;
		}

		private void OnSwipeClick(Vector2 position)
		{
			Debug.Log("PlayerController::OnSwipeClick");
			InputStrategy.OnSwipe(position);
		}

		/// <summary>
		/// Drags shorter than 7% of the screen width are ignored: on a screen 1080 pixels wide, any
		/// swipe under 75.6 pixels is dropped.
		/// </summary>
		private void OnSwipeEnd(Vector3 endPosition)
		{
			Vector3 direction = endPosition - _swipeStartPosition;
			float magnitude = direction.magnitude;
			if (magnitude < Screen.width * 0.07f)
			{
				return;
			}
			InputStrategy.OnSwipe(direction);
		}

		private void OnDoubleTap(Vector3 mousePosition)
		{
			InputStrategy.OnDoubleTap(mousePosition);
		}

		public virtual void OnUseSlug(SlugType slugType)
		{
			InputStrategy.OnUseSlug(slugType);
		}

		public virtual void OnMove(Vector2 axies)
		{
			InputStrategy.OnMove(axies);
		}

		public virtual void OnMoveEnd()
		{
			InputStrategy.OnMoveEnd();
		}

		public virtual void OnRotate(Vector2 axies)
		{
			InputStrategy.OnRotate(axies);
		}

		public virtual void OnRotateEnd()
		{
			InputStrategy.OnRotateEnd();
		}

		public virtual void OnNextTarget()
		{
			InputStrategy.OnNextTarget();
		}

		public virtual void OnPrevTarget()
		{
			InputStrategy.OnPrevTarget();
		}

		public virtual void OnTouch(Vector3 position, float actionTime)
		{
			InputStrategy.OnTouch(position, actionTime);
		}

		/// <summary>
		/// Toggles the target: an existing target is cleared; otherwise the top of the priority
		/// list is taken, and with nothing visible the target stays null.
		/// </summary>
		public virtual void OnBeginAttack()
		{
			if (!UseAutoattack)
			{
				return;
			}
			if (AttackTarget != null)
			{
				AttackTarget = null;
			}
			else
			{
				var targets = BuildTargetsPriorityList();
				if (targets.Count > 0)
					AttackTarget = targets[0];
			}
		}

		/// <summary>
		/// In a duel the boss becomes the target again while this player is enabled and active;
		/// outside a duel the target is cleared.
		/// </summary>
		private void OnLinkFinish(LinkCommand command)
		{
			_attackPointLight.gameObject.SetActive(false);
			RotateToTarget = false;
			if (BehaviorStrategy is DuelBehaviourStrategy)
			{
				if (enabled && GameObject.activeSelf && MonoSingleton<DuelManager>.Instance != null)
				{
					AttackTarget = MonoSingleton<DuelManager>.Instance.BossTransform;
				}
			}
			else
			{
				AttackTarget = null;
			}
		}

		/// <summary>
		/// Damage to a dead player is ignored, so OnDead runs only on the hit that moves health
		/// from alive to dead.
		/// </summary>
		public override void OnDamage(float damage, Attacker attackedUnit)
		{
			if (Model.IsDead())
			{
				return;
			}
			base.OnDamage(damage, attackedUnit);
			_model.Health -= damage;
			if (Model.IsDead())
			{
				OnDead();
			}
		}

		/// <summary>
		/// OnFallDown also disables control under this type, which OnStandUpComplited later
		/// re-enables.
		/// </summary>
		public void OnDead()
		{
			if (StateMachine.CurrentState != null)
			{
				StateMachine.CurrentState.Finish(true);
			}
			OnFallDown();
			AttackTarget = null;
		}

		public override void OnFallDown()
		{
			base.OnFallDown();
			DisableControl(GetType());
		}

		public override void OnStandUp()
		{
			base.OnStandUp();
			if ((Model != null) && !Model.IsDead())
			{
			}
		}

		/// <summary>
		/// Re-enables control under the same type that OnFallDown used to disable it.
		/// </summary>
		protected override void OnStandUpComplited()
		{
			base.OnStandUpComplited();
			EnableControl(GetType());
			BehaviorStrategy.OnStandUp();
		}

		/// <summary>
		/// Returns null when no sound container is assigned.
		/// </summary>
		public SoundItem PlaySlugLoadSound()
		{
			return _slugLoadSound != null ? _slugLoadSound.Play() : null;
		}

		public SoundItem PlayCheerSound()
		{
			return _cheerSound != null ? _cheerSound.Play() : null;
		}

		#endregion

		/// <summary>
		/// Detaching input handlers here keeps InputManager from calling into a released player.
		/// </summary>
		protected override void OnReleaseResource()
		{
			base.OnReleaseResource();
			DisableControl(GetType());
			PlayerManager.Remove(this);
		}

		/// <summary>
		/// Adds a new root GameObject named after the blaster type followed by StateObserver, and
		/// activates its observer with this player; nothing is created when the type is None.
		/// </summary>
		protected void CreateBlasterObserver()
		{
			if (BlasterType == BlasterType.None)
				return;
			string name = string.Format("{0}StateObserver", BlasterType);
			GameObject obj = new GameObject(name);
			BlasterStateObserver observer = obj.AddComponent<BlasterStateObserver>();
			observer.Activate(this);
		}

		/// <summary>
		/// The observer is added but not activated here.
		/// </summary>
		protected void CreateSlugObserver()
		{
			string name = "SlugStateObserver";
			GameObject obj = new GameObject(name);
			SlugStateObserver observer = obj.AddComponent<SlugStateObserver>();
		}

		/// <summary>
		/// Destroyed items are pruned from the view area first. Targets are grouped as humanoids,
		/// then animals, then explosive environment, then arena interactive objects, nearest first
		/// within each group; any other visible items follow in list order. A humanoid 8 units away
		/// therefore comes before an animal 2 units away.
		/// </summary>
		public List<Transform> BuildTargetsPriorityList()
		{
			List<Transform> targets = new List<Transform>();
			
			ViewArea.VisibleItems.RemoveAll(t => t == null);
			
			targets.AddRange(ViewArea.VisibleItems.FindAll(t => t.GetComponent<HumanoidController>() != null).OrderBy(t => (t.position - Transform.position).magnitude));	
			targets.AddRange(ViewArea.VisibleItems.FindAll(t => t.GetComponent<AnimalController>() != null).OrderBy(t => (t.position - Transform.position).magnitude));	
			targets.AddRange(ViewArea.VisibleItems.FindAll(t => t.GetComponent<ExplosionEnvironmentController>() != null).OrderBy(t => (t.position - Transform.position).magnitude));	
			targets.AddRange(ViewArea.VisibleItems.FindAll(t => t.GetComponent<ArenaInteractiveEnvironmant>() != null).OrderBy(t => (t.position - Transform.position).magnitude));
			foreach (Transform item in ViewArea.VisibleItems)
			{
				if (!targets.Contains(item))
				{
					targets.Add(item);
				}
			}
			return targets;
		}

		/// <summary>
		/// Waits for the end of the frame, then projects the stick direction onto the ground normal
		/// found by a downward sphere cast. The vertical part is dropped and doubled gravity is
		/// added while airborne. The result is scaled by CurrentSpeed and the frame time.
		/// </summary>
		IEnumerator UpdateControl()
		{
			yield return new WaitForEndOfFrame();
			Vector3 desiredMove = transform.forward * MoveAxises.y + transform.right * MoveAxises.x;

			RaycastHit hitInfo;
			Physics.SphereCast(transform.position, _characterController.radius, Vector3.down, out hitInfo,
				_characterController.height / 2f, Physics.AllLayers, QueryTriggerInteraction.Ignore);
			desiredMove = Vector3.ProjectOnPlane(desiredMove, hitInfo.normal);
			
			Vector3 moveDir = new Vector3(desiredMove.x, 0, desiredMove.z);
			if (!_characterController.isGrounded)
			{
				moveDir += Physics.gravity * 2 * Time.fixedDeltaTime;
			}
			moveDir *= Model.CurrentSpeed;
			_characterController.Move(moveDir * Time.deltaTime);
			ProcessWalkAnimation(moveDir.magnitude);
			if (moveDir.x != 0 || moveDir.z != 0)
			{
				ProcessWalkSound();	
			}

			if (_cam)
			{
				_cam.ManualUpdate();
			}
		}

		/// <summary>
		/// Velocity is the position change over the frame, turned into local space. While facing a
		/// target, it is rotated by the turn command's angle so the blend matches where the
		/// animator faces; otherwise the animator is reset to face the body's forward direction.
		/// </summary>
		private void ProcessWalkAnimation(float speed)
		{
			Vector3 velocity = (Transform.position - _prevPosition) / Time.deltaTime;
			velocity = Transform.InverseTransformDirection(velocity);
			Vector2 animVelocity = new Vector2(velocity.x, velocity.z);
			if (RotateToTarget)
			{
				animVelocity = MathUtil.Rotate(animVelocity, RotateToCommand.Angle);
			}
			else
			{
				Animator.transform.localEulerAngles = Vector3.zero;
			}
			Animator.SetFloat("VelocityX", animVelocity.x);
			Animator.SetFloat("VelocityY", animVelocity.y);
			_prevPosition = Transform.position;
		}

		/// <summary>
		/// Steps are spaced 1.5 / CurrentSpeed seconds apart: a speed of 5 gives 0.3 seconds. The
		/// time is stored only when a sound played, so a null result is retried on the next moving
		/// frame. The sound is attached to the player so it follows the player.
		/// </summary>
		private void ProcessWalkSound()
		{
			if (Time.time - _lastPlaySound < ((1/ Model.CurrentSpeed) * 1.5))
			{
				return;
			}
			SoundItem item = PlayWalkSound();
			if (item != null)
			{
				item.transform.parent = Transform;
				item.transform.localPosition = Vector3.zero;
				_lastPlaySound = Time.time;
			}
		}
	}
}
