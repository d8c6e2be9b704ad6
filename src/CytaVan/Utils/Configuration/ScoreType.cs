namespace CytaVan.Utils.Configuration
{
    public enum ScoreType
    {
        Default,
        Echo
    }
}
