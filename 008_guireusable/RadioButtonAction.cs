/*
 * A radio button drawn as a button whose look and clickability follow its own Enabled flag instead
 * of the base control's. SyncLayoutMetState applies the enabled or disabled colour, flat style and
 * image index. The mouse and click overrides block interaction while it is disabled or already
 * checked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Belmebex.GuiReusable
{
	public class RadioButtonAction : RadioButton
	{
		private bool _enabled = true;
		/// <summary>
		/// This property hides Control.Enabled, so the base control stays enabled and this flag
		/// alone decides appearance and click handling.
		/// </summary>
		public bool Enabled
		{
			get{return _enabled;}
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					// Styling is reapplied only when the flag changes. After setting the colours
					// or image indexes, call SyncLayoutMetState directly to show them.
					SyncLayoutMetState();
				}
			}
		}

		private int _imageIndexEnabled = -1;
		public int ImageIndexEnabled
		{
			get{return _imageIndexEnabled;}
			set{_imageIndexEnabled = value;}
		}

		private int _imageIndexDisabled = -1;
		public int ImageIndexDisabled
		{
			get{return _imageIndexDisabled;}
			set{_imageIndexDisabled = value;}
		}

		private Color _foreColorEnabled = Color.Black;
		public Color ForeColorEnabled
		{
			get{return _foreColorEnabled;}
			set{_foreColorEnabled = value;}
		}

		private Color _foreColorDisabled = Color.LightGray;
		public Color ForeColorDisabled
		{
			get{return _foreColorDisabled;}
			set{_foreColorDisabled = value;}
		}
		
		public RadioButtonAction()
		{
			this.Font = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.BackColor = Color.WhiteSmoke;
			this.Anchor = AnchorStyles.Left | AnchorStyles.Top;
			this.Appearance = Appearance.Button;
			this.AutoCheck = true;
			this.DoubleBuffered = false;
		}
	
		public void SyncLayoutMetState()
		{
			if (_enabled)
			{
				this.ForeColor = this._foreColorEnabled;
				this.FlatStyle = FlatStyle.Popup;
				this.ImageIndex = this._imageIndexEnabled;
			}
			else
			{
				this.ForeColor = this._foreColorDisabled;
				this.FlatStyle = FlatStyle.Flat;
				this.ImageIndex = this._imageIndexDisabled;
			}
		}

		/// <summary>
		/// Skipping the base call while disabled or checked stops both the Click event and the
		/// automatic check done by RadioButton.OnClick.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (this.Enabled && !this.Checked)
			{
				base.OnClick (e);
			}
		}

		protected override void OnMouseEnter(EventArgs eventargs)
		{
			// The hover highlight and hand cursor only appear when a click would have an effect.
			if (this.Enabled && !this.Checked)
			{
				base.OnMouseEnter (eventargs);
				this.BackColor = Color.LightGray;
				this.Cursor = Cursors.Hand;
			}
		}

		protected override void OnMouseLeave(EventArgs eventargs)
		{
			// Always resets the colour and cursor, even if the hover styling was never applied.
			base.OnMouseLeave (eventargs);
			this.BackColor = Color.WhiteSmoke;
			this.Cursor = Cursors.Default;
		}

	}
}
