using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Forms
{
	/// <summary>
	/// The house-style form: Verdana, double buffered, with a thread-safe Invalidate.
	/// </summary>
	public class FormTemplate : Form
	{
		public FormTemplate()
		{
			this.Font				= new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.BackColor			= Color.White;
			this.DoubleBuffered		= true;
		}

		/// <summary>
		/// Invalidate from any thread.
		/// </summary>
		public void Invalidate_MT()
		{
			if (this.InvokeRequired)
			{
				// BeginInvoke needs a window handle, so a call made before it exists or after
				// disposal is dropped; otherwise this method re-runs on the UI thread.
				if (this.IsHandleCreated && !this.IsDisposed)
				{
					this.BeginInvoke(new MethodInvoker(Invalidate_MT));
				}
				return;
			}
			this.Invalidate();
		}
	}
}
