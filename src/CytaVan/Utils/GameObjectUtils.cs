using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Utils
{
    public static class GameObjectUtils
    {
        /// <summary>
        /// The components of type T on the object and everything below it, as a list; inactive
        /// objects only when asked for.
        /// </summary>
        public static List<T> GetComponentsInHierarchy<T>(this GameObject go, bool includeInactive = false)
        {
            return new List<T>(go.GetComponentsInChildren<T>(includeInactive));
        }
    }
}
