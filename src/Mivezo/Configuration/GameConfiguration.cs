/*
 * Builds one manager per kind of game data when the singleton is created and hands each out
 * through a read-only property. OnCreate constructs every manager and at once calls its
 * Initialize. For the managers whose code is shown, Initialize loads a JSON text asset from
 * Resources and keeps the empty default data when the asset is missing. Until OnCreate has run,
 * every property returns null. Other code reaches the data through the singleton's Instance, as
 * ShopConfiguration does for ally prices.
 */
using CytaVan.Core;
using Mivezo.Domain.Game.HealthRestoration;

namespace Mivezo.Configuration
{
    /// <summary>
    /// The game's configurations, read from the resources when the singleton is set up.
    /// </summary>
    public class GameConfiguration : DonDestroyMonoSingleton<GameConfiguration>
    {
        /// <summary>
        /// Each of these fields is assigned once, in OnCreate, and is not replaced anywhere else in
        /// this class.
        /// </summary>
        private SlugConfigManager _slugConfigManager;
        private BlasterConfigManager _blasterConfigManager;
        private ArmorConfigManager _armorConfigManager;
        private UnitConfigurationManager _unitConfigurationManager;
        private ConsumableConfigurationManager _consumableConfigurationManager;
        private RestoreHealthConfiguration _restoreHealthConfiguration;
        private AnnouncementConfiguration _announcementConfiguration;
        private LevelsConfigurationManager _levelsConfigurationManager;
        private OffersConfiguration _offersConfiguration;
        private RecommendationConfiguration _recommendationConfiguration;
        private SpecialPacksConfiguration _specialPacksConfiguration;

        public SlugConfigManager SlugConfigManager
        {
            get { return _slugConfigManager; }
        }

        public BlasterConfigManager BlasterConfigManager
        {
            get { return _blasterConfigManager; }
        }

        public ArmorConfigManager ArmorConfigManager
        {
            get { return _armorConfigManager; }
        }

        public UnitConfigurationManager UnitConfigurationManager
        {
            get { return _unitConfigurationManager; }
        }

        public ConsumableConfigurationManager ConsumableConfigurationManager
        {
            get { return _consumableConfigurationManager; }
        }

        /// <summary>
        /// The property is named differently from its type and field; callers use the property name
        /// RestoreHealthConfigurationManager.
        /// </summary>
        public RestoreHealthConfiguration RestoreHealthConfigurationManager
        {
            get { return _restoreHealthConfiguration; }
        }

        public AnnouncementConfiguration AnnouncementConfiguration
        {
            get { return _announcementConfiguration; }
        }

        public LevelsConfigurationManager LevelsConfigurationManager
        {
            get { return _levelsConfigurationManager; }
        }

        public OffersConfiguration OffersConfiguration
        {
            get { return _offersConfiguration; }
        }

        public RecommendationConfiguration RecommendationConfiguration
        {
            get { return _recommendationConfiguration; }
        }

        public SpecialPacksConfiguration SpecialPacksConfiguration
        {
            get { return _specialPacksConfiguration; }
        }

        /// <summary>
        /// Each field is assigned before its Initialize is called. If an Initialize throws, for
        /// example on malformed JSON, that manager stays assigned but only partly loaded, and every
        /// manager after it in this order stays null.
        /// </summary>
        protected override void OnCreate()
        {
            _slugConfigManager = new SlugConfigManager();
            _slugConfigManager.Initialize();

            // Initialize also computes MaxBlasterEnergy as the largest Energy over all levels of
            // all blasters; it stays 0 when there is no data.
            _blasterConfigManager = new BlasterConfigManager();
            _blasterConfigManager.Initialize();

            _armorConfigManager = new ArmorConfigManager();
            _armorConfigManager.Initialize();

            // ShopConfiguration.GetAssistantConfig reads ally prices through this manager, so shop
            // prices are only available once OnCreate has run.
            _unitConfigurationManager = new UnitConfigurationManager();
            _unitConfigurationManager.Initialize();

            _consumableConfigurationManager = new ConsumableConfigurationManager();
            _consumableConfigurationManager.Initialize();

            _restoreHealthConfiguration = new RestoreHealthConfiguration();
            _restoreHealthConfiguration.Initialize();

            _announcementConfiguration = new AnnouncementConfiguration();
            _announcementConfiguration.Initialize();

            _levelsConfigurationManager = new LevelsConfigurationManager();
            _levelsConfigurationManager.Initialize();

            _offersConfiguration = new OffersConfiguration();
            _offersConfiguration.Initialize();

            _recommendationConfiguration = new RecommendationConfiguration();
            _recommendationConfiguration.Initialize();

            _specialPacksConfiguration = new SpecialPacksConfiguration();
            _specialPacksConfiguration.Initialize();
        }
    }
}
