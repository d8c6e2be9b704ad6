/*
 * Multiplayer in-game controller that adds nothing to the inherited InGameController.
 */
namespace Mivezo.UI.Multiplayer.Game
{
    public class InGameMpController : Mivezo.UI.Game.InGameController
    {
    }
}
