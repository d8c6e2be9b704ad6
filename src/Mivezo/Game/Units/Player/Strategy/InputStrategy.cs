using Mivezo.Configuration;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Game.Units.Slugs;
using UnityEngine;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// An input strategy that takes nothing; the kinds of input override what they use.
    /// </summary>
    public abstract class InputStrategy : IInputStrategy
    {
        private readonly PlayerController _controller;

        protected InputStrategy(PlayerController controller)
        {
            _controller = controller;
        }

        public PlayerController Controller
        {
            get { return _controller; }
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnPress(Vector3 position)
        {
        }

        public virtual void OnRelease(Vector3 position, float actionTime)
        {
        }

        public virtual void OnTap(Vector3 position, float actionTime)
        {
        }

        public virtual void OnTouch(Vector3 position, float actionTime)
        {
        }

        public virtual void OnDoubleTap(Vector3 position)
        {
        }

        public virtual void OnSwipe(Vector2 direction)
        {
        }

        public virtual void OnUseSlug(SlugType slugType)
        {
        }

        public virtual void OnMove(Vector2 axises)
        {
        }

        public virtual void OnMoveEnd()
        {
        }

        public virtual void OnRotate(Vector2 axises)
        {
        }

        public virtual void OnRotateEnd()
        {
        }

        public virtual void OnNextTarget()
        {
        }

        public virtual void OnPrevTarget()
        {
        }

        /// <summary>
        /// A slug the player carries and may fire now is loaded: at once while the blaster holds
        /// shots, after a reload when it is empty.
        /// </summary>
        protected void LoadSlug(SlugType slugType)
        {
            Humanoid model = Controller.Model as Humanoid;
            Slug slug = model != null ? model.GetSlug(slugType) : null;
            if (slug == null || !slug.Available || Controller.IsReloadSlug)
            {
                return;
            }
            Controller.OnReloadSlug(slugType);
        }
    }
}
