/*
 * Combinable flags choosing which groups of map objects to render; several names are aliases for a
 * single bit or for a union of bits.
 */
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
        BelowTerritories = 16,
        AboveTerritories = 32,
        Territory = 64,
        Other = 128,
        MapExtras = 256,
        Territories = Territory,
        TerrPlayerImages = Optional_TerrPlayerImages,
        TerritoriesPlayerImages = Optional_TerrPlayerImages,
        RoadsAll = BelowTerritories | AboveTerritories,
        MapImageOnly = Static,
        /// <summary>
        /// All sets every bit except the sign bit, so it contains each flag defined above.
        /// </summary>
        All = int.MaxValue
    }
}
