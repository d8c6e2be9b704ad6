/*
 * Armor kinds; ArmorConfigManager maps any name it does not know to None.
 */
namespace Mivezo.Configuration
{
    public enum ArmorType
    {
        None = 0,
        Default = 1,
        Light = 2
    }
}
