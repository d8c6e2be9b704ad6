/*
 * Builds an ally Humanoid from the configuration level for the controller's type and level, and
 * returns it through the ref parameter.
 */
using Mivezo.Domain.Game.Units;
using Mivezo.Configuration;
using CytaVan.Core;
using Mivezo.Game.Units.Ally.Assistant;

namespace Mivezo.Game.Units.ConfigStrategy
{
    /// <summary>
    /// Follower config strategy.
    /// </summary>
    public class FollowerConfigStrategy : IUnitConfigStrategy<Humanoid>
    {
        private FollowerController _controller;

        public FollowerConfigStrategy(FollowerController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="model">Model.</param>
        public void LoadConfiguration(ref Humanoid model)
        {
            HumanoidLevels alliesConfig;
            GameConfiguration config = MonoSingleton<GameConfiguration>.Instance;
            alliesConfig = config.UnitConfigurationManager.GetAlliesConfigurationLevel(_controller.Type, _controller.Level);

            model = new Humanoid(alliesConfig);   
            // Armor comes from the type and level named in that configuration. Unlike the enemy
            // strategy, this method attaches no blaster and reads no prefab health values.
            model.SetArmor(config.ArmorConfigManager.GetArmorParams(alliesConfig.ArmorType, alliesConfig.ArmorLevel));
            // Pushes the configured MaxHealth to the controller.
            _controller.SetMaxHealth(model.MaxHealth);
        }
    }
}
