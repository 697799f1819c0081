/*
 * Draws a row of images from left to right and keeps a tag for each image at the same index, for
 * subclasses to read. Adding an image or changing a margin repaints the row.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Controls
{
	/// <summary>
	/// Shows images in a row from the left: HorMargin before the first, HorMarginInBetween between two, centred in height.
	/// </summary>
	public class PictureBoxGroupTemplate : Control
	{
		protected ArrayList _images = new ArrayList();
		protected ArrayList _tags = new ArrayList();
		private int _horMargin = 0;
		private int _horMarginInBetween = 2;

		public int HorMargin
		{
			get { return _horMargin; }
			set { _horMargin = value; Invalidate(); }
		}

		public int HorMarginInBetween
		{
			get { return _horMarginInBetween; }
			set { _horMarginInBetween = value; Invalidate(); }
		}

		public PictureBoxGroupTemplate()
		{
			// SupportsTransparentBackColor has to be set before BackColor is set to Transparent;
			// without it the control rejects that colour.
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			this.BackColor = Color.Transparent;
		}

		public void AddImage(Image image, object tag)
		{
			_images.Add(image);
			_tags.Add(tag);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int x = _horMargin;
			foreach (Image image in _images)
			{
				e.Graphics.DrawImage(image, x, (Height - image.Height) / 2, image.Width, image.Height);
				// With HorMargin 0, HorMarginInBetween 2 and 16-pixel images, the images start at
				// x 0, 18 and 36.
				x += image.Width + _horMarginInBetween;
			}
		}
	}
}
