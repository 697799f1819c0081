/*
 * Continent-name label that links a two-string StringDisplay to its Continent and always uses
 * black shadows under white text.
 */
using System.Drawing;
using Belmebex.Map;

namespace Belmebex.MapRenderer
{
    public class StringDisplayContinentName : StringDisplay
    {
        private Continent _continent;
        public Continent Continent
        {
            get { return _continent; }
        }

        /// <summary>
        /// Requests its index from the container's IndexGenerator, keyed on this type. It also
        /// creates a new pair of SolidBrushes for every instance instead of sharing one pair.
        /// </summary>
        public StringDisplayContinentName(MapObjectContainer mapObjectContainer, Continent continent,
            string string1, string string2,
            PointF coordinaten1, PointF coordinaten2, Font font1, Font font2,
            Rectangle bounds)
            :
            base(mapObjectContainer.IndexGenerator.RequestIndex(typeof(StringDisplayContinentName)), mapObjectContainer, string1,
                string2,
                coordinaten1, coordinaten2, font1, font2, new SolidBrush(Color.Black), new SolidBrush(Color.White), bounds)
        {
            _continent = continent;
        }
    }
}
