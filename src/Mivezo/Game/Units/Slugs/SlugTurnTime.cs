/*
 * Keeps a serialized list of five turn times, rebuilt as zeros whenever it is missing or short.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Mivezo.Game.Units.Slugs
{
    /// <summary>
    /// Время обновление спецавилити слага.
    /// </summary>
    public class SlugTurnTime : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        private List<float> _turnTime;
        public List<float> TurnTime
        {
            get
            {
                // A shorter list is replaced outright, so a stored list of three times comes back
                // as five zeros.
                if (_turnTime == null || _turnTime.Count < 5)
                {
                    Init(ref _turnTime);
                }
                return _turnTime;
            }
        }
        
        /// <summary>
        /// Assigns through ref so the caller's field holds the new list.
        /// </summary>
        protected void Init<T>(ref List<T> _list)
        {
            _list = new List<T>();
            for (int i = 0; i < 5; ++i)
            {
                _list.Add(default(T));
            }
        }
    }
}
