namespace Mivezo.Configuration
{
    /// <summary>
    /// The kinds of allies: the assistants that can be taken on a mission, and plain followers.
    /// </summary>
    public enum AllyType
    {
        None = 0,
        Pronto = 1,
        Trixie = 2,
        Kord = 3,
        Follower = 4
    }
}
