/*
 * Runs the locally owned slug's strategy in a networked duel, where only the Photon master client
 * fights or detects collisions. Other clients detect nothing and do not attack, and manual
 * fighting is routed to the same master-only path.
 */
using UnityEngine;
using Mivezo.Game.Units.Slugs;

namespace Mivezo.Game.Units.Slugs.Network
{
    public class NetLocalDuelSlugStrategy : DuelAllySlugStrategy
    {
		public NetLocalDuelSlugStrategy(SlugController controller, int[] layers, Transform target)
            : base(controller, layers, target)
        { }

        protected override void AutoFigting(Transform enemy)
        {
            if (PhotonNetwork.isMasterClient)
            {
                base.AutoFigting(enemy);
            }
        }

        protected override void ManualFigting(Transform enemy)
        {
            AutoFigting(enemy);
        }

        protected override Transform DetectCollision()
        {
            return PhotonNetwork.isMasterClient ? base.DetectCollision() : null;
        }
    }
}
