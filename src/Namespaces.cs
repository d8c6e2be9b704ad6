// Namespaces of the game that the built files name in a using, and that hold no built class yet.
namespace CytaVan.Core.Utils { }
namespace CytaVan.Game { }
namespace CytaVan.Loaders { }
namespace CytaVan.Social { }
namespace Mivezo.Core.DataAccess { }
namespace Mivezo.Core.Save { }
namespace Mivezo.Domain.Purchases { }
namespace Mivezo.Game.Multiplayer { }
namespace Mivezo.Loading.Gesture { }
namespace Mivezo.Main { }
namespace Mivezo.UI.Hud { }
namespace Mivezo.UI.Popups { }
namespace CytaVan.Core.Extensions { }
namespace Mivezo.Game.AI { }
namespace Mivezo.Game.Effects { }
namespace Mivezo.Game.Units.Player { }
namespace Mivezo.Game.Units.Slugs.AI { }
