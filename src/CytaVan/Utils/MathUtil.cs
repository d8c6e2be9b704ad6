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
    }
}
