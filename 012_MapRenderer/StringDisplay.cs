/*
 * Abstract map object that draws two independent text labels with their own fonts and positions.
 * Each label gets a shadow: the string is drawn first in the background brush, shifted two pixels
 * right and down, then in the foreground brush at its exact point. Bounds are not measured from
 * the text; they are the rectangle passed to the constructor.
 */
using System.Drawing;
using Belmebex.Map;

namespace Belmebex.MapRenderer
{
    public abstract class StringDisplay : MapObject
    {
        private string _string1;
        private string _string2;
        private PointF _coordinaten1;
        private PointF _coordinaten2;
        private Font _font1;
        private Font _font2;
        private Brush _brushBackground;
        private Brush _brushForeground;
        private Rectangle _bounds;

        protected StringDisplay(int index, MapObjectContainer mapObjectContainer,
            string string1, string string2, PointF coordinaten1, PointF coordinaten2,
            Font font1, Font font2, Brush brushBackground, Brush brushForeground,
            Rectangle bounds)
            : base(index, mapObjectContainer)
        {
            // Fonts and brushes are kept by reference, and nothing in this class disposes them.
            _string1 = string1;
            _string2 = string2;
            _coordinaten1 = coordinaten1;
            _coordinaten2 = coordinaten2;
            _font1 = font1;
            _font2 = font2;
            _brushBackground = brushBackground;
            _brushForeground = brushForeground;
            _bounds = bounds;
        }

        /// <summary>
        /// Returns the stored rectangle unchanged, so the caller-supplied bounds must already cover
        /// both labels.
        /// </summary>
        protected override Rectangle CalculateBounds()
        {
            return _bounds;
        }

        /// <summary>
        /// The background pass must come before the foreground pass; swapping them would cover the
        /// text with its own shadow.
        /// </summary>
        public virtual void RenderSelf(Graphics g)
        {
            g.DrawString(_string1, _font1, _brushBackground,
                new PointF(_coordinaten1.X + 2, _coordinaten1.Y + 2));

            g.DrawString(_string1, _font1, _brushForeground,
                _coordinaten1);

            g.DrawString(_string2, _font2, _brushBackground,
                new PointF(_coordinaten2.X + 2, _coordinaten2.Y + 2));

            g.DrawString(_string2, _font2, _brushForeground,
                _coordinaten2);
        }
    }
}
