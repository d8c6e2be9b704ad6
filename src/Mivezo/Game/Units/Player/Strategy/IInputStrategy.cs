using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// How a player takes the input of his kind of mission: touches, swipes, the sticks, target
    /// changes and the slugs chosen.
    /// </summary>
    public interface IInputStrategy
    {
        void OnUpdate();
        void OnPress(Vector3 position);
        void OnRelease(Vector3 position, float actionTime);
        void OnTap(Vector3 position, float actionTime);
        void OnTouch(Vector3 position, float actionTime);
        void OnDoubleTap(Vector3 position);
        void OnSwipe(Vector2 direction);
        void OnUseSlug(SlugType slugType);
        void OnMove(Vector2 axises);
        void OnMoveEnd();
        void OnRotate(Vector2 axises);
        void OnRotateEnd();
        void OnNextTarget();
        void OnPrevTarget();
    }
}
