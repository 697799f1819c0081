using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiReusable
{
	/// <summary>
	/// A label shown inside a cell of a GlacialList (the Control of a GLSubItem).
	/// </summary>
	public class LabelGlacialList : Label
	{
		/// <summary>
		/// A transparent background lets the row's own background show through the cell.
		/// </summary>
		public LabelGlacialList()
		{
			BackColor = Color.Transparent;
			TextAlign = ContentAlignment.MiddleLeft;
		}
	}
}
