/*
 * A Skin3D variant that changes only its palette: light blue sea, pale beige land, and black text
 * on a white background.
 */
namespace Belmebex.MapRenderer.Skins
{
    class SkinWorld : Skin3D
    {
        /// <summary>
        /// Passes the renderer straight to Skin3D; the internal constructor restricts creation to
        /// this assembly.
        /// </summary>
        internal SkinWorld(MapRendererSkins renderer) : base (renderer)
        {
        }

        public override System.Drawing.Color ColorSea { get { return System.Drawing.Color.FromArgb(170, 210, 235); } }
        public override System.Drawing.Color ColorLand { get { return System.Drawing.Color.FromArgb(240, 230, 200); } }
        public override System.Drawing.Color ColorTextForeground { get { return System.Drawing.Color.Black; } }
        public override System.Drawing.Color ColorTextBackground { get { return System.Drawing.Color.White; } }
    }
}
