/*
 * Checks the tutorial hint component: a keyed hint is placed at a target's position plus an
 * offset, the touch or remote hint is shown according to the input the R key switches to, and
 * after DisableHelp neither hint comes back on an input switch.
 */
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, since they share one engine world.
    /// </summary>
    [Collection("Engine")]
    public class HintTests
    {
        private static GameObject Hint(string name)
        {
            GameObject hint = new GameObject(name);
            hint.transform.localScale = new Vector3(2f, 2f, 1f);
            new GameObject("Arrow").transform.SetParent(hint.transform);
            return hint;
        }

        // The tutorial's hints: for the touch screen and for the remote, the same keys each.
        private static TutorHelpInput Help(out GameObject touchMove, out GameObject remoteMove)
        {
            touchMove = Hint("TouchMove");
            remoteMove = Hint("RemoteMove");
            // Both help tables are filled while the component is inactive, and it is activated
            // last, so its enable-time code already has them.
            TutorHelpInput help = CutSceneWorld.Inactive<TutorHelpInput>("Help");
            help.touchHelp = new TutorHelpInput.TouchHelp
            {
                Helps = new[] { new TutorHelpInput.TouchHelp.helpCell { key = "move", Object = touchMove } }
            };
            help.appleTV_pultHelp = new TutorHelpInput.AppleTV_PultHelp
            {
                Helps = new[] { new TutorHelpInput.AppleTV_PultHelp.helpCell { key = "move", Object = remoteMove } }
            };
            help.gameObject.SetActive(true);
            return help;
        }

        [Fact]
        public void Hint_ShowsAtItsPoint_AndFollowsTheInputSwitch_UntilDisabled()
        {
            CutSceneWorld.Start();
            GameObject touchMove, remoteMove;
            TutorHelpInput help = Help(out touchMove, out remoteMove);
            Assert.False(touchMove.activeSelf);
            Transform stick = new GameObject("Stick").transform;
            stick.position = new Vector3(1f, 2f, 0f);

            // The stick at (1,2,0) plus the offset (0,1,0) puts the hint at (1,3,0), for the
            // remote hint as well after the switch.
            help.ShowHelp("move", stick, new Vector3(0f, 1f, 0f));
            Assert.True(touchMove.activeSelf);
            Assert.Equal(new Vector3(1f, 3f, 0f), touchMove.transform.position);

            EngineHost.PressKey(KeyCode.R);
            CutSceneWorld.Frames(1);
            EngineHost.ReleaseKey(KeyCode.R);
            Assert.False(touchMove.activeSelf);
            Assert.True(remoteMove.activeSelf);
            Assert.Equal(new Vector3(1f, 3f, 0f), remoteMove.transform.position);

            // After DisableHelp, the same R switch that just showed the remote hint must leave
            // both hints hidden.
            help.DisableHelp();
            EngineHost.PressKey(KeyCode.R);
            CutSceneWorld.Frames(1);
            EngineHost.ReleaseKey(KeyCode.R);
            Assert.False(touchMove.activeSelf);
            Assert.False(remoteMove.activeSelf);
        }
    }
}
