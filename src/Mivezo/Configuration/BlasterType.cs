/*
 * Blaster kinds; BlasterConfigManager maps any name it does not know to None.
 */
namespace Mivezo.Configuration
{
    public enum BlasterType
    {
        None = 0,
        Default = 1
    }
}
