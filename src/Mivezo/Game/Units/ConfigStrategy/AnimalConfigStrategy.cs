/*
 * Builds an Animal model from the configuration level matching the controller's animal type and
 * level, and replaces the caller's model through the ref parameter.
 */
using Mivezo.Domain.Game.Units;
using Mivezo.Configuration;
using CytaVan.Core;
using Mivezo.Game.Units.Animals;

namespace Mivezo.Game.Units.ConfigStrategy
{
    /// <summary>
	/// Animal config strategy.
	/// </summary>
    public class AnimalConfigStrategy : IUnitConfigStrategy<Animal>
    {
        private AnimalController _controller;

        public AnimalConfigStrategy(AnimalController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="model">Model.</param>
        public void LoadConfiguration(ref Animal model)
        {
            AnimalLevels animalConfig;
            GameConfiguration config = MonoSingleton<GameConfiguration>.Instance;
            animalConfig = config.UnitConfigurationManager.GetAnimalsConfigurationLevel(_controller.mAnimalType, _controller.Level);

            model   = new Animal(animalConfig);   
            // When the prefab's values are used instead of the defaults, the controller's
            // MaxHealth overrides the configured one and that amount is added as health.
            if (!_controller.UseDefaultConfig)
            {
                model.MaxHealth = _controller.MaxHealth;
                model.AddHealth(model.MaxHealth, true);
            }
            // Runs on both paths, so the controller ends up with the model's final MaxHealth.
            _controller.SetMaxHealth(model.MaxHealth);
        }
    }
}
