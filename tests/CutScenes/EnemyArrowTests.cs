/*
 * Builds the parts of a level that the enemy arrow reads: Eli as the player, two enemies, a final
 * point, an objective, the arrow's marker and both cameras. It then steps frames as the objective
 * and the enemies change. EnemyArrowUI gets the objective, the marker, its list of units and the
 * final point through its private fields. Whether the arrow's renderer is enabled, and whether the
 * marker's local x is left or right of the centre, show where the arrow points.
 */
using System.Collections.Generic;
using Mivezo.App;
using Mivezo.Domain.Game.Mission;
using Mivezo.Game.Mission;
using Mivezo.Game.Units;
using Mivezo.Game.Units.Ally;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    /// <summary>
    /// The arrow at the screen's edge that leads the player to the enemies left once an objective is
    /// done (EnemyArrowUI and its OffScreenTarget marker), as a level holds them.
    /// </summary>
    [Collection("Engine")]
    public class EnemyArrowTests
    {
        [Fact]
        public void Arrow_PointsAtTheNearestEnemyOffTheScreen_ThenTheNext_ThenHidesOverTheFinalPointOnTheScreen()
        {
            CutSceneWorld.Start();
            AppController.Instance.Load();
            AppController.Instance.Model.MissionSetting.Mission = typeof(QuietLawn_2_1);
            new GameObject("GameController").AddComponent<GameController>();
            GameObject mainCamera = new GameObject("MainCamera");
            mainCamera.tag = "MainCamera";
            // The main camera stands above and behind the origin, so enemies 20 and 40 units to
            // the side are off its view while the final point ahead stays on it.
            mainCamera.transform.position = new Vector3(0f, 10f, -10f);
            mainCamera.AddComponent<Camera>();
            Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            uiCamera.orthographic = true;

            CombatScene.Unit<EliController>("Eli", Vector3.zero, "AllyLayer", eli => eli.gameObject.tag = "Player");
            // Both off the screen: the near one to the left, the far one to the right.
            UnitController near = CombatScene.Enemy("Near", new Vector3(-20f, 0f, 5f));
            UnitController far = CombatScene.Enemy("Far", new Vector3(40f, 0f, 5f));
            Transform finalPoint = new GameObject("FinalPoint").transform;
            finalPoint.position = new Vector3(0f, 0f, 20f);

            ObjectiveTarget objective = CutSceneWorld.Inactive<ObjectiveTarget>("ClearTheYard");
            CutSceneWorld.Set(objective, "_type", ObjectiveType.Auxiliary);
            CutSceneWorld.Set(objective, "_isActive", true);
            objective.gameObject.SetActive(true);

            OffScreenTarget marker = CutSceneWorld.Inactive<OffScreenTarget>("Arrow");
            marker.gameObject.AddComponent<MeshRenderer>().enabled = false;
            CutSceneWorld.Set(marker, "_cameraUI", uiCamera);
            marker.gameObject.SetActive(true);
            Renderer arrow = marker.GetComponent<Renderer>();

            EnemyArrowUI arrowUI = CutSceneWorld.Inactive<EnemyArrowUI>("EnemyArrowUI");
            CutSceneWorld.Set(arrowUI, "objectiveEnable", objective);
            CutSceneWorld.Set(arrowUI, "offScreenTarget", marker);
            // The list puts Far first, so pointing at Near first shows the arrow chooses by
            // distance, not by list order.
            CutSceneWorld.Set(arrowUI, "units", new List<UnitController> { far, near });
            CutSceneWorld.Set(arrowUI, "finalPoint", finalPoint);
            arrowUI.gameObject.SetActive(true);
            CutSceneWorld.Frames(2);
            // While the objective is not completed, the arrow stays hidden.
            Assert.False(arrow.enabled);

            objective.Completed = true;
            CutSceneWorld.Frames(1);
            Assert.True(arrow.enabled);
            Assert.True(marker.transform.localPosition.x < -4f);

            // Object.Destroy takes effect at the end of the frame, so two frames pass before each
            // check.
            Object.Destroy(near.gameObject);
            CutSceneWorld.Frames(2);
            Assert.True(arrow.enabled);
            Assert.True(marker.transform.localPosition.x > 4f);

            Object.Destroy(far.gameObject);
            CutSceneWorld.Frames(2);
            // With no enemies left, the arrow turns to the final point, which is on the screen, so
            // it hides.
            Assert.False(arrow.enabled);
        }
    }
}
