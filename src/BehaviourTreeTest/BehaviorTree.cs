/*
 * Behavior-tree tasks drive one unit's AI: walking to a move point through its pathfinder, idling
 * between moves, turning to face a target, and a set of yes/no conditions. Every task reads and
 * writes the same shared dataHolder, where Me is the unit itself and Enemy is its current target.
 * Flags set by one task steer the others: IsReloadSlug, IsFallDown, StepBackAfterAttack,
 * DelayAfterLoseTarget, IsALive and the move-order flag. The tree calls OnStart when a task begins
 * and then OnUpdate every tick. Running keeps the task active, and Success or Failure ends it.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Game.Units.Player;
using Mivezo.UI.Game;
using UnityEngine;


/// <summary>
/// Walks the unit to Movement.MovePoint while feeding the pathfinder's velocity to the animator. It
/// succeeds on arrival or when an enemy appears, and fails as soon as the unit may not act.
/// </summary>
[TaskCategory("Mivezo/Movement")]
public class Walk : Action
{
	/// <summary>
	/// These three animator parameters are written every tick while walking and reset to 0 by
	/// DisablePathfinder, so the walk blend stops when the task ends.
	/// </summary>
	private const string ANIMATOR_VELOCITY_X = "VelocityX";
	private const string ANIMATOR_VELOCITY_Y = "VelocityY";
	private const string ANIMATOR_SPEED = "Speed";
	public BehaviorDataHolderSharedVariable dataHolder;
	private bool _isTargetFinded;
	/// <summary>
	/// Cached on the first OnStart by a scene-wide search, so later starts of this task skip the
	/// lookup.
	/// </summary>
	private GameController gameController;
	/// <summary>
	/// With no PathFinder the setup is skipped and OnUpdate fails on its first tick.
	/// </summary>
	public override void OnStart()
	{
		if (gameController == null)
		{
			gameController = UnityEngine.Object.FindObjectOfType<GameController>();
		}
		if (dataHolder.Value.Me.Controller.PathFinder == null)
		{
			return;
		}
		dataHolder.Value.Me.Controller.PathFinder.pickNextWaypointDist = 2f;
		dataHolder.Value.Me.Controller.PathFinder.target = dataHolder.Value.Me.Movement.MovePoint;
		dataHolder.Value.Me.Controller.PathFinder.MovementType = Mivezo.Game.Units.UnitController.UnitMovementType.Forward;
		dataHolder.Value.Me.Controller.PathFinder.speed = dataHolder.Value.Me.Movement.Speed;
		dataHolder.Value.Me.Controller.Model.Walk();
		dataHolder.Value.Me.Controller.PathFinder.canMove = true;
		dataHolder.Value.Me.Controller.PathFinder.canSearch = true;
		dataHolder.Value.Me.Controller.PathFinder.SearchPath();
		// A Movement.Speed of 0 is replaced by 2 so the unit still moves. This runs after
		// SearchPath, so it changes only the speed, not the search.
		if (dataHolder.Value.Me.Controller.PathFinder.speed == 0f)
		{
			dataHolder.Value.Me.Controller.PathFinder.speed = 2f;
		}
	}

	/// <summary>
	/// Guard checks run first, and each one stops the walk with Failure. An existing enemy then
	/// ends the walk with Success. Only after that does it refresh speed, drive the animator and
	/// test for arrival.
	/// </summary>
	public override TaskStatus OnUpdate()
	{
		if (dataHolder.Value.Me.Controller.PathFinder == null)
		{
			DisablePathfinder();
			return TaskStatus.Failure;
		}
		// Stun, or movement switched off in the settings, ends the walk.
		if (!dataHolder.Value.Me.MovementSettings.CanMove || dataHolder.Value.Me.Effects.InStun)
		{
			DisablePathfinder();
			return TaskStatus.Failure;
		}
		// During a cutscene only units with CutSceneUnlock keep walking.
		if (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
		{
			DisablePathfinder();
			return TaskStatus.Failure;
		}
		// IsReloadSlug comes from CheckReloadTargetState. While it is set the walk fails, so the
		// tree can take another branch.
		if (dataHolder.Value.Enemy.IsReloadSlug)
		{
			DisablePathfinder();
			return TaskStatus.Failure;
		}
		if (!dataHolder.Value.Me.UnitSettings.IsALive)
		{
			DisablePathfinder();
			return TaskStatus.Failure;
		}
		if (dataHolder.Value.Me.Effects.InFear)
		{
			DisablePathfinder();
			return TaskStatus.Failure;
		}
		// Finding an enemy ends the walk. The target is moved 0.01 ahead of the unit so almost no
		// path remains, and canMove is cleared. repathRate is set to 0 and then restored around
		// that, so its value ends unchanged.
		if (dataHolder.Value.Enemy.Exist)
		{
			_isTargetFinded = dataHolder.Value.Enemy.Exist;
			dataHolder.Value.Me.Controller.PathFinder.target.position = dataHolder.Value.Me.Controller.Transform.position + dataHolder.Value.Me.Controller.Transform.forward * 0.01f;
			var rate = dataHolder.Value.Me.Controller.PathFinder.repathRate;
			dataHolder.Value.Me.Controller.PathFinder.repathRate = 0f;
			dataHolder.Value.Me.Controller.PathFinder.canMove = false;
			dataHolder.Value.Me.Controller.PathFinder.repathRate = rate;
			DisablePathfinder();
			return TaskStatus.Success;
		}
		// While a move order is pending, speed is re-read every tick: CustomWalkSpeed when
		// UseCustomWalkSpeed is set, otherwise the model's WalkSpeed.
		if (dataHolder.Value.Me.Movement.IsMoveOrderRecieved)
		{
			dataHolder.Value.Me.Controller.PathFinder.speed = dataHolder.Value.Me.MovementSettings.UseCustomWalkSpeed ? dataHolder.Value.Me.MovementSettings.CustomWalkSpeed : dataHolder.Value.Me.Controller.Model.WalkSpeed;
		}
		// Velocity x and z feed the two blend axes, and Speed gets the full magnitude, so a
		// velocity of (3,0,4) gives Speed 5.
		dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.x);
		dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.z);
		dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, dataHolder.Value.Me.Controller.PathFinder.MoveVelocity.magnitude);
		// TargetReachedDistance is compared with a squared distance, so it acts as a squared
		// radius: a value of 4 means arrival within 2 units.
		var sqrMagnitude = (dataHolder.Value.Me.Movement.MovePoint.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
		if (sqrMagnitude <= (dataHolder.Value.Me.MovementSettings.TargetReachedDistance))
		{
			if (dataHolder.Value.Enemy.Exist)
			{
				var r2 = dataHolder.Value.Enemy.Root;
				if (r2 != null)
				{
					var pf = r2.GetComponent<UnitPathFinder>();
					if (pf != null)
					{
						// The walk succeeds only once the enemy's own pathfinder has nearly
						// stopped (velocity under 0.01). Until then it keeps Running.
						if (pf.MoveVelocity.magnitude < 0.01f)
						{
							dataHolder.Value.Me.Movement.StepBackAfterAttack = false;
							DisablePathfinder();
							return TaskStatus.Success;
						}
						return TaskStatus.Running;
					}
				}
				dataHolder.Value.Me.Movement.StepBackAfterAttack = false;
				DisablePathfinder();
				return TaskStatus.Success;
			}
			// Arriving clears StepBackAfterAttack, which IsStepBack reads, so a step-back move
			// counts as done.
			dataHolder.Value.Me.Movement.StepBackAfterAttack = false;
			DisablePathfinder();
			return TaskStatus.Success;
		}
		return TaskStatus.Running;
	}

	/// <summary>
	/// Clears the pending move order and zeroes the three animator parameters. It does not touch
	/// the pathfinder's canMove.
	/// </summary>
	private void DisablePathfinder()
	{
		// The move order is cleared before the null check, so it is dropped even when there is no
		// controller or animator.
		dataHolder.Value.Me.MovementSettings.IsMoveOrderRecieved = false;
		if (dataHolder.Value.Me.Controller == null || dataHolder.Value.Me.Controller.Animator == null)
		{
			return;
		}
		dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_X, 0);
		dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_VELOCITY_Y, 0);
		dataHolder.Value.Me.Controller.Animator.SetFloat(ANIMATOR_SPEED, 0);
	}
}
/// <summary>
/// Keeps the unit idle for a random time. A range attacker pauses 1 to 1.5 s and a melee unit 0 s,
/// while a 3 to 9 s timer limits the wait after losing a target. A new target, a move order, fear
/// or stun ends the wait early with Success.
/// </summary>
public class MovementWait : Action
{
	public BehaviorDataHolderSharedVariable dataHolder;
	private float usualWaitTimeMin = 1F;
	private float usualWaitTimeMax = 1.5F;
	private float usualWaitTime;
	private float loseTargetWaitTimeMin = 3F;
	private float loseTargetWaitTimeMax = 9F;
	private float loseTargetWaitTime;
	/// <summary>
	/// Enemy.Exist as it was at start. An enemy appearing during the wait (false to true) ends the
	/// wait at once.
	/// </summary>
	private bool enemyExist;
	public override void OnStart()
	{
		if (dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
		{
			usualWaitTime = UnityEngine.Random.Range(usualWaitTimeMin, usualWaitTimeMax);
		}
		else
		{
			usualWaitTime = 0f;
		}
		loseTargetWaitTime = UnityEngine.Random.Range(loseTargetWaitTimeMin, loseTargetWaitTimeMax);
		enemyExist = dataHolder.Value.Enemy.Exist;
	}

	public override TaskStatus OnUpdate()
	{
		// Both timers count down on every tick, before any check runs.
		usualWaitTime -= Time.deltaTime;
		loseTargetWaitTime -= Time.deltaTime;
		if (dataHolder.Value.Enemy.Exist && !enemyExist)
		{
			return TaskStatus.Success;
		}
		if (dataHolder.Value.Me.Movement.IsMoveOrderRecieved)
		{
			//можно двигаться
			dataHolder.Value.Me.UnitSettings.DelayAfterLoseTarget = false;
			return TaskStatus.Success;
		}
		if (dataHolder.Value.Me.Effects.InFear || dataHolder.Value.Me.Effects.InStun)
		{
			return TaskStatus.Success;
		}
		// When the short timer runs out the wait finishes, unless DelayAfterLoseTarget is set and
		// there is no enemy. In that case it waits for the long timer. For example, a melee unit's
		// timer starts at 0, drops below 0 on its first tick, and succeeds then if there is no
		// delay.
		if (usualWaitTime < 0f)
		{
			if (!dataHolder.Value.Me.UnitSettings.DelayAfterLoseTarget || dataHolder.Value.Enemy.Exist)
			{
				return TaskStatus.Success;
			}
		}
		// The long timer caps the post-loss delay. It clears the flag so the next wait is not
		// extended as well.
		if (loseTargetWaitTime < 0f)
		{
			dataHolder.Value.Me.UnitSettings.DelayAfterLoseTarget = false;
			return TaskStatus.Success;
		}
		return TaskStatus.Running;
	}
}
/// <summary>
/// Turns the unit in place to face the enemy's AttackTargetPoint and succeeds once the facing is
/// within 10 degrees. It fails if the target is gone or out of attack range, or if the unit may not
/// act.
/// </summary>
public class RotateToTargetState : Action
{
	public BehaviorDataHolderSharedVariable dataHolder;
	private float _rotationPower;
	private Quaternion _neededRot;
	private GameController gameController;
	public override void OnStart()
	{
		if (gameController == null)
		{
			gameController = UnityEngine.Object.FindObjectOfType<GameController>();
		}
		// RotateTowards expects degrees per second, so turningSpeed is scaled by 60. A
		// turningSpeed of 5 gives 300 degrees per second, or 5 degrees per frame at 60 fps.
		_rotationPower = dataHolder.Value.Me.Controller.PathFinder.turningSpeed * 60f;
		// Melee units stop moving while they turn. Range attackers keep their pathfinder movement.
		if (!dataHolder.Value.Me.AttackSettings.IsRangeAttacker)
		{
			dataHolder.Value.Me.Controller.PathFinder.canMove = false;
		}
	}

	public override TaskStatus OnUpdate()
	{
		// && binds tighter than ||, so this fails when the unit is dead, or when it is a range
		// attacker that cannot shoot.
		if (!dataHolder.Value.Me.UnitSettings.IsALive || dataHolder.Value.Me.AttackSettings.IsRangeAttacker && !dataHolder.Value.Me.AttackSettings.CanShoot)
		{
			return TaskStatus.Failure;
		}
		if (gameController.IsPlayCutScene && !dataHolder.Value.Me.UnitSettings.CutSceneUnlock)
		{
			return TaskStatus.Failure;
		}
		if (!dataHolder.Value.Enemy.Exist)
		{
			return TaskStatus.Failure;
		}
		// Stun keeps the task Running without rotating, while fear and the reload flag make it
		// fail.
		if (dataHolder.Value.Me.Effects.InStun)
		{
			return TaskStatus.Running;
		}
		if (dataHolder.Value.Me.Effects.InFear || dataHolder.Value.Enemy.IsReloadSlug)
		{
			return TaskStatus.Failure;
		}
		if (dataHolder.Value.Me.Root == null)
			Debug.Log("null my root");
		if (dataHolder.Value.Enemy.Root == null)
			Debug.Log("null enemy root");

		// Vector3.Angle gives an unsigned 0 to 180 degrees from world forward, and the sign of
		// dir.x turns it into a signed yaw. A dir of (-1,0,0) gives -90.
		var dir = (dataHolder.Value.Enemy.AttackTargetPoint.position - dataHolder.Value.Me.Root.position).normalized;
		var angleTarget = Vector3.Angle(Vector3.forward, dir);
		angleTarget *= dir.x > 0f ? 1f : -1f;

		_neededRot = Quaternion.AngleAxis(angleTarget, Vector3.up);

		// Range is measured to Enemy.Root, not to AttackTargetPoint, and compared with the squared
		// AttackDistanceSQR.
		var toVector = (dataHolder.Value.Enemy.Root.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
		if (toVector > dataHolder.Value.Me.Attack.AttackDistanceSQR)
		{
			return TaskStatus.Failure;
		}

		// Euler y lies in 0 to 360, so a yaw of -90 reads as 270. A difference above 350 (for
		// example 355 against 2, giving 353) also counts as aligned, which covers the wrap-around.
		if (Mathf.Abs(dataHolder.Value.Me.Root.rotation.eulerAngles.y - _neededRot.eulerAngles.y) < (dataHolder.Value.Me.AttackSettings.IsRangeAttacker ? 10f : 10f) ||
			Mathf.Abs(dataHolder.Value.Me.Root.rotation.eulerAngles.y - _neededRot.eulerAngles.y) > 350f)
		{
			return TaskStatus.Success;
		}
		// Turns by at most _rotationPower * deltaTime each tick.
		dataHolder.Value.Me.Root.rotation = Quaternion.RotateTowards(dataHolder.Value.Me.Root.rotation, _neededRot, _rotationPower * Time.deltaTime);
		return TaskStatus.Running;
	}
}
namespace BehaviourTreeTest
{
	/// <summary>
	/// Follows the player controller seen by the view trigger and reports whether it has fallen.
	/// The result is copied to Enemy.IsFallDown for IsTargetFallDown.
	/// </summary>
	[TaskCategory("Mivezo/Units")]
	public class CheckFallTargetState : Conditional
	{
		public BehaviorDataHolderSharedVariable dataHolder;
		private bool isRndGenerate;
		private PlayerController _playerController;
		/// <summary>
		/// Keeps the trigger events subscribed only once per task instance, even though OnStart
		/// runs every time the task starts.
		/// </summary>
		private bool isSubscribed;
		public override void OnStart()
		{
			if (!isSubscribed)
			{
				dataHolder.Value.Me.ViewAreaTrigger.OnTriggerEnterEvent += OnViewTriggerEnter;
				dataHolder.Value.Me.ViewAreaTrigger.OnTriggerExitEvent += OnViewTriggerExit;
				isSubscribed = true;
			}
		}

		/// <summary>
		/// Only an EliController is kept. Any other PlayerController is dropped, and that also
		/// resets IsReloadSlug.
		/// </summary>
		private void OnViewTriggerEnter(Transform tr)
		{
			if (tr == null)
				return;

			var playerController = tr.GetComponent<PlayerController>();
			if (playerController != null)
			{
				_playerController = playerController;
				if (_playerController.GetType() != typeof(EliController))
				{
					_playerController = null;
					dataHolder.Value.Enemy.IsReloadSlug = false;
					isRndGenerate = false;
				}
			}
		}

		/// <summary>
		/// Any transform leaving the view area clears the tracked player, whichever object it was.
		/// </summary>
		private void OnViewTriggerExit(Transform tr)
		{
			if (tr == null)
				return;

			_playerController = null;
		}
		/// <summary>
		/// With no tracked player IsFallDown is reset to false and the check fails.
		/// </summary>
		public override TaskStatus OnUpdate()
		{
			if (_playerController != null)
			{
				dataHolder.Value.Enemy.IsFallDown = _playerController.IsFallDown;
				return dataHolder.Value.Enemy.IsFallDown ? TaskStatus.Success : TaskStatus.Failure;
			}
			dataHolder.Value.Enemy.IsFallDown = false;
			return TaskStatus.Failure;
		}
	}
	/// <summary>
	/// Uses the same view-trigger tracking as CheckFallTargetState. While the tracked player has a
	/// ReloadCommand, it rolls once whether to react and stores the result in Enemy.IsReloadSlug.
	/// </summary>
	[TaskCategory("Mivezo/Units")]
	public class CheckReloadTargetState : Conditional
	{
		public BehaviorDataHolderSharedVariable dataHolder;
		private bool isRndGenerate;
		private PlayerController _playerController;
		private bool isSubscribed;
		public override void OnStart()
		{
			if (!isSubscribed)
			{
				dataHolder.Value.Me.ViewAreaTrigger.OnTriggerEnterEvent += OnViewTriggerEnter;
				dataHolder.Value.Me.ViewAreaTrigger.OnTriggerExitEvent += OnViewTriggerExit;
				isSubscribed = true;
			}
		}

		private void OnViewTriggerEnter(Transform tr)
		{
			if (tr == null)
				return;

			var playerController = tr.GetComponent<PlayerController>();
			if (playerController != null)
			{
				_playerController = playerController;
				if (_playerController.GetType() != typeof(EliController))
				{
					_playerController = null;
					dataHolder.Value.Enemy.IsReloadSlug = false;
					isRndGenerate = false;
				}
			}
		}

		private void OnViewTriggerExit(Transform tr)
		{
			if (tr == null)
				return;

			_playerController = null;
		}
		public override TaskStatus OnUpdate()
		{
			if (_playerController != null && _playerController.ReloadCommand != null)
			{
				if (!isRndGenerate)
				{
					isRndGenerate = true;
					// Random.Range(int, int) excludes its maximum, so the roll is 1 to 99. A
					// chance of 30 succeeds on rolls up to 30, which is 30 out of 99. A chance of
					// 0 never succeeds, and 99 or more always does.
					dataHolder.Value.Enemy.IsReloadSlug = dataHolder.Value.Me.MovementSettings.ReloadRunChance >= UnityEngine.Random.Range(1, 100);
				}
				return dataHolder.Value.Enemy.IsReloadSlug ? TaskStatus.Success : TaskStatus.Failure;
			}
			// Resetting the roll flag when no reload is seen gives the next reload a fresh roll.
			isRndGenerate = false;
			dataHolder.Value.Enemy.IsReloadSlug = false;
			return TaskStatus.Failure;
		}
	}
}
/// <summary>
/// Reads the IsALive flag that IsAliveState keeps in step with the model's health.
/// </summary>
[TaskCategory("Mivezo/Me")]
public class IsAlive : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.UnitSettings.IsALive ? TaskStatus.Success : TaskStatus.Failure;
	}
}
/// <summary>
/// On a pending move order, stores the walk speed in Movement.Speed, which Walk.OnStart passes to
/// the pathfinder. It follows the same rule as IsMoveOrderRecieved.
/// </summary>
[TaskCategory("Mivezo/Me")]
public class IsAnnounceRecieved : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		if (dataHolder.Value.Me.Movement.IsMoveOrderRecieved)
		{
			//можно двигаться
			dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.MovementSettings.UseCustomWalkSpeed? dataHolder.Value.Me.MovementSettings.CustomWalkSpeed : dataHolder.Value.Me.Controller.Model.WalkSpeed;
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsCanMove : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.MovementSettings.CanMove ? TaskStatus.Success : TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsCanPatrol : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.MovementSettings.CanPatrol ? TaskStatus.Success : TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsCanShoot : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.AttackSettings.CanShoot ? TaskStatus.Success : TaskStatus.Failure;
	}
}
namespace BehaviourTreeTest
{
	/// <summary>
	/// Keeps IsALive in step with the model's health. On death it fires the animator triggers,
	/// spawns a soul effect, and destroys the unit 0.2 s later. A missing model counts as Success.
	/// </summary>
	[TaskCategory("Mivezo/Units")]
	public class IsAliveState : Conditional
	{
		public BehaviorDataHolderSharedVariable dataHolder;
		private float destroyTime;
		private bool mustDestroy;
		public override TaskStatus OnUpdate()
		{
			if (dataHolder.Value.Me.Controller.Model == null)
				return TaskStatus.Success;
			var isAlive = dataHolder.Value.Me.Controller.Model.Health > 0f;
			// Acts only when health and the flag disagree, so the death handling runs once. The
			// tick on which the unit dies returns Failure straight away.
			if (isAlive !=	dataHolder.Value.Me.UnitSettings.IsALive)
			{
				dataHolder.Value.Me.UnitSettings.IsALive = !dataHolder.Value.Me.Controller.Model.IsDead();
				if (!isAlive)
				{
					dataHolder.Value.Me.Controller.Animator.SetTrigger("Death");
					dataHolder.Value.Me.Controller.Animator.SetTrigger("OnDeath");
					dataHolder.Value.Me.Controller.Model.Health = dataHolder.Value.Me.Controller.Model.Health;
					mustDestroy = true;
					// The death plays out before the unit is removed, as with the other units.
					destroyTime = 0.2f;
					// The effect prefab is loaded by Resources path and placed at the controller's
					// position.
					var soulGo = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Game/Units/prf_FX_Soul_Up_Smoke") as GameObject);
					soulGo.transform.position = dataHolder.Value.Me.Controller.transform.position;
					return TaskStatus.Failure;

				}
			}
			if (mustDestroy)
			{
				// MoveTowards clamps to exactly 0, so the equality check is reached. Starting from
				// 0.2 with 0.016 s frames, it reaches 0 on the 13th tick.
				destroyTime = Mathf.MoveTowards(destroyTime, 0f, Time.deltaTime);
				if (destroyTime == 0f)
				{
					DestroyUnit();
				}
			}
			return isAlive ? TaskStatus.Success : TaskStatus.Failure;
		}

		/// <summary>
		/// Destroys this behavior's GameObject and also the controller's parent, when there is one.
		/// Unity defers Destroy to the end of the frame, so dataHolder is still readable after the
		/// first call.
		/// </summary>
		private void DestroyUnit()
		{
			UnityEngine.Object.Destroy(gameObject);
			if (dataHolder.Value.Me.Controller != null && dataHolder.Value.Me.Controller.Transform.parent != null)
			{
				UnityEngine.Object.Destroy(dataHolder.Value.Me.Controller.Transform.parent.gameObject);
			}
		}
	}
}
/// <summary>
/// Passes when no cutscene is playing, or when the unit has CutSceneUnlock. This is the same gate
/// used inside Walk and RotateToTargetState.
/// </summary>
[TaskCategory("Mivezo/CutScene")]
public class IsCutSceneNotPlaying : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	private GameController gameController;
	public override TaskStatus OnUpdate()
	{
		if (gameController == null)
		{
			gameController = UnityEngine.Object.FindObjectOfType<GameController>();
		}
		if (gameController.IsPlayCutScene)
		{
			return dataHolder.Value.Me.UnitSettings.CutSceneUnlock ? TaskStatus.Success : TaskStatus.Failure;
		}
		return TaskStatus.Success;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsInFear : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
        return dataHolder.Value.Me.Effects.InFear ? TaskStatus.Success : TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsInStun : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.Effects.InStun ? TaskStatus.Success : TaskStatus.Failure;
	}
}
/// <summary>
/// When a move order is pending, it stores CustomWalkSpeed or the model's WalkSpeed in
/// Movement.Speed before succeeding.
/// </summary>
[TaskCategory("Mivezo/Me")]
public class IsMoveOrderRecieved : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		if (dataHolder.Value.Me.Movement.IsMoveOrderRecieved)
		{
			//можно двигаться
			dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.MovementSettings.UseCustomWalkSpeed ? dataHolder.Value.Me.MovementSettings.CustomWalkSpeed : dataHolder.Value.Me.Controller.Model.WalkSpeed;
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsRangeAttacker : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.AttackSettings.IsRangeAttacker ? TaskStatus.Success : TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Me")]
public class IsStepBack : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Me.Movement.StepBackAfterAttack ? TaskStatus.Success : TaskStatus.Failure;
	}
}
/// <summary>
/// Uses a strict &lt;, while RotateToTargetState fails only on &gt;. A target exactly at attack
/// distance therefore passes the turn but fails here.
/// </summary>
public class IsInRangeOfAttack : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		// Fails when there is no enemy or when Me.Controller is null, before any positions are
		// read.
		if (!dataHolder.Value.Enemy.Exist || dataHolder.Value.Me.Controller == null)
		{
			return TaskStatus.Failure;
		}
		var toVector = (dataHolder.Value.Enemy.Root.position - dataHolder.Value.Me.Root.position).sqrMagnitude;
		if (toVector < dataHolder.Value.Me.Attack.AttackDistanceSQR)
		{
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
	}
}
/// <summary>
/// Reads the flag written by CheckFallTargetState.
/// </summary>
[TaskCategory("Mivezo/Enemy")]
public class IsTargetFallDown : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Enemy.IsFallDown ? TaskStatus.Success : TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Enemy")]
public class IsTargetFinded : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Enemy.Exist ? TaskStatus.Success : TaskStatus.Failure;
	}
}
[TaskCategory("Mivezo/Enemy")]
public class IsTargetLost : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Enemy.IsTargetLost ? TaskStatus.Success : TaskStatus.Failure;
	}
}
/// <summary>
/// Reads the flag written by CheckReloadTargetState.
/// </summary>
[TaskCategory("Mivezo/Enemy")]
public class IsTargetReloadSlug : Conditional
{
	public BehaviorDataHolderSharedVariable dataHolder;
	public override TaskStatus OnUpdate()
	{
		return dataHolder.Value.Enemy.IsReloadSlug ? TaskStatus.Success : TaskStatus.Failure;
	}
}
