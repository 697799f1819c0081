using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Controls
{

	/// <summary>
	/// An item for a custom drawn combo box, holding an object with its text, image index and background color.
	/// </summary>
	public class ComboBoxItemCustomDraw
	{
		/// <summary>
		/// The text for the item.
		/// </summary>
		private string _text;
		
		/// <summary>
		/// The background color value for the item.
		/// </summary>
		private Color _backColor;
		
		/// <summary>
		/// The image array element number of the Image to be displayed with the
		/// control.
		/// </summary>
		private int _imageIndex;
		
		/// <summary>
		/// The actual object that the <see cref="ComboBoxItemCustomDraw"/> object encapsulates.
		/// </summary>
		private object _object;

		/// <summary>
		/// A string representing the object.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}
		
		/// <summary>
		/// The background color for the item.
		/// </summary>
		public Color BackColor
		{
			get { return _backColor; }
		}
		
		/// <summary>
		/// Index of the image displayed with the item.
		/// </summary>
		public int ImageIndex
		{
			get { return _imageIndex; }
		}
		
		/// <summary>
		/// The actual object that the <see cref="ComboBoxItemCustomDraw"/> object encapsulates.
		/// </summary>
		public object Object
		{
			get { return _object; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ComboBoxItemCustomDraw( object obj , string text , int imageIndex , Color backColor )
		{
			_object = obj;
			_text = text;
			_imageIndex = imageIndex;
			_backColor = backColor;

		}

		/// <summary>
		/// The combo box shows an item through ToString, so the list displays the stored text.
		/// </summary>
		public override string ToString()
		{
			return _text;
		}
	}
}
