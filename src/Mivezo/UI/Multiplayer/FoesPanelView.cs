/*
 * Stacks match rows in the selected tab's scroll area and shows or hides each tab's button and
 * scroll area. The tab enum value indexes both tabButtons and _scrollAreas, so both arrays must
 * follow the enum order.
 */
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Multiplayer.Lobby.Match;
using UnityEngine;

namespace Mivezo.UI.Multiplayer
{
    public class FoesPanelView : CytaVan.UI.UIView
    {
            [SerializeField] private tk2dUIScrollableArea _scrollArea;
            [SerializeField] private tk2dUIScrollableArea[] _scrollAreas;
            [SerializeField] private TabIconController[] tabButtons;
            
            private tk2dUIScrollableArea _selectedScrollArea;
            
            public void AddMatchItem(MatchItemController item)
            {
                // Rows are placed by child count: with two rows present, the new one sits at y
                // -2.58 and the content length becomes 3 × 1.29 = 3.87.
                var index = _scrollArea.contentContainer.transform.childCount;
                item.transform.parent = _scrollArea.contentContainer.transform;
                item.transform.localPosition = new Vector3(0, index * (-MatchItemView.ItemHeight))  ;
                _scrollArea.ContentLength = (++index) * MatchItemView.ItemHeight;    
            }

            public void OnTabActivate(LobbyTabEnum tab)
            {
                tabButtons[(int) tab].Active = true;
                _scrollArea = _scrollAreas[(int) tab];
                _scrollArea.gameObject.SetActive(true);
            }

            public void OnTabDisactivate(LobbyTabEnum tab)
            {
                tabButtons[(int) tab].Active = false;
                // This also points _scrollArea at the hidden area, so an OnTabActivate must follow
                // before any rows are added.
                _scrollArea = _scrollAreas[(int) tab];
                _scrollArea.gameObject.SetActive(false);
            }
    }
}
