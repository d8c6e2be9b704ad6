/*
 * Pairs a geometry type with a logic type, both set by the constructor.
 */
using System;

namespace Mivezo.Scene.Daily
{
    public class Daily
    {
        public Type Geometry;
        public Type Logic;

        public Daily(Type geometry, Type logic)
        {
            Geometry = geometry;
            Logic = logic;
        }
    }
}
