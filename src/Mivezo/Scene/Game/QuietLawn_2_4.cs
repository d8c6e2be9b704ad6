/*
 * Controller for 2_4_QuietLawn that reports the QUIET_LAWN_2_4 achievement through
 * GameServiceContext when it starts.
 */
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.Data;
using Mivezo.Data.Meta;
using Mivezo.Scene;

namespace Mivezo.Scene.Game
{
    [SceneName("2_4_QuietLawn")]
    public class QuietLawn_2_4 : MivezoSceneController
    {
        private void Start()
        {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportAchievment("ACHIEVEMENT_ID_QUIET_LAWN_2_4");
        }
    }
}
