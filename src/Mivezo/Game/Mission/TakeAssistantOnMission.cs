/*
 * Decides the objective once, at start: it completes when the assistant chosen in the mission
 * settings has the configured ally type, and takes the failure path otherwise.
 */
namespace Mivezo.Game.Mission
{
    using UnityEngine;

    using Mivezo.App;
    using Mivezo.Domain.App;
    using Mivezo.Configuration;
    using Mivezo.Game.Mission;
    using CytaVan.Core;
    using Mivezo.Domain.App.Settings;

    internal class TakeAssistantOnMission : ObjectiveTarget
    {
        [SerializeField]
        private AllyType _assistantTyep;

        protected override void OnStart()
        {
            base.OnStart();

            var missionSetting = MonoSingleton<AppController>.Instance.Model.MissionSetting;

            if (missionSetting.Assistant.Type == this._assistantTyep)
            {
                this.Completed = true;
            }
            else
            {
                this.Completed = false;
            }
        }
    }
}
