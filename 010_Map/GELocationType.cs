using System;

namespace Belmebex.Map
{
    /// <summary>
    /// GE locatietype.
    /// </summary>
    [Flags]
    public enum GELocationType
    {
        None = 0,
        TerrCenter = 1 << 0,
        /// <summary>
        /// Bit 1 is left unused: TerrCenter is 1 and Coast_Water is 4.
        /// </summary>
        Coast_Water = 1 << 2, // Aan kust hok van ge. Aan de kant van water.
        Coast_Land = 1 << 3, // Aan kust hok van ge. Aan de kant van land.
        Edge_Water = 1 << 4, // EdgeMap aan de kant van water.
        Edge_Land = 1 << 5, // EdgeMap aan de kant van het ge
        Above_TerrCenter = 1 << 6, // Als uitsteeksel hok van GE.
    }
}
