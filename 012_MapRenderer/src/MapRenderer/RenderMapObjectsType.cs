using System;
using Belmebex.Map;

namespace Belmebex.MapRenderer
{
    [Flags]
    public enum RenderMapObjectsType
    {
        None = 0,
        Static = 1,
        Dynamic = 2,
        Optional_ContinentNames = 4,
        Optional_TerrPlayerImages = 8,
        All = int.MaxValue
    }
}
