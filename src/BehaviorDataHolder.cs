using BehaviorDesigner.Runtime;
using UnityEngine;

/// <summary>
/// What the behaviour tree of a unit on the new AI knows: about the unit itself (Me) and about the
/// enemy it deals with (Enemy). It hands itself to the unit's tree as the "dataHolder" variable.
/// The enemy is the first unit that comes into the unit's view while it has none; when that one
/// leaves the view, where it was last seen is kept, the target counts as lost, and the nearest
/// other unit in view, if any, becomes the enemy.
/// </summary>
public class BehaviorDataHolder : MonoBehaviour
{
    public const string VARIABLE_NAME = "dataHolder";

    [SerializeField]
    private BehaviorUnitData _me = new BehaviorUnitData();
    [SerializeField]
    private BehaviorEnemyData _enemy = new BehaviorEnemyData();

    private Mivezo.Game.Units.AreaTrigger.ViewAreaTrigger _viewArea;

    public BehaviorUnitData Me
    {
        get { return _me; }
    }

    public BehaviorEnemyData Enemy
    {
        get { return _enemy; }
    }

    public bool CanMove
    {
        get { return _me.MovementSettings.CanMove; }
        set { _me.MovementSettings.CanMove = value; }
    }

    private void Awake()
    {
        _me.Controller = GetComponent<Mivezo.Game.Units.UnitController>();
        if (_me.Root == null)
        {
            _me.Root = transform;
        }
        if (_me.Movement.MovePoint == null)
        {
            _me.Movement.MovePoint = new GameObject(name + "MovePoint").transform;
            _me.Movement.MovePoint.position = transform.position;
        }
        BehaviorTree tree = GetComponent<BehaviorTree>();
        if (tree != null)
        {
            tree.SetVariable(VARIABLE_NAME, (BehaviorDataHolderSharedVariable)this);
        }
    }

    private void Start()
    {
        if (_me.Controller != null)
        {
            _viewArea = _me.Controller.ViewArea;
            _viewArea.OnTriggerEnterEvent += OnViewAreaEnter;
            _viewArea.OnTriggerExitEvent += OnViewAreaExit;
        }
    }

    private void OnDestroy()
    {
        if (_viewArea != null)
        {
            _viewArea.OnTriggerEnterEvent -= OnViewAreaEnter;
            _viewArea.OnTriggerExitEvent -= OnViewAreaExit;
        }
    }

    private void OnViewAreaEnter(Transform item)
    {
        if (!_enemy.Exist)
        {
            SetEnemy(item);
        }
    }

    private void OnViewAreaExit(Transform item)
    {
        if (item == null || _enemy.Root != item)
        {
            return;
        }
        _enemy.LastKnownPos = item.position;
        SetEnemy(_viewArea.GetEnemy());
        _enemy.IsTargetLost = !_enemy.Exist;
    }

    private void SetEnemy(Transform item)
    {
        _enemy.Controller = item != null ? item.GetComponent<Mivezo.Game.Units.UnitController>() : null;
        if (_enemy.Controller == null)
        {
            _enemy.AttackTargetPoint = null;
            return;
        }
        _enemy.IsTargetLost = false;
        Mivezo.Game.Units.HitMarker marker = item.GetComponent<Mivezo.Game.Units.HitMarker>();
        _enemy.AttackTargetPoint = marker != null ? marker.GetRandomMarker() : item;
    }

    public void Stun()
    {
        _me.Effects.InStun = true;
    }

    public void UnStun()
    {
        _me.Effects.InStun = false;
    }

    public void ConvertToEnemy()
    {
        _me.Controller.ToEnemy();
    }
}
