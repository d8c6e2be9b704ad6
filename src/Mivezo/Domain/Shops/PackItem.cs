/*
 * Tracks which level names a pack type was bought for. The list can be replaced through Levels or
 * extended through AddLevel, and both paths call CommitAndNotify. IsBoughtForLevel answers by
 * checking list membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Domain;
using Mivezo.Configuration;

namespace Mivezo.Domain.Shops
{
    public class PackItem : DomainObject
    {
        #region Private variables
        private PackType _type;
        /// <summary>
        /// Starts as an empty list, so lookups work before any assignment.
        /// </summary>
        private List<string> _levels = new List<string>();
        #endregion
        #region Public properties
        public PackItem()
        {

        }

        public PackItem(PackType type)
        {
            _type = type;
        }

        public PackType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public List<string> Levels
        {
            get { return _levels; }
            set
            {
                // A null assignment is ignored and the current list stays.
                if (value != null)
                {
                    _levels = value;
                    CommitAndNotify();
                }
            }
        }

        public bool IsBoughtForLevel(string levelName)
        {
            // Uses the list's default string equality, so the match is case-sensitive.
            return _levels.Contains(levelName);
        }

        public void AddLevel(string levelName)
        {
            // Null, empty and already-present names are skipped without a notify. AddLevel
            // therefore adds no duplicates, though the Levels setter can still bring them in.
            if (!string.IsNullOrEmpty(levelName) && !_levels.Contains(levelName))
            {
                _levels.Add(levelName);
                CommitAndNotify();
            }
        }
        #endregion
    }
}
