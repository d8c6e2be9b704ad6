/*
 * Checks three level scripts, sending trigger messages directly with SendMessage and letting wave
 * events run. The projector trigger swaps the projector texture on a player's projector-shaded
 * materials as the player walks in, restores it as the player walks out, and ignores other tags.
 * The desert survival script activates and deactivates its object lists only once its configured
 * wave finishes. The 4-1 triggers activate or deactivate all of the level's ghosts when the player
 * enters them.
 */
using System.Collections.Generic;
using Mivezo.Game.Wave;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    [Collection("Engine")]
    public class LevelScriptTests
    {
        private const string ProjectorShader = "Mobile/Diffuse_projector";

        private static Trigger_ProjectorEvent ProjectorTrigger(out ProjectorMaterialSetting projector)
        {
            projector = CutSceneWorld.Inactive<ProjectorMaterialSetting>("Projector");
            // The two textures are distinct objects, so Assert.Same can tell which one the
            // material holds after each step.
            projector._projTexture = new Texture2D(4, 4) { name = "Clouds" };
            projector._replaceProjTexture = new Texture2D(4, 4) { name = "Roof" };
            projector.gameObject.SetActive(true);
            Trigger_ProjectorEvent trigger = CutSceneWorld.Inactive<Trigger_ProjectorEvent>("ProjectorTrigger");
            // The trigger reaches the projector through its private _TargetObject field.
            CutSceneWorld.Set(trigger, "_TargetObject", projector);
            trigger.gameObject.SetActive(true);
            return trigger;
        }

        private static Collider Walker(string tag, out Material body, out Material badge)
        {
            Collider walker = CutSceneWorld.Collider(tag);
            GameObject bodyObject = new GameObject("Body");
            bodyObject.transform.SetParent(walker.transform);
            // Only the body uses the projector shader; the badge's plain Mobile/Diffuse material
            // is expected to stay without _ProjTexture.
            body = CutSceneWorld.Material(ProjectorShader);
            bodyObject.AddComponent<MeshRenderer>().material = body;
            GameObject badgeObject = new GameObject("Badge");
            badgeObject.transform.SetParent(walker.transform);
            badge = CutSceneWorld.Material("Mobile/Diffuse");
            badgeObject.AddComponent<MeshRenderer>().material = badge;
            return walker;
        }

        [Fact]
        public void ProjectorEvent_PlayerWalksIn_GetsTheReplacementTexture_AndWalksOut_GetsTheDefaultBack()
        {
            CutSceneWorld.Start();
            ProjectorMaterialSetting projector;
            Trigger_ProjectorEvent trigger = ProjectorTrigger(out projector);
            Material body;
            Material badge;
            Collider player = Walker("Player", out body, out badge);
            // One frame lets the components start before any trigger message arrives.
            CutSceneWorld.Frames(1);

            // SendMessage calls OnTriggerEnter directly with the collider, so no physics contact
            // is needed.
            trigger.gameObject.SendMessage("OnTriggerEnter", player);
            Assert.Same(projector._replaceProjTexture, body.GetTexture("_ProjTexture"));
            Assert.Null(badge.GetTexture("_ProjTexture"));

            trigger.gameObject.SendMessage("OnTriggerExit", player);
            Assert.Same(projector._projTexture, body.GetTexture("_ProjTexture"));
        }

        [Fact]
        public void ProjectorEvent_OthersThanThePlayer_ChangeNothing()
        {
            CutSceneWorld.Start();
            ProjectorMaterialSetting projector;
            Trigger_ProjectorEvent trigger = ProjectorTrigger(out projector);
            Material body;
            Material badge;
            Collider enemy = Walker("Enemy", out body, out badge);
            CutSceneWorld.Frames(1);

            trigger.gameObject.SendMessage("OnTriggerEnter", enemy);
            // An Enemy walking in leaves the body material's _ProjTexture unset, as it was when
            // the material was created.
            Assert.Null(body.GetTexture("_ProjTexture"));
        }

        [Fact]
        public void DesertSurvivalScript_SwapsItsObjects_WhenItsWaveIsBeaten_AndNotBefore()
        {
            CutSceneWorld.Start();
            SurvivalWaveController waves = CutSceneWorld.Inactive<SurvivalWaveController>("Waves");
            // A single setting with no units and no delay, so a wave finishes within a few frames.
            CutSceneWorld.Set(waves, "_survivalWaves", new[] { new WaveSettings { delay = 0f, units = new GameObject[0] } });
            List<int> finished = new List<int>();
            // Counts finished waves through the controller's event; the loops below wait on this
            // count.
            waves.OnWaveFinishedEvent += finished.Add;
            GameObject bridge = new GameObject("Bridge");
            bridge.SetActive(false);
            GameObject rocks = new GameObject("Rocks");
            DesertSurvival_1_SceneScript script = CutSceneWorld.Inactive<DesertSurvival_1_SceneScript>("SceneScript");
            CutSceneWorld.Set(script, "survivalWaveController", waves);
            // The swap is due when wave 2 finishes, so nothing may have changed after the first
            // finish.
            script.waveFinish = 2;
            // Each array has a null slot, and the checks after the second wave need the script to
            // get past those slots.
            script.enableObject = new[] { bridge, null };
            script.disableObject = new[] { null, rocks };
            waves.gameObject.SetActive(true);
            script.gameObject.SetActive(true);

            // Runs at most 20 frames and stops as soon as the first wave has finished. The same
            // single setting must also serve for the second finish.
            for (int i = 0; i < 20 && finished.Count < 1; i++)
            {
                CutSceneWorld.Frames(1);
            }
            Assert.False(bridge.activeSelf);
            Assert.True(rocks.activeSelf);

            for (int i = 0; i < 20 && finished.Count < 2; i++)
            {
                CutSceneWorld.Frames(1);
            }
            Assert.True(bridge.activeSelf);
            Assert.False(rocks.activeSelf);
        }

        // Level 4-1's ghosts, and its two triggers on the path: one lets them out, one puts them away.
        private static Deadweed_4_1_Trigger GhostTrigger(Mivezo.Scene.Game.Deadweed_4_1 level, Deadweed_4_1_Trigger.Action action)
        {
            // The action is part of the name, so the two triggers' objects have different names.
            Deadweed_4_1_Trigger trigger = CutSceneWorld.Inactive<Deadweed_4_1_Trigger>("GhostTrigger_" + action);
            CutSceneWorld.Set(trigger, "deadweed_4_1", level);
            trigger.actionGhosts = action;
            trigger.gameObject.SetActive(true);
            return trigger;
        }

        [Fact]
        public void Deadweed_4_1_ThePlayerWalkingThroughItsTriggers_LetsTheGhostsOutAndPutsThemAway_OthersDoNothing()
        {
            CutSceneWorld.Start();
            GameObject[] ghosts = { new GameObject("Ghost0"), new GameObject("Ghost1") };
            foreach (GameObject ghost in ghosts)
            {
                ghost.SetActive(false);
            }
            Mivezo.Scene.Game.Deadweed_4_1 level = CutSceneWorld.Inactive<Mivezo.Scene.Game.Deadweed_4_1>("Deadweed_4_1");
            CutSceneWorld.Set(level, "_mobs", ghosts);
            Deadweed_4_1_Trigger enable = GhostTrigger(level, Deadweed_4_1_Trigger.Action.enable);
            Deadweed_4_1_Trigger disable = GhostTrigger(level, Deadweed_4_1_Trigger.Action.disable);
            CutSceneWorld.Frames(1);

            enable.gameObject.SendMessage("OnTriggerEnter", CutSceneWorld.Collider("Enemy"));
            Assert.False(ghosts[0].activeSelf);

            // The player entering the enable trigger activates every ghost in the level's _mobs,
            // here both of them.
            enable.gameObject.SendMessage("OnTriggerEnter", CutSceneWorld.Collider("Player"));
            Assert.True(ghosts[0].activeSelf);
            Assert.True(ghosts[1].activeSelf);

            disable.gameObject.SendMessage("OnTriggerEnter", CutSceneWorld.Collider("Player"));
            Assert.False(ghosts[0].activeSelf);
            Assert.False(ghosts[1].activeSelf);
        }
    }
}
