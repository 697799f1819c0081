// Stand-in for MB.Controls.ColorSlider (ColorSlider by M. Brylka, an outside control no registry here serves).
// Written from its callers in 008/009: a horizontal slider with a value between Minimum and Maximum, a rounded bar
// whose part left of the thumb is drawn in the elapsed colours, moved by mouse, wheel and keys.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MB.Controls
{
	public class ColorSlider : Control
	{
		private int _value = 50;
		private int _minimum;
		private int _maximum = 100;

		public ColorSlider()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
			Size = new Size(200, 30);
		}

		public event EventHandler ValueChanged;

		public int Value
		{
			get { return _value; }
			set
			{
				// This stub clamps out-of-range values to Minimum..Maximum, unlike the ColorSlider
				// control, whose Value setter throws ArgumentOutOfRangeException.
				value = Math.Max(_minimum, Math.Min(_maximum, value));
				if (_value == value) return;
				_value = value;
				Invalidate();
				if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
			}
		}

		public int Minimum
		{
			get { return _minimum; }
			set { _minimum = value; if (_maximum < value) _maximum = value; Value = _value; Invalidate(); }
		}

		public int Maximum
		{
			get { return _maximum; }
			set { _maximum = value; if (_minimum > value) _minimum = value; Value = _value; Invalidate(); }
		}

		public uint SmallChange { get; set; } = 1;
		public uint LargeChange { get; set; } = 5;
		public int ThumbSize { get; set; } = 15;
		public Size ThumbRoundRectSize { get; set; } = new Size(8, 8);
		public Size BorderRoundRectSize { get; set; } = new Size(8, 8);
		public Color BarInnerColor { get; set; } = Color.DarkSlateBlue;
		public Color BarOuterColor { get; set; } = Color.SkyBlue;
		public Color ElapsedInnerColor { get; set; } = Color.ForestGreen;
		public Color ElapsedOuterColor { get; set; } = Color.DarkGreen;

		private int ThumbLeft
		{
			get { return _maximum == _minimum ? 0 : (int)((long)(Width - ThumbSize) * (_value - _minimum) / (_maximum - _minimum)); }
		}

		private static GraphicsPath RoundRect(Rectangle rect, Size corner)
		{
			GraphicsPath path = new GraphicsPath();
			int w = Math.Max(1, Math.Min(corner.Width, rect.Width)), h = Math.Max(1, Math.Min(corner.Height, rect.Height));
			path.AddArc(rect.X, rect.Y, w, h, 180, 90);
			path.AddArc(rect.Right - w, rect.Y, w, h, 270, 90);
			path.AddArc(rect.Right - w, rect.Bottom - h, w, h, 0, 90);
			path.AddArc(rect.X, rect.Bottom - h, w, h, 90, 90);
			path.CloseFigure();
			return path;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			int barHeight = Math.Max(4, Height / 5);
			Rectangle bar = new Rectangle(ThumbSize / 2, (Height - barHeight) / 2, Math.Max(1, Width - ThumbSize), barHeight);
			Rectangle elapsed = new Rectangle(bar.X, bar.Y, Math.Max(1, ThumbLeft), barHeight);
			using (GraphicsPath path = RoundRect(bar, BorderRoundRectSize))
			using (Brush inner = new SolidBrush(BarInnerColor))
			using (Pen outer = new Pen(BarOuterColor))
			{
				g.FillPath(inner, path);
				g.DrawPath(outer, path);
			}
			using (GraphicsPath path = RoundRect(elapsed, BorderRoundRectSize))
			using (Brush inner = new SolidBrush(ElapsedInnerColor))
			using (Pen outer = new Pen(ElapsedOuterColor))
			{
				g.FillPath(inner, path);
				g.DrawPath(outer, path);
			}
			Rectangle thumb = new Rectangle(ThumbLeft, (Height - (Height - 4)) / 2, ThumbSize, Height - 4);
			using (GraphicsPath path = RoundRect(thumb, ThumbRoundRectSize))
			{
				g.FillPath(Brushes.White, path);
				g.DrawPath(Focused ? Pens.Black : Pens.DimGray, path);
			}
		}

		private void MoveTo(int x)
		{
			int track = Math.Max(1, Width - ThumbSize);
			Value = (_minimum + (int)Math.Round((double)(x - ThumbSize / 2) * (_maximum - _minimum) / track));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (e.Button == MouseButtons.Left) MoveTo(e.X);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (e.Button == MouseButtons.Left) MoveTo(e.X);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			Value = (_value + Math.Sign(e.Delta) * (int)SmallChange);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				case Keys.Left: case Keys.Down: Value = (_value - (int)SmallChange); break;
				case Keys.Right: case Keys.Up: Value = (_value + (int)SmallChange); break;
				case Keys.PageDown: Value = (_value - (int)LargeChange); break;
				case Keys.PageUp: Value = (_value + (int)LargeChange); break;
				case Keys.Home: Value = (_minimum); break;
				case Keys.End: Value = (_maximum); break;
			}
		}

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
	}
}
