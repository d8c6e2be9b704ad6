/*
 * Controller for 2_5_QuietLawn that reports the QUIET_LAWN_2_5 achievement through
 * GameServiceContext when it starts.
 */
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.Data;
using Mivezo.Data.Meta;
using Mivezo.Scene;

namespace Mivezo.Scene.Game
{
    [SceneName("2_5_QuietLawn")]
    public class QuietLawn_2_5 : MivezoSceneController
    {
        private void Start()
        {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportAchievment("ACHIEVEMENT_ID_QUIET_LAWN_2_5");
        }
    }
}
