using UnityEngine;

namespace Mivezo.Game.Input
{
    /// <summary>
    /// Tells where a tap on the screen lands in the level: on its terrain (the objects of the
    /// Terrain layer) or not.
    /// </summary>
    public class GameCollisionMap : MonoBehaviour
    {
        private const string TERRAIN_LAYER = "Terrain";

        // Set while the first tutorial plays.
        public bool isTutorial;

        /// <summary>
        /// Whether the tap at that screen point falls on the terrain, seen from the main camera;
        /// the world point it falls on is given back.
        /// </summary>
        public bool IsTapOnTerrain(Vector3 screenPosition, out Vector3 worldPosition)
        {
            worldPosition = Vector3.zero;
            Camera camera = Camera.main;
            if (camera == null)
            {
                return false;
            }
            RaycastHit hit;
            if (Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer(TERRAIN_LAYER)))
            {
                worldPosition = hit.point;
                return true;
            }
            return false;
        }
    }
}
