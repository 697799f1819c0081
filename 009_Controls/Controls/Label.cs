/*
 * Ready-made controls in the house look: a label, a text box, a radio button and a colour slider,
 * each setting a 10-point Verdana font and its colours in its constructor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Controls
{
	public class LabelTemplate : Label
	{
		public LabelTemplate()
		{
			this.Font				= new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			// Transparent lets the parent's background show behind the text.
			this.BackColor			= Color.Transparent;
			this.ForeColor			= Color.Black;
			this.FlatStyle			= FlatStyle.Standard;
			this.DoubleBuffered	= true;
		}
	}

	public class TextboxTemplate : TextBox
	{
		public TextboxTemplate()
		{
			this.Font				= new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.BackColor			= Color.White;
			this.ForeColor			= Color.Black;
			this.BorderStyle		= BorderStyle.FixedSingle;
		}
	}

	public class RadioButtonTemplate : RadioButton
	{
		public RadioButtonTemplate()
		{
			// Radio buttons use the bold face; the other templates use the regular one.
			this.Font				= new Font("Verdana", 10, FontStyle.Bold , GraphicsUnit.Point, ((byte)(0)));
			this.BackColor			= Color.Transparent;
			this.Anchor				= (AnchorStyles.Top | AnchorStyles.Left);
			this.ForeColor			= Color.Black;
			this.FlatStyle			= FlatStyle.Standard;
			this.DoubleBuffered	= true;
		}
	}

	public class ColorSliderTemplate : MB.Controls.ColorSlider
	{
		public ColorSliderTemplate()
		{
			this.BackColor			= Color.Transparent;
			this.Font				= new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		}
	}
}
