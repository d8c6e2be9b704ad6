namespace Mivezo.Configuration
{
    /// <summary>
    /// The assistant shown at the head of an announcement.
    /// </summary>
    public enum AnnounceHeaderCharacter
    {
        None = 0,
        Pronto = 1,
        Trixie = 2,
        Kord = 3
    }
}
