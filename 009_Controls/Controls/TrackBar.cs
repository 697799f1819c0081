/*
 * Sets up a white track bar ranging from 1 to 5 and starting at 3, which handles only a few
 * navigation keys itself.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Belmebex.GuiTemplates.Controls
{
	public class TrackBarTemplate : TrackBar
	{
		public TrackBarTemplate()
		{
			BackColor = Color.White;
			LargeChange = 1;
			Maximum = 5;
			Minimum = 1;
			Value = 3;
			DoubleBuffered = false;
		}

		#region Key handling

		protected override bool IsInputKey(Keys keyData)
		{
			// Any key combined with Alt returns false, and so does every key other than End, Home,
			// Right and Left, which leaves those keys to dialog-key processing.
			if((keyData&Keys.Alt)==Keys.Alt)
			{	
				return false;
			}

			switch (keyData & Keys.KeyCode)
			{
				case (Keys.End):
				case (Keys.Home):
				case (Keys.Right):
				case (Keys.Left):
					return true;

				default:
					return false;
			}
		}
		#endregion
	}
}
