using UnityEngine;

namespace CytaVan.Utils
{
    /// <summary>
    /// Plane geometry the game needs beside the engine's.
    /// </summary>
    public static class MathUtil
    {
        /// <summary>
        /// The vector turned counter-clockwise by the given angle in degrees: with x to the right and
        /// y forward, a positive angle turns it to the left.
        /// </summary>
        public static Vector2 Rotate(Vector2 vector, float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            float sin = Mathf.Sin(radians);
            float cos = Mathf.Cos(radians);
            return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
        }

        /// <summary>
        /// The angle in degrees from one vector to the other, from -180 to 180, positive clockwise
        /// (to the right, with x to the right and y forward): the turn of a heading on the ground.
        /// </summary>
        public static float GetAngle(Vector2 from, Vector2 to)
        {
            float cross = from.x * to.y - from.y * to.x;
            float dot = from.x * to.x + from.y * to.y;
            return -Mathf.Atan2(cross, dot) * Mathf.Rad2Deg;
        }
    }
}
