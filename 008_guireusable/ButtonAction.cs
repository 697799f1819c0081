/*
 * A WinForms button that keeps its own enabled flag in place of the base one, so the base control
 * stays enabled while this flag decides whether clicks and hover styling happen. Changing the flag
 * restyles the fore color, flat style and image index from the matching enabled or disabled
 * settings. Setting the image index or color properties does not restyle by itself; call
 * SyncLayoutMetState, or change Enabled, for them to show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belmebex.GuiReusable
{
	public class ButtonAction : Button
	{
		/// <summary>
		/// Hides Control.Enabled and leaves the base property untouched, so code that sees this
		/// object as a Control reads the base value. It restyles only when the value actually
		/// changes.
		/// </summary>
		public new bool Enabled
		{
			get { return _enabled; } 
			set 
			{
				if (_enabled != value)
				{
					_enabled = value;
					SyncLayoutMetState();
				}
			} 
		}

		public int ImageIndexEnabled
		{
			get { return _imageIndexEnabled; }
			set	{ _imageIndexEnabled = value; }
		}

		public int ImageIndexDisabled
		{
			get { return _imageIndexDisabled; }
			set	{ _imageIndexDisabled = value; }
		}

		public Color ForeColorEnabled
		{
			get { return _foreColorEnabled; }
			set { _foreColorEnabled = value; }
		}

		public Color ForeColorDisabled
		{
			get { return _foreColorDisabled; }
			set { _foreColorDisabled = value; }
		}

		bool _enabled = true;
		int _imageIndexEnabled = -1;
		int _imageIndexDisabled = -1;

		Color _foreColorEnabled = Color.Black;
		Color _foreColorDisabled = Color.LightGray;

		public ButtonAction() :	base()
		{
			Font = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			BackColor = System.Drawing.Color.WhiteSmoke;
			Anchor = ((AnchorStyles.Top | AnchorStyles.Left));
			ImageAlign = ContentAlignment.MiddleLeft;
			TextAlign = ContentAlignment.MiddleCenter;
			DoubleBuffered = false;
		}

		/// <summary>
		/// Synchronizes the layout and the state
		/// </summary>
		public void SyncLayoutMetState()
		{
			// Enabled takes the early return; otherwise the code falls through to the disabled
			// look.
			if (this._enabled)
			{
				ForeColor = this._foreColorEnabled;
				FlatStyle = System.Windows.Forms.FlatStyle.Popup;
				ImageIndex = this._imageIndexEnabled;
				return;
			}
			ForeColor = this._foreColorDisabled;
			FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			ImageIndex = this._imageIndexDisabled;
		}

		protected override void OnClick(EventArgs e)
		{
			// While disabled the click is swallowed, so no Click handler runs.
			if (Enabled)
				base.OnClick(e);
		}

		protected override void OnMouseEnter(EventArgs eventargs)
		{
			// Hover colour and hand cursor apply only while enabled.
			if (Enabled)
			{
				base.OnMouseEnter(eventargs);
				BackColor = System.Drawing.Color.LightGray;
				Cursor = System.Windows.Forms.Cursors.Hand;
			}
		}

		protected override void OnMouseLeave(EventArgs eventargs)
		{
			// Runs even when disabled and puts back the constructor's WhiteSmoke, which is
			// harmless if entering skipped the styling.
			base.OnMouseLeave(eventargs);
			BackColor = System.Drawing.Color.WhiteSmoke;
			Cursor = System.Windows.Forms.Cursors.Default;
		}
	}
}
