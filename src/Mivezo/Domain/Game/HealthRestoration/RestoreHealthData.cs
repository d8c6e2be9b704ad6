/*
 * Concrete, empty subtype, so the abstract health data can be instantiated and deserialized as
 * dictionary values.
 */
using Newtonsoft.Json;
using CytaVan.Domain;

namespace Mivezo.Domain.Game.HealthRestoration
{
    public class RestoreHealthData : AbstractHealthData
    {
    }
}
