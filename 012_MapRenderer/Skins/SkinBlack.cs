/*
 * A skin that keeps everything from Skin3D except its colors: a black sea, dark gray land, and
 * coasts, territory borders and continent borders in ever lighter grays (90, 120, 200).
 */
using System.Drawing;

namespace Belmebex.MapRenderer.Skins
{
    class SkinBlack : Skin3D
    {
        internal SkinBlack(MapRendererSkins renderer) : base(renderer)
        {
        }

        public override Color ColorSea { get { return Color.Black; } }
        public override Color ColorLand { get { return Color.FromArgb(50, 50, 50); } }
        public override Color ColorBorderTerritory { get { return Color.FromArgb(120, 120, 120); } }
        public override Color ColorBorderContinent { get { return Color.FromArgb(200, 200, 200); } }
        public override Color ColorCoast { get { return Color.FromArgb(90, 90, 90); } }
    }
}
