/*
 * Runs the Train_6_1 level script against objects built as its scene would hold them: the train,
 * stoppers, two enemy groups, view areas, an animated crane and barrel, an explosion spot and an
 * objective target. The scripted load hands the callback the script so its fields can be set.
 * Frames are then stepped, and at each stage the test checks the train's position, the enemies'
 * movement flags, the crane's current clip and the barrel's state.
 */
using System.Linq;
using GooglePlayGames;
using Mivezo.Domain.Game.Mission;
using Mivezo.Game.Environment;
using Mivezo.Game.Mission;
using Mivezo.Game.Units.Enemy;
using Mivezo.Scene.Game;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    [Collection("Engine")]
    public class TrainLevelTests
    {
        /// <summary>
        /// Builds an enemy with its behavior data; the script's holding and releasing of the enemy
        /// is read through the holder's CanMove flag.
        /// </summary>
        private static GameObject Mob(string name)
        {
            GameObject mob = MissionWorld.Object(name);
            mob.SetActive(false);
            mob.AddComponent<SentinelController>();
            mob.AddComponent<BehaviorDataHolder>();
            mob.SetActive(true);
            return mob;
        }

        /// <summary>
        /// An Animation holding empty clips under the given names, so they can be played by name
        /// and the test can read which clip is current.
        /// </summary>
        private static Animation Animated(string name, params string[] clips)
        {
            Animation animation = MissionWorld.Object(name).AddComponent<Animation>();
            foreach (string clip in clips)
            {
                animation.AddClip(new AnimationClip { name = clip }, clip);
            }
            return animation;
        }

        [Fact]
        public void Train61_TheLevelsScript_HoldsTheEnemiesUntilTheCraneComesDown_AndMovesOnWhenGroupZeroIsBeaten()
        {
            GameObject train = null;
            GameObject stopper = null;
            GameObject[] group0 = null;
            SphereCollider view0 = null;
            Animation crane = null;
            GameObject barrel = null;
            GameObject explosion = null;
            ObjectiveTarget defeated = null;
            MissionLevel level = MissionLevel.LoadScripted<Train_6_1>((l, scene) =>
            {
                train = MissionWorld.Object("Train");
                train.transform.localPosition = new Vector3(3, 1, 0);
                stopper = MissionWorld.Object("Stopper0");
                group0 = new[] { Mob("Guard"), Mob("Sentinel1"), Mob("Sentinel2") };
                view0 = MissionWorld.Object("ViewArea0").AddComponent<SphereCollider>();
                crane = Animated("Crane", "Idle_not_lowered", "lowering", "turn");
                Animation barrelAnimation = Animated("Barrel", "BarrelAnimation");
                barrel = barrelAnimation.gameObject;
                barrel.SetActive(false);
                barrel.AddComponent<ExplosionEnvironmentController>();
                // The barrel's layer list is set empty while it is inactive, before it is switched
                // on.
                Scene.Set(barrel.GetComponent<ExplosionEnvironmentController>(), "_layers", new string[0]);
                barrel.SetActive(true);
                explosion = MissionWorld.Object("ExplosionSpot");
                explosion.SetActive(false);
                defeated = MissionWorld.Inactive<ObjectiveTarget>("Group0Defeated");
                Scene.Set(defeated, "_type", ObjectiveType.Auxiliary);
                Scene.Set(defeated, "_isActive", true);
                defeated.gameObject.SetActive(true);

                scene.train = train;
                scene.stopper0 = stopper;
                scene.mobsGroup0 = group0;
                scene.mobsGroup1 = new[] { Mob("Raider") };
                scene.crane = crane.gameObject;
                scene.barrel = barrel;
                scene.explosionSpot = explosion;
                scene.group1 = MissionWorld.Object("Group1");
                scene.stopper1 = MissionWorld.Object("Stopper1");
                Scene.Set(scene, "enemyGroup0_Defeted", defeated);
                Scene.Set(scene, "viewAreaGroup0", new[] { view0 });
                Scene.Set(scene, "viewAreaGroup1", new SphereCollider[0]);
            });
            // The first frame places the train at z = -45, stops all of group 0 from moving, idles
            // the crane and records the level's achievement key.
            level.Frames(1);
            Assert.Equal(new Vector3(3, 1, -45), train.transform.localPosition);
            Assert.All(group0, mob => Assert.False(mob.GetComponent<BehaviorDataHolder>().CanMove));
            Assert.Equal("Idle_not_lowered", crane.clip.name);
            Assert.Contains("ACHIEVEMENT_ID_TRAIN_6_1", PlayGamesHost.Achievements.Keys);

            // The trigger on the track sends the train on with the crane's action.
            Object.FindObjectOfType<Train_6_1>().MoveTrain(20f, 2f, "action0");
            // Twenty-one frames bring the train to z = 20 and widen group 0's view area to 30,
            // while the crane still idles.
            level.Frames(21);
            Assert.Equal(20f, train.transform.localPosition.z, 3);
            Assert.Equal(30f, view0.radius);
            Assert.Equal("Idle_not_lowered", crane.clip.name);
            // The crane starts lowering only later, and some frames after that the other two of
            // group 0 may move.
            level.Frames(25);
            Assert.Equal("lowering", crane.clip.name);
            level.Frames(11);
            // The first of the group is never let go by the script.
            Assert.Equal(new[] { false, true, true }, group0.Select(mob => mob.GetComponent<BehaviorDataHolder>().CanMove));

            // Marking the group's objective done moves the level on: the stopper goes, the crane
            // turns, the train runs on to z = 87, the explosion shows and the barrel dies. After
            // 110 more frames the train stands at z = 50.
            defeated.Completed = true;
            level.Frames(10);
            Assert.False(stopper.activeSelf);
            Assert.Equal("turn", crane.clip.name);
            Assert.Equal(87f, train.transform.localPosition.z, 3);
            Assert.True(explosion.activeSelf);
            Assert.True(barrel.GetComponent<ExplosionEnvironmentController>().Model.IsDead());
            level.Frames(110);
            Assert.Equal(50f, train.transform.localPosition.z, 3);
        }
    }
}
