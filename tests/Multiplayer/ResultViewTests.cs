/*
 * Checks the duel's result screens. ResultView builds a win, lose or draw view with every field
 * the map's scene would set, and DuelMap.Open passes it to the map as it opens. Each test starts
 * at rank 4 and ends the duel one way. It then reads the view the duel shows, the rank, the gold
 * text of the statistics panel and the analytics events.
 */
using System.Linq;
using Mivezo.App;
using Mivezo.Multiplayer;
using Mivezo.UI.Multiplayer;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    /// <summary>
    /// Shares the "Engine" collection, so it never runs in parallel with the other engine tests.
    /// </summary>
    [Collection("Engine")]
    public class ResultViewTests
    {
        /// <summary>
        /// Opened by each test, and read by Shown through its Duel.
        /// </summary>
        private DuelMap _map;

        // A result screen as the map's scene holds it: rank and name texts, buttons, the rewards panel.
        internal static GameObject ResultView(DuelResult result)
        {
            // Won gives the win view and Lost the lose view, while any other result gives the draw
            // view. Each is created inactive so its fields are filled before it wakes.
            ResultMultiplayerView view = result == DuelResult.Won ? MultiplayerHost.Inactive<ResultMultiplayerWinView>("ResultWin")
                : result == DuelResult.Lost ? (ResultMultiplayerView)MultiplayerHost.Inactive<ResultMultiplayerLoseView>("ResultLose")
                : MultiplayerHost.Inactive<ResultMultiplayerDrawView>("ResultDraw");
            view._playerNickname = MultiplayerHost.Child<TextMesh>(view, "PlayerName");
            view._rivalNickname = MultiplayerHost.Child<TextMesh>(view, "RivalName");
            view._playerCurRank = MultiplayerHost.Child<TextMesh>(view, "PlayerRank");
            view._playerRivalCurRank = MultiplayerHost.Child<TextMesh>(view, "RivalRank");
            view._playerTextRank = MultiplayerHost.Child<TextMesh>(view, "RankChange");
            view._btnNext = MultiplayerHost.Child<tk2dButton>(view, "BtnNext");
            view._btnShareVideo = MultiplayerHost.ChildObject(view, "BtnShareVideo");
            view._btnFbShare = MultiplayerHost.ChildObject(view, "BtnFbShare");
            view._btnLeaderBoard = MultiplayerHost.ChildObject(view, "BtnLeaderboard");
            // Takes the "Tv" object and the "Buttons" object, in that order.
            view._btns = new ResultMultiplayerView.ChangePlatformObjects(MultiplayerHost.ChildObject(view, "Tv"), MultiplayerHost.ChildObject(view, "Buttons"));
            view._commonRewards = new MissionRewards();
            // The gold and gems texts are private fields, so they are set by name. The controller
            // is added to the same object only after they are set.
            MultiplayerStatisticsView statistics = MultiplayerHost.Child<MultiplayerStatisticsView>(view, "Statistics");
            MultiplayerHost.Set(statistics, "_totalBonusGold", MultiplayerHost.Child<TextMesh>(statistics, "Gold"));
            MultiplayerHost.Set(statistics, "_totalBonusGems", MultiplayerHost.Child<TextMesh>(statistics, "Gems"));
            view._statisticController = statistics.gameObject.AddComponent<MultiplayerStatisticsController>();
            return view.gameObject;
        }

        private ResultMultiplayerView Shown(DuelResult result)
        {
            // Maps a result to the duel's field with the same choice ResultView makes: _winView,
            // _loseView, or _drawView for anything else.
            return MultiplayerHost.Get<GameObject>(_map.Duel, result == DuelResult.Won ? "_winView" : result == DuelResult.Lost ? "_loseView" : "_drawView")
                .GetComponent<ResultMultiplayerView>();
        }

        private static string Gold(ResultMultiplayerView view)
        {
            // Read through the controller's View, which is the statistics view built in
            // ResultView.
            return MultiplayerHost.Get<TextMesh>(view._statisticController.View, "_totalBonusGold").text;
        }

        [Fact]
        public void AWin_ShowsTheWinView_RaisesTheRank_ShowsTheRewards_AndIsCounted()
        {
            // Frames run at 0.1 seconds, so the other tests' 11 frames pass their setting of 1
            // while one frame stays far within 60. Here only the foe's health reaching 0 ends the
            // duel.
            _map = DuelMap.Open(60f, ResultView);
            _map.Model.DuelSetting.Rank = 4;

            _map.FoeHealth(0f);
            MultiplayerHost.Frames(1);

            ResultMultiplayerView view = Shown(DuelResult.Won);
            Assert.True(view.gameObject.activeSelf);
            // A win raises rank 4 to 5. The rank-change text starts with the old rank, "4 ", and
            // the gold reward is +150.
            Assert.Equal(5, _map.Model.DuelSetting.Rank);
            Assert.Equal("5", view._playerCurRank.text);
            Assert.StartsWith("4 ", view._playerTextRank.text);
            Assert.Equal("+150", Gold(view));
            Assert.Contains(AnalyticsHost.Events, e => e.Parameters.Values.Contains("MultiplayerWon"));
        }

        [Fact]
        public void ALoss_LowersTheRank_AndShowsTheFailRewards()
        {
            _map = DuelMap.Open(1f, ResultView);
            _map.Model.DuelSetting.Rank = 4;
            // With the Eli health at 10 when the time runs out the duel is lost, while at 100 the
            // next test's duel is a draw.
            _map.Game.Model.Eli.Health = 10f;
            MultiplayerHost.Frames(11);

            ResultMultiplayerView view = Shown(DuelResult.Lost);
            Assert.True(view.gameObject.activeSelf);
            // A loss lowers rank 4 to 3. The fail reward is +40 gold, the same as a draw, and the
            // event is spelled "MultiplayerLoose".
            Assert.Equal(3, _map.Model.DuelSetting.Rank);
            Assert.Equal("3", view._playerCurRank.text);
            Assert.Equal("+40", Gold(view));
            Assert.Contains(AnalyticsHost.Events, e => e.Parameters.Values.Contains("MultiplayerLoose"));
        }

        [Fact]
        public void ADraw_KeepsTheRank_AndShowsTheFailRewards()
        {
            _map = DuelMap.Open(1f, ResultView);
            _map.Model.DuelSetting.Rank = 4;
            _map.Game.Model.Eli.Health = 100f;
            MultiplayerHost.Frames(11);

            ResultMultiplayerView view = Shown(DuelResult.Draw);
            Assert.True(view.gameObject.activeSelf);
            // A draw leaves rank 4 unchanged.
            Assert.Equal(4, _map.Model.DuelSetting.Rank);
            Assert.Equal("+40", Gold(view));
        }
    }
}
