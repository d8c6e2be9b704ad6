/*
 * Checks CameraFade's cover by reading the alpha of its private overlay color, where 1 is covered
 * and 0 is clear, while CutSceneWorld steps 0.1 s frames. One test goes through the tutor house
 * cut scene's camera swap, the other through StartFade and StopFade directly.
 */
using CytaVan.UI.Camera;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    [Collection("Engine")]
    public class CameraFadeTests
    {
        private static float Cover(CameraFade fade)
        {
            return CutSceneWorld.Get<Color>(fade, "_overlayColor").a;
        }

        [Fact]
        public void TutorHouseCutScene_ShowsOnlyItsCamera_BlackAtFirst_ThenClears()
        {
            CutSceneWorld.Start();
            GameObject mainCamera = new GameObject("MainCamera");
            GameObject uiCameras = new GameObject("Cameras_UI");
            GameObject cutSceneCamera = new GameObject("Cutscene_Camera");
            // The cut scene camera starts inactive, so its being active after one frame comes from
            // the script.
            cutSceneCamera.SetActive(false);
            CameraFade fade = cutSceneCamera.AddComponent<CameraFade>();
            ShaneTutor_CutScene_Script script = CutSceneWorld.Inactive<ShaneTutor_CutScene_Script>("CutScene");
            script.MainCamera = mainCamera;
            script.Cameras_UI = uiCameras;
            script.Cutscene_Camera = cutSceneCamera;
            script.gameObject.SetActive(true);

            CutSceneWorld.Frames(1);
            Assert.False(mainCamera.activeSelf);
            Assert.False(uiCameras.activeSelf);
            Assert.True(cutSceneCamera.activeSelf);
            Assert.Equal(1f, Cover(fade));

            // Covered for the fade-in (0.1 s) and the hold (1 s), then clearing over 1 s.
            CutSceneWorld.Frames(10);
            Assert.Equal(1f, Cover(fade));
            CutSceneWorld.Frames(5);
            Assert.InRange(Cover(fade), 0.3f, 0.7f);
            CutSceneWorld.Frames(6);
            Assert.Equal(0f, Cover(fade));
        }

        [Fact]
        public void Fade_FromClear_CoversOverItsFadeIn_AndStopClearsAtOnce()
        {
            CutSceneWorld.Start();
            CameraFade fade = new GameObject("MainCamera").AddComponent<CameraFade>();
            // Starting from a clear color, the cover is 0 at once, about half after 5 frames (0.5
            // s) and full after 11.
            fade.StartFade(new Color(0f, 0f, 0f, 0f), 1f, 0.5f, 2f);
            Assert.Equal(0f, Cover(fade));
            CutSceneWorld.Frames(5);
            Assert.InRange(Cover(fade), 0.4f, 0.6f);
            CutSceneWorld.Frames(6);
            Assert.Equal(1f, Cover(fade));

            fade.StopFade();
            CutSceneWorld.Frames(1);
            Assert.Equal(0f, Cover(fade));
        }
    }
}
