namespace Mivezo.Configuration
{
    /// <summary>
    /// The kinds of content packs; the code names none yet.
    /// </summary>
    public enum PackType
    {
        None = 0
    }
}
