/*
 * Fills the lobby's opponent list with a row per joinable room on the All tab, or with generated
 * rows on the Friends tab. Each tab button handler clears the rows, switches tabs, then builds new
 * ones. The switch must come first because the view adds rows to whichever scroll area it has
 * selected. FillModel keeps the room dictionary so the All tab can rebuild from it later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using CytaVan.Core;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Domain.Shops;
using Mivezo.Multiplayer.Lobby.Match;
using Mivezo.Core;
using ExitGames.Client.Photon.LoadBalancing;

namespace Mivezo.UI.Multiplayer
{
    public class FoesPanelController : CytaVan.UI.UIController<FoesPanelView>
    {
        [SerializeField] private MatchItemController _matchItemPrefab;

        private List<MatchItemController> _matchItems;
        private Dictionary<string,RoomInfo> _model;

        /// <summary>
        /// Starts on All, which OnStart activates on the view; OnTabClick skips deactivation when
        /// the value is negative.
        /// </summary>
        private int _currentTabId = (int) LobbyTabEnum.All;
        
        protected override void OnStart()
        {
           View.OnTabActivate((LobbyTabEnum) _currentTabId);        
        }

        public void FillModel(Dictionary<string,RoomInfo> model)
        {
            _model = model;
            
            ClearMatchItems();

            _matchItems = CreateMatches(model);
        }

        private List<MatchItemController> CreateMatches(Dictionary<string, RoomInfo> matchesInfo)
        {
            // Returning null leaves _matchItems null, which ClearMatchItems accepts.
            if (matchesInfo == null || matchesInfo.Count == 0) return null;

            var items = new List<MatchItemController>(matchesInfo.Count);

            foreach (var match in matchesInfo.Values)
            {
                // Skips the room whose name equals the local player identifier and any full room:
                // of rooms A (local), B at 2 of 2 and C at 1 of 2, only C gets a row.
                if (match.Name == DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerIdentifier() || match.MaxPlayers == match.PlayerCount) continue;                    
                var item = Instantiate(_matchItemPrefab);
                item.ApplyModel(match);
                View.AddMatchItem(item);
                items.Add(item);
            }

            return items;
        }

        private List<MatchItemController> CreateMatches(int count, LobbyTabEnum lobbyType)
        {
            var items = new List<MatchItemController>(count);
            // Builds count rows from locally made PlayerData named like FakePlayer_Friend_1, with
            // a rank from Random.Range(1, 20), so 1 to 19, and the attack slug of the current
            // mission setting.
            for (var i = 1; i <= count; i++)
            {
                var item = Instantiate(_matchItemPrefab);

                PlayerData data = new PlayerData();
                data.Name = "FakePlayer_" + ((lobbyType == LobbyTabEnum.Friends) ? "Friend" : "All") + "_" + i;
                data.Rank = Random.Range(1, 20);
                data.AvatarId = 0;
                var settings = MonoSingleton<Mivezo.App.AppController>.Instance.Model.MissionSetting;
                data.AttackSlug = new PlayerDataSlug(settings.AttackSlug);
                item.ApplyModel(data.ToJson());
                View.AddMatchItem(item);
                items.Add(item);
            }
            return items;
        }

        private void ClearMatchItems()
        {
            if (_matchItems != null)
            {
                // DestroyImmediate removes the rows at once, so the scroll area's child count
                // drops back and new rows start again at the top instead of after rows lingering
                // until frame end.
                _matchItems.ForEach(m => { DestroyImmediate(m.gameObject); });
                _matchItems.Clear();
            }
        }
        
        private void OnTabClick(LobbyTabEnum tabType)
        {
            if (_currentTabId == (int) tabType) return;
            if (_currentTabId > -1)View.OnTabDisactivate((LobbyTabEnum) _currentTabId);
            _currentTabId = (int) tabType;
            View.OnTabActivate(tabType);
        }

        private void OnBtnYourFriendsClick()
        {
            ClearMatchItems();
            OnTabClick(LobbyTabEnum.Friends);
            
            _matchItems = CreateMatches(4, LobbyTabEnum.Friends);            
        }
        
        private void OnBtnAllPlayersClick()
        {        
            ClearMatchItems();
            OnTabClick(LobbyTabEnum.All);
            _matchItems = CreateMatches(_model);
        }
    }
}
