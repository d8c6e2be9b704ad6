using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CytaVan.Utils
{
    public static class CollectionUtils
    {
        /// <summary>
        /// Return random item from List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">List.</param>
        public static T PeekRandomItem <T>(this List<T> list)
        {
            if (IsNullOrEmpty (list)) {
                Debug.LogWarning ("List is null or empty");
                // Null or empty input gives default(T), which is null for reference types and zero
                // for numbers.
                return default(T);
            }
			
            // The integer max is exclusive, so the index stays within 0..Count-1.
            return list [UnityEngine.Random.Range (0, list.Count) ];
        }


        /// <summary>
        /// Return random item and remove from list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">List.</param>
        public static T PopRandomItem<T> (this List<T> list)
        {
            T item = PeekRandomItem (list);

            // Remove drops the first element equal to item. With duplicates, an earlier equal
            // entry goes instead of the picked slot, and the count still falls by one.
            if (!IsNullOrEmpty (list)) 
                list.Remove (item);

            return item;
        }

        /// <summary>
        /// Return TRUE if list is null or list empty.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">List.</param>
        public static bool IsNullOrEmpty <T> (this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        /// <summary>
        /// Waits the given seconds of real time, whatever the time scale.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
    }
}
