/*
 * Sets up a white, flat popup push button with bold Verdana text anchored to the bottom right. The
 * button turns light gray while the pointer is over it and switches its font between bold and
 * regular as it is enabled or disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Belmebex.GuiTemplates.Controls
{
	public class ButtonTemplate : Button
	{
		protected string _value;
		
		public ButtonTemplate()
		{
			Cursor							= Cursors.Hand;
			Anchor							= AnchorStyles.Bottom | AnchorStyles.Right;
			BackColor						= Color.White;
			FlatStyle						= FlatStyle.Popup;
			TextAlign						= ContentAlignment.BottomCenter;
			ForeColor						= Color.Black;
			Font							= new Font("Verdana", 10, FontStyle.Bold , GraphicsUnit.Point, ((byte)(0)));
			
			Size							= new Size(88,27);
			DoubleBuffered					= false;
			UseVisualStyleBackColor			= false;

		}
		
		#region OnMouseEnter, OnMouseLeave
		protected override void OnMouseEnter(EventArgs eventargs)
		{
			base.OnMouseEnter (eventargs);
			BackColor = Color.LightGray;
		}
		
		protected override void OnMouseLeave(EventArgs eventargs)
		{
			base.OnMouseLeave (eventargs);
			BackColor = Color.White;
		}
		#endregion
		

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// The font is rebuilt at the current point size, so a size set after construction
			// survives the swap and only the style changes.
			if (Enabled)
			{
				Font = new Font("Verdana",Font.SizeInPoints, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			}
			else
			{
				Font = new Font("Verdana",Font.SizeInPoints, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			}
		}
	}
}
