/*
 * Supplies one concrete skin: fixed RGB colours for sea, land, borders, coast, roads, harbors and
 * text, plus base font sizes. All are constants, which the base class reads to build fonts and
 * blend land colours.
 */
using System.Drawing;

namespace Belmebex.MapRenderer.Skins
{
    class Skin3D : SkinBase
    {
        internal Skin3D(MapRendererSkins renderer) : base(renderer)
        {
        }

        public override Color ColorSea { get { return Color.FromArgb(40, 90, 160); } }
        public override Color ColorLand { get { return Color.FromArgb(110, 160, 80); } }
        public override Color ColorBorderTerritory { get { return Color.FromArgb(70, 60, 40); } }
        public override Color ColorBorderContinent { get { return Color.FromArgb(20, 20, 20); } }
        public override Color ColorCoast { get { return Color.FromArgb(230, 215, 160); } }
        public override Color ColorRoad { get { return Color.FromArgb(120, 80, 40); } }
        public override Color ColorRoadActivated { get { return Color.FromArgb(250, 220, 60); } }
        public override Color ColorHarbor { get { return Color.FromArgb(60, 40, 30); } }
        public override Color ColorTextForeground { get { return Color.White; } }
        public override Color ColorTextBackground { get { return Color.Black; } }
        /// <summary>
        /// The base constructor reads these before this class's constructor body runs, so they must
        /// keep returning constants and must not depend on instance fields.
        /// </summary>
        protected override float FontSizeTerritoryName { get { return 11f; } }
        protected override float FontSizeContinentName { get { return 20f; } }
    }
}
