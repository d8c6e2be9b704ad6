/*
 * Runs the wave spawners frame by frame in a started mission world and checks when each wave's
 * units appear, when a wave counts as finished, and what the mission statistics record. Spawner
 * builds an inactive spawner, writes the wave list into its private field, and subscribes two
 * recording lists to its born and finished events before activating it. The tests kill recorded
 * enemies through KillAlive, advance frames, and read the lists.
 */
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Wave;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    /// <summary>
    /// Shares an xUnit collection with the other engine tests, so they run one after another rather
    /// than in parallel on the same engine.
    /// </summary>
    [Collection("Engine")]
    public class WaveTests
    {
        /// <summary>
        /// Every unit reported born, in report order; tests index it to pick a wave's units.
        /// </summary>
        private readonly List<UnitController> _born = new List<UnitController>();
        /// <summary>
        /// Wave numbers from the finished event; the tests expect 1 for the first wave and 2 for
        /// the second.
        /// </summary>
        private readonly List<int> _finished = new List<int>();

        private T Spawner<T>(params WaveSettings[] waves) where T : WaveController
        {
            // The mission's game controller, whose level the enemies' configuration reads.
            MissionWorld.Object("GameController").AddComponent<GameController>();
            // Created inactive so the wave list and both handlers are in place before activation
            // starts spawning.
            T spawner = MissionWorld.Inactive<T>("Waves");
            // The survival spawner keeps its waves under a different private field name than the
            // plain one.
            Scene.Set(spawner, typeof(T) == typeof(SurvivalWaveController) ? "_survivalWaves" : "_waves", waves);
            spawner.OnUnitBornEvent += _born.Add;
            spawner.OnWaveFinishedEvent += _finished.Add;
            spawner.gameObject.SetActive(true);
            return spawner;
        }

        private static WaveSettings Wave(float delay, params GameObject[] units)
        {
            return new WaveSettings { delay = delay, units = units };
        }

        private void KillAlive()
        {
            // Only living test enemies are killed; units of other types are skipped.
            foreach (TestEnemy enemy in _born.OfType<TestEnemy>().Where(e => !e.Model.IsDead()))
            {
                enemy.Kill();
            }
        }

        [Fact]
        public void Waves_ComeInOrder_EachAfterTheOneBeforeIsBeatenAndItsDelay()
        {
            MissionWorld.Start();
            GameObject scout = TestEnemy.Prefab("Scout");
            GameObject brute = TestEnemy.Prefab("Brute");
            WaveController waves = Spawner<WaveController>(Wave(0f, scout, scout), Wave(1f, brute));
            MissionWorld.Frames(2);
            Assert.Equal(new[] { "Scout(Clone)", "Scout(Clone)" }, _born.Select(u => u.name));
            Assert.False(waves.IsAllWaveFinish);

            ((TestEnemy)_born[0]).Kill();
            // One of two scouts killed: after 20 frames nobody new is born, so a wave is not
            // beaten while any unit lives.
            MissionWorld.Frames(20);
            Assert.Equal(2, _born.Count);

            KillAlive();
            MissionWorld.Frames(5);
            // Both scouts dead: wave 1 is finished, but its follower's one-second delay still
            // holds the brute back.
            Assert.Equal(new[] { 1 }, _finished);
            Assert.Equal(2, _born.Count);
            MissionWorld.Frames(10);
            Assert.Equal("Brute(Clone)", _born[2].name);
            Assert.False(waves.IsAllWaveFinish);

            KillAlive();
            MissionWorld.Frames(1);
            Assert.Equal(new[] { 1, 2 }, _finished);
            Assert.True(waves.IsAllWaveFinish);
            // Two scouts plus the brute make three kills.
            Assert.Equal(3, MonoSingleton<MissionStatisticsController>.Instance.Model.KilledEnemyCount);
        }

        [Fact]
        public void SurvivalWaves_NeverEnd_EachRoundBringsMore_AndTheStatisticsCountThem()
        {
            MissionWorld.Start();
            GameObject scout = TestEnemy.Prefab("Scout");
            GameObject brute = TestEnemy.Prefab("Brute");
            SurvivalWaveController waves = Spawner<SurvivalWaveController>(Wave(0f, scout), Wave(0f, brute));
            int[] sizes = new int[5];
            MissionWorld.Frames(1);
            int before = 0;
            for (int wave = 0; wave < sizes.Length; wave++)
            {
                // A beaten wave is followed by the next in the same frame, as it has no delay.
                sizes[wave] = _born.Count - before;
                before = _born.Count;
                KillAlive();
                MissionWorld.Frames(1);
            }
            // The two waves alternate and each full pass adds one unit per wave: scout 1, brute 1,
            // scouts 2, brutes 2, scouts 3, which is nine units and nine kills over five waves.
            Assert.Equal(new[] { 1, 1, 2, 2, 3 }, sizes);
            Assert.Equal(new[] { "Scout(Clone)", "Brute(Clone)", "Scout(Clone)", "Scout(Clone)" }, _born.Take(4).Select(u => u.name));
            Assert.False(waves.IsAllWaveFinish);
            Assert.Equal(5, MonoSingleton<MissionStatisticsController>.Instance.Model.WaveCount);
            Assert.Equal(9, MonoSingleton<MissionStatisticsController>.Instance.Model.KilledEnemyCount);
        }
    }
}
