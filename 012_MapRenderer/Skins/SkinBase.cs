/*
 * Defines what a map skin gives the renderer: each subclass supplies colours and base font sizes,
 * and this class builds pixel-unit fonts, blends land colour with a continent's colour and picks a
 * selection-ring colour. Fonts are built in the constructor and rebuilt on every ScaleFont call,
 * using the accumulated ratio times the renderer's ScaleFactorPixels.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Belmebex.Map;

namespace Belmebex.MapRenderer.Skins
{
    abstract class SkinBase
    {
        private MapRendererSkins _renderer;
        private Font _fontTerritoryName;
        private Font _fontContinentName1;
        private Font _fontContinentName2;
        /// <summary>
        /// Cumulative font scale that starts at 1 and is multiplied by each ScaleFont ratio, so
        /// ScaleFont(2) followed by ScaleFont(0.5) brings it back to 1.
        /// </summary>
        private float _fontRatio;

        protected SkinBase(MapRendererSkins renderer)
        {
            _renderer = renderer;
            _fontRatio = 1f;
            // Must follow the _renderer assignment, because InitFonts reads the renderer's
            // ScaleFactorPixels along with the subclass font sizes.
            InitFonts();
        }

        protected MapRendererSkins Renderer
        {
            get { return _renderer; }
        }

        public abstract Color ColorSea { get; }
        public abstract Color ColorLand { get; }
        public abstract Color ColorBorderTerritory { get; }
        public abstract Color ColorBorderContinent { get; }
        public abstract Color ColorCoast { get; }
        public abstract Color ColorRoad { get; }
        public abstract Color ColorRoadActivated { get; }
        public abstract Color ColorHarbor { get; }
        public abstract Color ColorTextForeground { get; }
        public abstract Color ColorTextBackground { get; }
        protected abstract float FontSizeTerritoryName { get; }
        protected abstract float FontSizeContinentName { get; }

        public Font FontTerritoryName
        {
            get { return _fontTerritoryName; }
        }

        public Font FontContinentName1
        {
            get { return _fontContinentName1; }
        }

        public Font FontContinentName2
        {
            get { return _fontContinentName2; }
        }

        //The land of a territory takes the colour of its continent, mixed with the skin's land colour
        public virtual Color GetColorLand(Continent continent)
        {
            if (continent == null)
                return ColorLand;
            // With Skin3D's land (110,160,80) and a continent colour of (200,40,40), the even mix
            // gives (155,100,60).
            return Mix(ColorLand, continent.Color, 0.5f);
        }

        public virtual Color GetColorRing(MapObjectSelectedType selectedType)
        {
            // Special mode is tested first, so a value carrying both flags gets red rather than
            // orange.
            if ((selectedType & MapObjectSelectedType.Mode_Special) == MapObjectSelectedType.Mode_Special)
                return Color.Red;
            if ((selectedType & MapObjectSelectedType.Once) == MapObjectSelectedType.Once)
                return Color.Orange;
            return Color.Yellow;
        }

        public virtual void ScaleFont(float ratio)
        {
            _fontRatio *= ratio;
            InitFonts();
        }

        private void InitFonts()
        {
            float scale = _fontRatio * _renderer.ScaleFactorPixels;
            _fontTerritoryName = new Font(FontFamily.GenericSansSerif, FontSizeTerritoryName * scale, FontStyle.Regular, GraphicsUnit.Pixel);
            _fontContinentName1 = new Font(FontFamily.GenericSerif, FontSizeContinentName * scale, FontStyle.Bold, GraphicsUnit.Pixel);
            // The secondary continent font is 60% of the continent size, so Skin3D's 20 gives 12
            // times the scale.
            _fontContinentName2 = new Font(FontFamily.GenericSerif, FontSizeContinentName * 0.6f * scale, FontStyle.Italic, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// perc2 is the weight of c2, where 0 yields c1 and 1 yields c2. Values outside 0 to 1 can
        /// push a channel past 0..255, which Color.FromArgb rejects. The result is always opaque.
        /// </summary>
        protected static Color Mix(Color c1, Color c2, float perc2)
        {
            return Color.FromArgb(
                (int)(c1.R * (1 - perc2) + c2.R * perc2),
                (int)(c1.G * (1 - perc2) + c2.G * perc2),
                (int)(c1.B * (1 - perc2) + c2.B * perc2));
        }
    }
}
