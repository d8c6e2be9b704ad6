using CytaVan.Core.State;
using Mivezo.Game.Units.Slugs;

namespace Mivezo.Game.Duel
{
    /// <summary>
    /// The flight of the player's slug in a duel, followed by the slug camera: each frame the slug's duel
    /// strategy looks for the foe it reached. The state ends with the slug.
    /// </summary>
    public class SlugFlyState : MonoState
    {
        private SlugController _slug;

        public SlugController Slug
        {
            get { return _slug; }
        }

        protected override void OnStart(object[] args)
        {
            _slug = args.Length > 0 ? args[0] as SlugController : null;
        }

        protected override void OnUpdate()
        {
            if (_slug == null)
            {
                Finish(true);
                return;
            }
            // The fire command may set the strategy after the flight began, so it is read each frame.
            DuelAllySlugStrategy strategy = _slug.Strategy as DuelAllySlugStrategy;
            if (strategy != null)
            {
                strategy.OnUpdate();
            }
        }

        protected override void OnFinish()
        {
            _slug = null;
            if (DuelManager.IsAlive && DuelManager.Instance.SlugSmoothFollow != null)
            {
                DuelManager.Instance.SlugSmoothFollow.SetTarget(null);
            }
        }
    }
}
