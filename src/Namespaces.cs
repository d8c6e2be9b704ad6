// Namespaces of the game that the built files name in a using, and that hold no built class yet.
namespace CytaVan.Game { }
namespace CytaVan.Loaders { }
namespace CytaVan.Social { }
namespace Mivezo.Core.DataAccess { }
namespace Mivezo.Core.Save { }
namespace Mivezo.Domain.Account { }
namespace Mivezo.Domain.Purchases { }
namespace Mivezo.Game.Multiplayer { }
namespace Mivezo.Loading.Gesture { }
namespace Mivezo.Main { }
namespace Mivezo.Scene.Missions { }
namespace Mivezo.UI.Game { }
namespace Mivezo.UI.Hud { }
namespace Mivezo.UI.MapMenu { }
namespace Mivezo.UI.Popups { }
