/*
 * Builds small test setups in the ScorchedSparks_1_2 level and checks three views that track Eli,
 * the local player: the smooth-follow camera, the minimap camera and the blaster reload indicator.
 * Components are added while their objects are inactive, and their private fields are set before
 * activation, so each one wakes with its fields already filled. Each test adds its objects in the
 * load callback, runs frames, then reads positions, enabled flags or colours.
 */
using Mivezo.Game.Units.Ally;
using Mivezo.UI.Game;
using Mivezo.UI.Game.Camera;
using UnityEngine;
using Xunit;

namespace Tests.Missions
{
    [Collection("Engine")]
    public class CameraTests
    {
        /// <summary>
        /// Makes Eli on the ally layer with the Player tag, a path finder and a view-area trigger
        /// on a child. His shot point and waypoint fields are set inside the callback.
        /// </summary>
        private static EliController Eli(Vector3 position, PlayerWaypoint waypoint)
        {
            return CombatScene.Unit<EliController>("Eli", position, "AllyLayer", e =>
            {
                e.gameObject.tag = "Player";
                e.gameObject.AddComponent<Mivezo.Game.Units.UnitPathFinder>();
                MissionLevel.Child(e.gameObject, "ViewArea", true).AddComponent<Mivezo.Game.Units.AreaTrigger.ViewAreaTrigger>();
                Scene.Set(e, "_shotPoint", MissionLevel.Child(e.gameObject, "ShotPoint", true).transform);
                Scene.Set(e, "_playerWaypoint", waypoint);
            });
        }

        private static PlayerWaypoint Waypoint(Vector3 position, out Renderer arrow, out Renderer sphere)
        {
            GameObject go = MissionWorld.Object("Waypoint");
            // Kept inactive until both renderer fields are set, so PlayerWaypoint wakes with
            // _arrow and _sphere already filled.
            go.SetActive(false);
            go.transform.position = position;
            PlayerWaypoint waypoint = go.AddComponent<PlayerWaypoint>();
            arrow = MissionLevel.Child(go, "Arrow", true).AddComponent<Renderer>();
            sphere = MissionLevel.Child(go, "Sphere", true).AddComponent<Renderer>();
            Scene.Set(waypoint, "_arrow", arrow);
            Scene.Set(waypoint, "_sphere", sphere);
            go.SetActive(true);
            return waypoint;
        }

        [Fact]
        public void TheCamera_FollowsTheLocalPlayerAtItsOffset_AndTheWaypointHidesDuringACutScene()
        {
            Renderer arrow = null;
            Renderer sphere = null;
            EliController eli = null;
            CameraSmoothFollow follow = null;
            MissionLevel level = MissionLevel.Load<Mivezo.Scene.Game.ScorchedSparks_1_2>(l =>
            {
                GameObject cameraObject = MissionWorld.Object("GameCamera");
                // Inactive while the follow script is added and given its offset, so the script
                // wakes with cameraOffset already at (0, 10, -8).
                cameraObject.SetActive(false);
                cameraObject.AddComponent<UnityEngine.Camera>();
                follow = cameraObject.AddComponent<CameraSmoothFollow>();
                follow.cameraOffset = new Vector3(0f, 10f, -8f);
                cameraObject.SetActive(true);
                PlayerWaypoint waypoint = Waypoint(new Vector3(4f, 0f, 6f), out arrow, out sphere);
                eli = Eli(new Vector3(4f, 0f, 6f), waypoint);
            });
            // 150 frames at the default 0.1 s step give the smoothing time to settle on Eli.
            level.Frames(150);
            Vector3 camera = follow.transform.position;
            // Eli stands at (4, 0, 6), so adding the offset (0, 10, -8) gives (4, 10, -2), checked
            // to one decimal place.
            Assert.Equal(4f, camera.x, 1);
            Assert.Equal(-2f, camera.z, 1);
            Assert.Equal(10f, camera.y, 1);

            // Starting a cut scene disables both waypoint renderers. Ending it re-enables them,
            // though only the arrow is checked afterwards.
            level.Game.PlayCutScene(true);
            Assert.False(arrow.enabled);
            Assert.False(sphere.enabled);
            level.Game.PlayCutScene(false);
            Assert.True(arrow.enabled);
        }

