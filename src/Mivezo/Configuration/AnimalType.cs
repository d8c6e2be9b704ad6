/*
 * Animal kinds; only None, the zero value, is defined.
 */
namespace Mivezo.Configuration
{
    public enum AnimalType
    {
        None = 0
    }
}
