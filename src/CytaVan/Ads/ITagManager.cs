namespace CytaVan.Ads
{
    /// <summary>
    /// A platform's tag manager: loads a container of tags by id, with a default container as
    /// fallback.
    /// </summary>
    public interface ITagManager
    {
        void LoadContainerDefaultOnly(string containerId, int defaultContainerResourceId);

        void LoadContainerPreferFresh(string containerId, int defaultContainerResourceId);

        void LoadContainerPreferNonDefault(string containerId, int defaultContainerResourceId);
    }
}
