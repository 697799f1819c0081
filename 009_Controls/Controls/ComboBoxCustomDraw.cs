/*
 * Owner-draws each item of a drop-down list: it fills the row with the item's colour, puts an
 * optional ImageList picture at the left and writes the text beside it. Items that are not
 * ComboBoxItemCustomDraw get the normal colours and their plain item text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Controls
{
	/// <summary>
	/// A combo box drawing its ComboBoxItemCustomDraw items: background color, image from ImageList and text.
	/// </summary>
	public class ComboBoxCustomDraw : ComboBox
	{
		private ImageList _imageList;

		public ImageList ImageList
		{
			get { return _imageList; }
			set { _imageList = value; Invalidate(); }
		}

		public ComboBoxCustomDraw()
		{
			this.DrawMode			= DrawMode.OwnerDrawFixed;
			this.DropDownStyle		= ComboBoxStyle.DropDownList;
			this.Font				= new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			// The index is -1 when there is no item to draw, such as when nothing is selected.
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				return;
			}
			ComboBoxItemCustomDraw item = Items[e.Index] as ComboBoxItemCustomDraw;
			string text = item != null ? item.Text : GetItemText(Items[e.Index]);
			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			// A selected white item takes the system selection colour so the selection shows; any
			// other item keeps its own colour, whether selected or not.
			Color backColor = item != null && (!selected || item.BackColor != Color.White) ? item.BackColor : e.BackColor;
			using (Brush brush = new SolidBrush(backColor))
			{
				e.Graphics.FillRectangle(brush, e.Bounds);
			}
			int x = e.Bounds.X + 2;
			if (item != null && _imageList != null && item.ImageIndex >= 0 && item.ImageIndex < _imageList.Images.Count)
			{
				Size size = _imageList.ImageSize;
				// The image is centred in height: a 20-pixel row and a 16-pixel image give an
				// offset of 2.
				e.Graphics.DrawImage(_imageList.Images[item.ImageIndex], x, e.Bounds.Y + (e.Bounds.Height - size.Height) / 2, size.Width, size.Height);
				x += size.Width + 2;
			}
			TextRenderer.DrawText(e.Graphics, text, e.Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height),
				backColor == e.BackColor ? e.ForeColor : Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			e.DrawFocusRectangle();
		}
	}
}
