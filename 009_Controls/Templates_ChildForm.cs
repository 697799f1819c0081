using System.Windows.Forms; 

using Belmebex.GlobalUtil; 

namespace Belmebex.GuiTemplates
{
	//======================================================================================================================
	//             ----------   enum ChildFormTemplateDrawStyle -----------------
	//   
	//   Egaal      = grey background color, painting done in parent form, splitter set panel1
	//   DemoMap    = blue background color, no painting administration done in parent form  

	public enum ChildFormTemplateDrawStyle
    {
        None,
        Egaal,
        DemoMap,
        Style2,
        Large
    };

	//======================================================================================================================
	//             ----------   ChildFormTemplate -----------------
	//   
	//   a dialog of the game: its DrawStyle sets the background, keys come to OnKeyUpSafe (errors there are reported,
	//   not thrown), ApplyAutoScaling scales it and its fonts to the screen's resolution.

	public class ChildFormTemplate : Belmebex.GuiTemplates.Forms.FormTemplate
	{
		private ChildFormTemplateDrawStyle _drawStyle = ChildFormTemplateDrawStyle.None;
		/// <summary>
		/// DPI ratio already applied to this form; 1 means unscaled.
		/// </summary>
		private float _scaleApplied = 1.0f;

		public ChildFormTemplateDrawStyle DrawStyle
		{
			get { return _drawStyle; }
			set
			{
				_drawStyle = value;
				switch (_drawStyle)
				{
					case ChildFormTemplateDrawStyle.Egaal:		this.BackColor = System.Drawing.Color.LightGray; break;
					case ChildFormTemplateDrawStyle.DemoMap:	this.BackColor = System.Drawing.Color.LightSteelBlue; break;
					case ChildFormTemplateDrawStyle.Style2:		this.BackColor = System.Drawing.Color.WhiteSmoke; break;
					default:									this.BackColor = System.Drawing.Color.White; break;
				}
				Invalidate();
			}
		}

		public ChildFormTemplate()
		{
			// The form sees key events before the focused control does, so OnKeyUp fires for keys
			// typed into any child.
			this.KeyPreview			= true;
			this.ShowInTaskbar		= false;
			this.MaximizeBox		= false;
			this.MinimizeBox		= false;
		}

		/// <summary>
		/// Repeated calls scale only by the change since the last one: at 1.25 already, a new ratio
		/// of 1.5 gives a step of 1.2; an unchanged ratio returns early.
		/// </summary>
		public void ApplyAutoScaling()
		{
			float ratio;
			using (System.Drawing.Graphics g = CreateGraphics())
			{
				// 96 DPI counts as 1.0, so 144 DPI gives 1.5.
				ratio = g.DpiX / 96f;
			}
			float step = ratio / _scaleApplied;
			if (step == 1.0f)
			{
				return;
			}
			_scaleApplied = ratio;
			Scale(new System.Drawing.SizeF(step, step));
			ScaleFonts(this, step);
		}

		private static void ScaleFonts(Control parent, float ratio)
		{
			foreach (Control control in parent.Controls)
			{
				// A control implementing IFontScaling scales its own font, and its children are
				// not visited here.
				if (control is IFontScaling)
				{
					((IFontScaling)control).ScaleFont(ratio);
					continue;
				}
				control.Font = new System.Drawing.Font(control.Font.FontFamily, control.Font.Size * ratio, control.Font.Style, control.Font.Unit);
				ScaleFonts(control, ratio);
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// An exception from OnKeyUpSafe is written to Trace and not rethrown.
			try
			{
				OnKeyUpSafe(e);
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.ToString());
			}
		}

		protected virtual void OnKeyUpSafe(KeyEventArgs e)
		{
		}
	}

}
