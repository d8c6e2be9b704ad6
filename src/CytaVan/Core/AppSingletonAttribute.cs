/*
 * Marker attribute with no members; it carries no data of its own.
 */
namespace CytaVan.Core
{
    using System;

    public class AppSingletonAttribute : Attribute
    {

    }
}
