/*
 * Controller for 2_2_QuietLawn. It reports the QUIET_LAWN_2_2 achievement on Start and finds the
 * EliController once the scene loads. On every OnUpdate it then sets Eli's CanAttack to false, so
 * Eli cannot attack while this scene runs.
 */
using CytaVan.Core;
using CytaVan.Scene;
using Mivezo.Data;
using Mivezo.Data.Meta;
using Mivezo.Game.Units.Ally;
using Mivezo.Scene;
using UnityEngine;


namespace Mivezo.Scene.Game
{
    [SceneName("2_2_QuietLawn")]
    public class QuietLawn_2_2 : MivezoSceneController
    {
        private EliController _eliController;

        private void Start()
        {
            DonDestroyMonoSingleton<GameServiceContext>.Instance.ReportAchievment("ACHIEVEMENT_ID_QUIET_LAWN_2_2");
        }

        protected override void OnLoad()
        {
            base.OnLoad();
            _eliController = FindObjectOfType<EliController>();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_eliController != null)
            {
                _eliController.CanAttack = false;
            }
        }

    }
}