        [Fact]
        public void TheMinimap_CentresOnThePlayer_KeptInsideItsZone()
        {
            MinimapCameraController minimap = null;
            MissionLevel level = MissionLevel.Load<Mivezo.Scene.Game.ScorchedSparks_1_2>(l =>
            {
                Renderer arrow;
                Renderer sphere;
                // Player and waypoint stand at x 45, five units inside the right edge of the
                // 100-wide zone that the assertions below treat as spanning x -50 to 50.
                Eli(new Vector3(45f, 0f, 3f), Waypoint(new Vector3(45f, 0f, 3f), out arrow, out sphere));
                BoxCollider zone = MissionWorld.Object("MapZone").AddComponent<BoxCollider>();
                zone.size = new Vector3(100f, 1f, 60f);
                GameObject cameraObject = MissionWorld.Object("MinimapCamera");
                cameraObject.SetActive(false);
                UnityEngine.Camera camera = cameraObject.AddComponent<UnityEngine.Camera>();
                camera.orthographic = true;
                camera.orthographicSize = 10f;
                // The orthographic camera sits 50 units up. Its controller is added while the
                // object is inactive, so _viewZone is set before the controller wakes.
                cameraObject.transform.position = new Vector3(0f, 50f, 0f);
                minimap = cameraObject.AddComponent<MinimapCameraController>();
                Scene.Set(minimap, "_viewZone", zone);
                cameraObject.SetActive(true);
            });
            level.Frames(60);
            Vector3 position = minimap.transform.position;
            // Half the visible width is orthographicSize times aspect. With an aspect of 1.6 that
            // is 16, so centring on x 45 would show up to x 61; the view is instead held at 50 -
            // 16 = 34.
            float halfWidth = 10f * minimap.GetComponent<UnityEngine.Camera>().aspect;
            // The player stands nearer the zone's edge than half the view: the view stops at the edge.
            Assert.Equal(50f - halfWidth, position.x, 1);
            // Depth is not clamped: z 3 plus the half height of 10 stays inside the zone's 60-unit
            // depth, so z follows the player exactly, while y stays at the 50 the camera was
            // placed at.
            Assert.Equal(3f, position.z, 1);
            Assert.Equal(50f, position.y, 1);
        }
    
        [Fact]
        public void TheBlasterIndicator_ShowsTheReloadAfterAShot_AndDimsTheButtonUntilItIsReady()
        {
            EliController eli = null;
            Component indicator = null;
            tk2dUIProgressBar progress = null;
            tk2dSprite button = null;
            MissionLevel level = MissionLevel.Load<Mivezo.Scene.Game.ScorchedSparks_1_2>(l =>
            {
                Renderer arrow;
                Renderer sphere;
                eli = Eli(Vector3.zero, Waypoint(Vector3.zero, out arrow, out sphere));
                GameObject go = MissionWorld.Object("BlasterIndicator");
                go.SetActive(false);
                // The view and controller types are looked up by name in the assembly that holds
                // InGameView, and the lookup throws if either type is missing.
                Component view = go.AddComponent(typeof(InGameView).Assembly.GetType("Mivezo.UI.Game.BlasterIndicatorView", true));
                progress = MissionLevel.Child(go, "Progress", false).AddComponent<tk2dUIProgressBar>();
                button = MissionLevel.Child(go, "Button", true).AddComponent<tk2dSprite>();
                Scene.Set(view, "_calldownProgress", progress);
                Scene.Set(view, "_buttonElements", new tk2dBaseSprite[] { button });
                indicator = go.AddComponent(typeof(InGameView).Assembly.GetType("Mivezo.UI.Game.BlasterIndicatorController", true));
                go.SetActive(true);
            });
            level.Frames(2);
            Assert.False(progress.gameObject.activeSelf);

            // Reload time of the Flopper slug, read from Eli's model and used below as the
            // denominator.
            float callDown = ((Mivezo.Domain.Game.Units.Humanoid)eli.Model).GetSlug(Mivezo.Configuration.SlugType.Flopper).CallDown;
            // Moves NextFire ahead as a shot does, so NextFire - Time.time is the reload time
            // left.
            eli.UpdateNextFire();
            level.Frames(1);
            Assert.True(progress.gameObject.activeSelf);
            // Progress is the elapsed share of the reload. With a call-down of 2 s and 1.9 s left
            // it is 1 - 1.9 / 2 = 0.05, checked to three places. Meanwhile the button's alpha is
            // dimmed to about a third.
            Assert.Equal(1f - (eli.NextFire - Time.time) / callDown, progress.Value, 3);
            Assert.Equal(0.334f, button.color.a, 3);

            // 100 frames make 10 s at 0.1 s each. After that the bar is hidden again and the
            // button's alpha is back to 1.
            level.Frames(100);
            Assert.False(progress.gameObject.activeSelf);
            Assert.Equal(1f, button.color.a);
        }
    }
}
