namespace Mivezo.Game.Units.Ally.Assistant
{
    /// <summary>
    /// Kord, the assistant whose speed a cut scene may raise for its run.
    /// </summary>
    public class KordController : AssistantController
    {
    }
}
