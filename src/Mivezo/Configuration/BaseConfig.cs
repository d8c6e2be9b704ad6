namespace Mivezo.Configuration
{
    /// <summary>
    /// What the shop and the menus show of an item or a unit: its text keys, its icon and whether
    /// the store lists it.
    /// </summary>
    public class BaseConfig
    {
        public string title = string.Empty;
        public string description = string.Empty;
        public string uiIcon = string.Empty;
        public bool isShowInStore = true;
    }
}
