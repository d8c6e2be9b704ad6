using Mivezo.Configuration;

namespace Mivezo.Game.Units.Player.Strategy
{
    /// <summary>
    /// The local fighter of a duel: his target is his foe. Floppers fly straight at him, faster;
    /// any other slug takes the duel's slug flight, followed by the camera.
    /// </summary>
    public class DuelBehaviourStrategy : BehaviorStrategy
    {
        public DuelBehaviourStrategy(PlayerController controller) : base(controller)
        {
        }

        public override void OnUpdate()
        {
            if (!CanFight() || !IsSlugReady())
            {
                return;
            }
            if (Controller.NextSlug.Type == SlugType.Flopper)
            {
                FireDefault();
            }
            else
            {
                FireDuel();
            }
        }

        protected virtual void FireDuel()
        {
            Fire<DuelFireCommand>();
            Controller.UpdateNextFire();
        }

        /// <summary>
        /// Aimed at the foe's own hit markers, at twice the slug's speed.
        /// </summary>
        protected virtual void FireDefault()
        {
            Fire<FireCommand>(false, 2f);
            Controller.UpdateNextFire();
        }
    }
}
