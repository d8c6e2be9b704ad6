using CytaVan.UI;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// The HUD's avatar of the player's assistant.
    /// </summary>
    public class AvatarInfoView : UIView
    {
    }
}
