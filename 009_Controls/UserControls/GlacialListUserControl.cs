/*
 * Builds a list control topped by a caption bar: the list fills the space, the 20-pixel bar is
 * docked on top, and the bar's Paint handler writes TextPictureBox in bold.
 */
using System.Drawing;
using System.Windows.Forms;

using Belmebex.GuiTemplates.Controls;

namespace Belmebex.GuiTemplates.UserControls
{
	/// <summary>
	/// A GlacialListTemplate under a caption bar (TextPictureBox); the base of the game's side lists.
	/// </summary>
	public class GlacialListUserControl : UserControl
	{
		private PictureBoxTemplate _pictureBox;
		private GlacialListTemplate _glacialList;
		private string _textPictureBox = string.Empty;

		public GlacialListTemplate GlacialList
		{
			get { return _glacialList; }
		}

		public Belmebex.Resources.UtilResource UtilResource
		{
			get { return Belmebex.Resources.UtilResource.GetInstance(); }
		}

		public string TextPictureBox
		{
			get { return _textPictureBox; }
			// The bar paints the text only in its Paint handler, so it must be invalidated to show
			// a new caption.
			set { _textPictureBox = value; _pictureBox.Invalidate(); }
		}

		public GlacialListUserControl()
		{
			_glacialList					= new GlacialListTemplate();
			_glacialList.Dock				= DockStyle.Fill;
			_glacialList.HeaderVisible		= false;
			_glacialList.Font				= new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_glacialList.ImageList			= UtilResource.ImageList;

			_pictureBox						= new PictureBoxTemplate();
			_pictureBox.Dock				= DockStyle.Top;
			_pictureBox.Height				= 20;
			_pictureBox.BackColor			= Color.WhiteSmoke;
			_pictureBox.Paint				+= new PaintEventHandler(_pictureBox_Paint);

			this.BackColor					= Color.White;
			this.Controls.Add(_glacialList);
			// The list is added first and the bar last: WinForms docks the last-added control
			// first, so the bar takes the top and the list fills the rest.
			this.Controls.Add(_pictureBox);
		}

		private void _pictureBox_Paint(object sender, PaintEventArgs e)
		{
			// A new bold font is made for each paint and disposed after drawing.
			using (Font font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))))
			{
				TextRenderer.DrawText(e.Graphics, _textPictureBox, font, _pictureBox.ClientRectangle, Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			}
		}
	}
}
