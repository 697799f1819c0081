/*
 * Gives a standard check box bold 10-point black Verdana text on a transparent background,
 * anchored top left and double buffered.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Controls
{
	public class CheckBoxTemplate : CheckBox
	{
		public CheckBoxTemplate()
		{
			this.Font				= new Font("Verdana", 10, FontStyle.Bold , GraphicsUnit.Point, ((byte)(0)));
			this.BackColor			= Color.Transparent;
			this.Anchor				= (AnchorStyles.Top | AnchorStyles.Left);
			this.ForeColor			= Color.Black;
			this.FlatStyle			= FlatStyle.Standard;
			this.DoubleBuffered	= true;
		}
	}
}
