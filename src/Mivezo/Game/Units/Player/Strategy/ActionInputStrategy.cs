using System.Collections.Generic;
using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// The input of a story mission: the movement stick walks the player with his path finder in the
    /// camera's frame, a tap on a unit in sight targets it, the slug buttons load their slug, and the
    /// target buttons go through the targets in sight in their order of priority.
    /// </summary>
    public class ActionInputStrategy : InputStrategy
    {
        // How far ahead of the player the stick sets his move target.
        private const float MOVE_TARGET_DISTANCE = 2f;

        public ActionInputStrategy(PlayerController controller) : base(controller)
        {
        }

        public override void OnMove(Vector2 axises)
        {
            UnitPathFinder pathFinder = Controller.PathFinder;
            if (pathFinder == null || Controller.Model.IsDead() || Controller.IsFallDown)
            {
                return;
            }
            Vector3 forward = Vector3.forward;
            Vector3 right = Vector3.right;
            UnityEngine.Camera camera = UnityEngine.Camera.main;
            if (camera != null)
            {
                forward = Vector3.ProjectOnPlane(camera.transform.forward, Vector3.up).normalized;
                right = Vector3.ProjectOnPlane(camera.transform.right, Vector3.up).normalized;
            }
            Vector3 direction = Vector3.ClampMagnitude(forward * axises.y + right * axises.x, 1f);
            Controller.MoveTarget.position = Controller.Transform.position + direction * MOVE_TARGET_DISTANCE;
            pathFinder.target = Controller.MoveTarget;
            pathFinder.speed = Controller.Model.CurrentSpeed * direction.magnitude;
            pathFinder.canMove = true;
            CytaVan.Core.Command.MonoCommand.ExecuteOn<WalkAnimationCommand>(Controller.GameObject, Controller);
        }

        public override void OnMoveEnd()
        {
            Controller.MoveTarget.position = Controller.Transform.position;
            WalkAnimationCommand walk = Controller.GetComponent<WalkAnimationCommand>();
            if (walk != null)
            {
                walk.Finish(true);
            }
        }

        /// <summary>
        /// A tap on a unit in sight makes it the target.
        /// </summary>
        public override void OnTap(Vector3 position, float actionTime)
        {
            UnityEngine.Camera camera = UnityEngine.Camera.main;
            RaycastHit hit;
            if (camera == null || !Physics.Raycast(camera.ScreenPointToRay(position), out hit, float.PositiveInfinity, Controller.ViewArea.GetLayerMask()))
            {
                return;
            }
            if (Controller.ViewArea.VisibleItems.Contains(hit.transform))
            {
                Controller.AttackTarget = hit.transform;
            }
        }

        public override void OnUseSlug(SlugType slugType)
        {
            LoadSlug(slugType);
        }

        public override void OnNextTarget()
        {
            ChangeTarget(1);
        }

        public override void OnPrevTarget()
        {
            ChangeTarget(-1);
        }

        private void ChangeTarget(int step)
        {
            List<Transform> targets = Controller.BuildTargetsPriorityList();
            if (targets.Count == 0)
            {
                return;
            }
            int index = targets.IndexOf(Controller.AttackTarget);
            index = index < 0 ? 0 : (index + step + targets.Count) % targets.Count;
            Controller.AttackTarget = targets[index];
        }
    }
}
