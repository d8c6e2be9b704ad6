/*
 * Holds the four edge sprites used by the damage overlay and hands them to the controller as one
 * array through GetAllSprites.
 */
using System.Collections.Generic;
using CytaVan.UI;
using UnityEngine;

namespace Mivezo.UI.Game
{
    public class DamageView : UIView
    {
        [SerializeField] private tk2dSlicedSprite _upSprite;
        [SerializeField] private tk2dSlicedSprite _lowerSprite;
        [SerializeField] private tk2dSlicedSprite _leftSprite;
        [SerializeField] private tk2dSlicedSprite _rightSprite;

        /// <summary>
        /// Built on the first GetAllSprites call and reused after that, so it keeps the sprite
        /// references from that moment.
        /// </summary>
        private List<tk2dSlicedSprite> damageSprites;

        public tk2dSlicedSprite UpSprite
        {
            get { return _upSprite; }
        }
        public tk2dSlicedSprite LowerSprite
        {
            get { return _lowerSprite; }
        }
        public tk2dSlicedSprite LeftSprite
        {
            get { return _leftSprite; }
        }
        public tk2dSlicedSprite RightSprite
        {
            get { return _rightSprite; }
        }

        /// <summary>
        /// Returns a new array on each call, ordered up, lower, right, left. Unassigned fields stay
        /// as null entries, which the controller skips.
        /// </summary>
        public tk2dSlicedSprite[] GetAllSprites()
        {
            if (null == damageSprites)
            {
                damageSprites = new List<tk2dSlicedSprite>() { _upSprite, _lowerSprite, _rightSprite, _leftSprite };
            }

            return damageSprites.ToArray();
        }
    }
}
