using BehaviorDesigner.Runtime;
using UnityEngine;

/// <summary>
/// What the behaviour tree of a unit on the new AI knows: about the unit itself (Me) and about the
/// enemy it deals with (Enemy). It hands itself to the unit's tree as the "dataHolder" variable.
/// </summary>
public class BehaviorDataHolder : MonoBehaviour
{
    public const string VARIABLE_NAME = "dataHolder";

    [SerializeField]
    private BehaviorUnitData _me = new BehaviorUnitData();
    [SerializeField]
    private BehaviorEnemyData _enemy = new BehaviorEnemyData();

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
