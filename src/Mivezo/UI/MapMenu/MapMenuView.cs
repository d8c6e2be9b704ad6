using System.Collections.Generic;
using CytaVan.UI;
using Mivezo.Domain.Game.UI;
using UnityEngine;

namespace Mivezo.UI.MapMenu
{
    /// <summary>
    /// The map: its levels and the paths between them, coloured from the levels' progress.
    /// </summary>
    public class MapMenuView : UIView
    {
        [SerializeField]
        private List<LevelItemController> _levelItems = new List<LevelItemController>();

        [SerializeField]
        private MapScenePathView _pathView;

        public List<LevelItemController> LevelItems
        {
            get { return _levelItems; }
        }

        /// <summary>
        /// The levels are given in the game's order, which the path colours rely on.
        /// </summary>
        protected override void OnApplyModel(object model)
        {
            List<LevelItem> levels = model as List<LevelItem>;
            if (levels == null || _pathView == null)
            {
                return;
            }
            foreach (LevelItem level in levels)
            {
                _pathView.UpdateView(level);
            }
        }
    }
}
