using UnityEngine;

namespace Mivezo.Game.Duel
{
    /// <summary>
    /// Marks the duel set of a level's scene, which its cut scene plays out.
    /// </summary>
    public class DuelCutScene : MonoBehaviour
    {
    }
}
