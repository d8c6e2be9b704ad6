using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// An ally that follows the player through a level.
    /// </summary>
    public class FollowerController : MonoBehaviour
    {
        [SerializeField]
        private AllyType _type = AllyType.Follower;

        public AllyType Type
        {
            get { return _type; }
        }
    }
}
