/*
 * Maps a color's dark-light value to a transparency by linear interpolation through two given
 * points, clamping the result to 0..255. The constructor stores the first point and the slope, and
 * CalcTransparency extends the straight line from that point.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Belmebex.GlobalUtil
{
    /// <summary>
    /// Calculates transparency between two colors by interpolation.
    /// </summary>
    public class TransparencyCalculator
    {
        private int _colorDarkLightValue;
        private int _transparency;

        private float _transparencyDelta_PerDarkLightValue;

        /// <summary>
        /// Constructor for two points.
        /// </summary>
        /// <param name="colorDarkLightValue1"></param>
        /// <param name="transparency1"></param>
        /// <param name="colorDarkLightValue2"></param>
        /// <param name="transparency2"></param>
        public TransparencyCalculator(int colorDarkLightValue1, int transparency1,
            int colorDarkLightValue2, int transparency2)
        {
            _colorDarkLightValue = colorDarkLightValue1;
            _transparency = transparency1;

            // calculate transparency delta per one colorDarkLightValue
            int distance = colorDarkLightValue2-colorDarkLightValue1;
            int transparencyDistance = transparency2 - transparency1;

            // Slope in transparency units per dark-light unit; with points (0, 255) and (100, 55)
            // it is -200/100 = -2. Equal dark-light values make this a float division by zero,
            // giving infinity or NaN rather than an exception.
            _transparencyDelta_PerDarkLightValue = (float)transparencyDistance / (float)distance;
        }
        
        /// <summary>
        /// Constructor for two points.
        /// </summary>
        public TransparencyCalculator(Color color1, int transparency1,
            Color color2, int transparency2) : this(
            UtilGraphics.CalcDarkLightValue(color1), transparency1, UtilGraphics.CalcDarkLightValue(color2), transparency2)
        {
        }

        public int CalcTransparency(Color color)
        {
            int value = UtilGraphics.CalcDarkLightValue(color);

            int colorDarkLightValueDiff = value - _colorDarkLightValue;

            // Continuing the example, a value of 40 gives 255 + 40 * -2 = 175, and 150 gives -45,
            // clamped to 0; the cast truncates toward zero.
            int ret = (int) (_transparency + colorDarkLightValueDiff * _transparencyDelta_PerDarkLightValue);

            if (ret > 255)
                ret = 255;

            if (ret < 0)
                ret = 0;

            return ret;
        }
    }
}
