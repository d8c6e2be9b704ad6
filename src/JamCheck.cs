/*
 * Reports a stuck unit. While the unit is moving, it sums the distance its transform travels over
 * windows of 0.4 seconds and returns Success when a window covers less than 0.1 units. Otherwise,
 * and while the unit is dead or has no controller, it returns Running, so it never fails.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

public class JamCheck : BehaviorDesigner.Runtime.Tasks.Action {
    private bool isMovingInProgress;
    private float minDelta = 0.1f;
    private float minTime = 0.4f;

    public BehaviorDataHolderSharedVariable dataHolder;

    private float curDelta;
    private float curTime;
    private Vector3 oldPos;


    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate() {
        if (!dataHolder.Value.Me.UnitSettings.IsALive || dataHolder.Value.Me.Controller == null) {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }
        else {
            // A switch between moving and standing restarts the window from the current position,
            // so the first frame of a move adds no distance.
            if (isMovingInProgress != dataHolder.Value.Me.IsMovingInProrgess)
            {
                curDelta = 0;
                curTime = 0;
                isMovingInProgress = dataHolder.Value.Me.IsMovingInProrgess;
                oldPos = dataHolder.Value.Me.Controller.Transform.position;
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
            }
            if (dataHolder.Value.Me.IsMovingInProrgess)
            {
                curTime += Time.deltaTime;
                curDelta += (dataHolder.Value.Me.Controller.Transform.position - oldPos).magnitude;
                oldPos = dataHolder.Value.Me.Controller.Transform.position;

                if (curTime >= minTime)
                {
                    // For example, 0.06 units covered in 0.4 seconds is under 0.1, so the unit
                    // counts as jammed; in both branches the counters restart for the next window.
                    if (curDelta < minDelta)
                    {
                        curTime = 0f;
                        curDelta = 0f;
                        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
                    }
                    else {
                        curTime = 0f;
                        curDelta = 0f;
                    }
                }
            }
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
    }
}
