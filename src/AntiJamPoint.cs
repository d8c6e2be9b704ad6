/*
 * Picks an escape point one unit away from the unit, along the first open local axis. It snaps
 * that point to the nearest pathfinding graph node and writes it into the shared movement state,
 * together with a reach distance and the run speed. All the work happens in OnStart. OnUpdate
 * reports Success on its first tick, so the task only configures the move and does not wait for it
 * to finish.
 */
using BehaviorDesigner.Runtime.Tasks;
using Mivezo.Game.Units.Animals;
using Pathfinding;
using UnityEngine;

[TaskCategory("Mivezo/MovePoint")]
public class AntiJamPoint : Conditional 
{
	public BehaviorDataHolderSharedVariable dataHolder;

    public override void OnStart()
    {
        // The nearest-node query uses the default constraint, and the node's integer position is
        // converted back to a world position on the next line.
        NNInfo node = AstarData.active.GetNearest(GetObstacleAvoidPoint(), NNConstraint.Default);
        dataHolder.Value.Me.Movement.MovePoint.position = (Vector3) node.node.position;
        // Detaching the move point keeps it fixed in the world instead of following an earlier
        // parent, such as the enemy root that the attack tasks assign.
        dataHolder.Value.Me.Movement.MovePoint.parent = null;
        dataHolder.Value.Me.MovementSettings.TargetReachedDistance = GetDefaultTargetReachedDistance();
        dataHolder.Value.Me.Movement.Speed = dataHolder.Value.Me.Controller.Model.RunSpeed;
    }

    public override TaskStatus OnUpdate()
    {
	    return TaskStatus.Success;
    }

    private Vector3 GetObstacleAvoidPoint()
    {
	    RaycastHit forward, right, left, back;
        // Each probe sweeps a sphere of radius 0.4 for one unit along one axis of the root and
        // tests only layer 12. A probe that hits nothing leaves its RaycastHit with a null
        // collider, which marks that side as open.
        Physics.SphereCast(new Ray(dataHolder.Value.Me.Root.position, dataHolder.Value.Me.Root.forward), 0.4f, out forward, 1f, 1 << 12);
        Physics.SphereCast(new Ray(dataHolder.Value.Me.Root.position, dataHolder.Value.Me.Root.right), 0.4f, out right, 1f, 1 << 12);
        Physics.SphereCast(new Ray(dataHolder.Value.Me.Root.position, -dataHolder.Value.Me.Root.right), 0.4f, out left, 1f, 1 << 12);
        Physics.SphereCast(new Ray(dataHolder.Value.Me.Root.position, -dataHolder.Value.Me.Root.forward), 0.4f, out back, 1f, 1 << 12);

        // The order of preference is forward, back, right, left. For example, with forward and
        // back blocked but right open, the result is one unit to the unit's right.
        if (forward.collider == null)
        {
            return dataHolder.Value.Me.Root.position + dataHolder.Value.Me.Root.forward;
        }
        else if (back.collider == null)
        {
            return dataHolder.Value.Me.Root.position - dataHolder.Value.Me.Root.forward;
        }
        else if (right.collider == null)
        {
            return dataHolder.Value.Me.Root.position + dataHolder.Value.Me.Root.right;
        }
        else if (left.collider == null)
        {
            return dataHolder.Value.Me.Root.position - dataHolder.Value.Me.Root.right;
        }
        else
        {
            Debug.Log("avoid obstacle failed");
            // When all four sides are blocked, the unit's own position is returned, so it is sent
            // to the node nearest where it already stands.
            return dataHolder.Value.Me.Root.position;
        }
    }

    private float GetDefaultTargetReachedDistance()
    {
        return 0.26f;
    }
}
