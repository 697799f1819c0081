/*
 * Bit flags describing how territory objects are placed, grouped by what the left/right comparison
 * is based on: territory centers, roads, water, or corners.
 */
using System;
namespace Belmebex.MapRenderer
{
    [Flags]
    public enum TerrObjectsPositioningType
    {
        None = 0,
        LeftEqualsRight_TerrCenters = 1,
        LeftMoreThanRight_TerrCenters = 2,
        LeftLessThanRight_TerrCenters = 4,
        LeftZero_TerrCenters = 8,
        RightZero_TerrCenters = 16,

        LeftEqualsRight_Roads = 32,
        LeftMoreThanRight_Roads = 64,
        LeftLessThanRight_Roads = 128,
        LeftZero_Roads = 256,
        RightZero_Roads = 512,

        /// <summary>
        /// The water group has only three values, with no separate zero cases.
        /// </summary>
        LeftEqualsRight_Water = 1024,
        Left_Water = 2048,
        Right_Water = 4096,

        /// <summary>
        /// The corner values use the highest bits, and each corner has its own separate _Flag bit.
        /// </summary>
        LeftCorner = 8192,
        LeftCorner_Flag = 16384,
        RightCorner = 32768,
        RightCorner_Flag = 65536,
    }
}
