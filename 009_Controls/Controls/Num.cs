/*
 * Provides a bordered Verdana numeric up-down whose text may be left empty. When AllowEmptyText is
 * set and the text is empty, validation is skipped, so the base class does not rewrite the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiTemplates.Controls
{
	public class NumericUpDownTemplate : NumericUpDown 
	{
		private bool _allowEmptyText;

		public bool AllowEmptyText
		{
			get
			{
				return _allowEmptyText;
			}
			set
			{
				_allowEmptyText = value;
			}
		}

		public NumericUpDownTemplate()
		{
			ForeColor = Color.Black;
			Font = new Font( "Verdana" , 10 , FontStyle.Regular , GraphicsUnit.Point , (byte)(0) );
			Anchor = AnchorStyles.Top | AnchorStyles.Left;
			BorderStyle = BorderStyle.FixedSingle;
			DoubleBuffered = false;
		}

		
		protected override void OnLeave( EventArgs e )
		{
			// The base UpdateEditText runs before the leave event is raised.
			base.UpdateEditText();
			base.OnLeave( e );
		}


		protected override void ValidateEditText()
		{
			if ( _allowEmptyText && Text == string.Empty )
			{
				return;
			}

			base.ValidateEditText();
		}

	
	}
}
