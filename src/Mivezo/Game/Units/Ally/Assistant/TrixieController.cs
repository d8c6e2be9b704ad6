namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// Trixie, the assistant.
    /// </summary>
    public class TrixieController : AssistantController
    {
    }
}
