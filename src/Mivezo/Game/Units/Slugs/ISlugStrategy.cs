using UnityEngine;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// What a flying slug does with what it touches; true when the touch counted as a hit.
    /// </summary>
    public interface ISlugStrategy
    {
        bool OnTriggerEnter(Transform transform);
    }
}
