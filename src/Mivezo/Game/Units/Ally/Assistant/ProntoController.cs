namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// Pronto, the assistant that the first tutorial walks and kicks along its points.
    /// </summary>
    public class ProntoController : AssistantController
    {
    }
}
