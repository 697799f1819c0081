// Stand-in for GlacialComponents.Controls.GlacialList (GlacialList, an outside list control no registry here serves).
// Written from its callers in 008/009: a list control with columns (fixed, relative and digit widths), items with
// sub items (text, image, embedded control), selection, hot tracking, sorting by a comparer and drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
	public enum GLControlStyles { Normal, HotTracking }
	public enum GLGridLines { None, Both }
	public enum GLGridLineStyles { Solid, Dot }
	public enum SortDirections { Unsorted, Ascending }
	public enum ChangedTypes { SelectionChanged }

	public class ChangedEventArgs : EventArgs
	{
		public ChangedEventArgs(ChangedTypes changedType, GLItem item)
		{
			ChangedType = changedType;
			Item = item;
		}

		public ChangedTypes ChangedType { get; private set; }
		public GLItem Item { get; private set; }
	}

	public delegate void ChangedEventHandler(object source, ChangedEventArgs e);

	public class GLColumn
	{
		internal GlacialList List;
		private int _width = 100;
		private float _widthRelative;
		private int _widthDigits;

		public string Name { get; set; }
		public string Text { get; set; }
		public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleCenter;

		/// <summary>Width in pixels; set from WidthRelative/WidthDigits when one of those is given.</summary>
		public int Width
		{
			get { return _width; }
			set { _width = value; _widthRelative = 0; _widthDigits = 0; Changed(); }
		}

		/// <summary>Share of the width left by the other columns.</summary>
		public float WidthRelative
		{
			get { return _widthRelative; }
			set { _widthRelative = value; _widthDigits = 0; Changed(); }
		}

		/// <summary>Wide enough for this many digits.</summary>
		public int WidthDigits
		{
			get { return _widthDigits; }
			set { _widthDigits = value; _widthRelative = 0; Changed(); }
		}

		internal void SetWidth(int width)
		{
			_width = width;
		}

		private void Changed()
		{
			if (List != null) List.LayoutColumns();
		}
	}

	public class GLColumnCollection : IEnumerable
	{
		private readonly GlacialList _list;
		private readonly List<GLColumn> _columns = new List<GLColumn>();

		internal GLColumnCollection(GlacialList list)
		{
			_list = list;
		}

		public int Count { get { return _columns.Count; } }
		public GLColumn this[int index] { get { return _columns[index]; } }

		public void AddRange(GLColumn[] columns)
		{
			foreach (GLColumn column in columns)
			{
				column.List = _list;
				_columns.Add(column);
			}
			_list.LayoutColumns();
		}

		public void Clear()
		{
			_columns.Clear();
			_list.LayoutColumns();
		}

		public IEnumerator GetEnumerator()
		{
			return _columns.GetEnumerator();
		}
	}

	public class GLSubItem
	{
		internal GLItem Item;
		private string _text = string.Empty;
		private int _imageIndex = -1;
		private Control _control;

		public string Text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; Changed(); }
		}

		public int ImageIndex
		{
			get { return _imageIndex; }
			set { _imageIndex = value; Changed(); }
		}

		public HorizontalAlignment ImageAlignment { get; set; } = HorizontalAlignment.Left;

		/// <summary>A control shown in the cell instead of text and image.</summary>
		public Control Control
		{
			get { return _control; }
			set
			{
				if (_control != null && Item != null && Item.List != null) Item.List.Controls.Remove(_control);
				_control = value;
				if (Item != null && Item.List != null) Item.List.LayoutRows();
			}
		}

		private void Changed()
		{
			if (Item != null && Item.List != null) Item.List.Invalidate();
		}
	}

	public class GLSubItemCollection : IEnumerable
	{
		private readonly GLItem _item;
		private readonly List<GLSubItem> _subItems = new List<GLSubItem>();

		internal GLSubItemCollection(GLItem item)
		{
			_item = item;
		}

		public int Count { get { return _subItems.Count; } }
		public GLSubItem this[int index] { get { return _subItems[index]; } }

		public void Add(GLSubItem subItem)
		{
			subItem.Item = _item;
			_subItems.Add(subItem);
			if (_item.List != null) _item.List.LayoutRows();
		}

		public IEnumerator GetEnumerator()
		{
			return _subItems.GetEnumerator();
		}
	}

	public class GLItem
	{
		internal GlacialList List;
		private bool _selected;
		private Color _foreColor = Color.Black;

		public GLItem()
		{
			SubItems = new GLSubItemCollection(this);
		}

		public GLSubItemCollection SubItems { get; private set; }
		public object Tag { get; set; }

		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; if (List != null) List.Invalidate(); }
		}

		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected == value) return;
				_selected = value;
				if (List != null) List.OnSelectionChanged(this);
			}
		}

		internal void SetSelected(bool selected)
		{
			_selected = selected;
		}
	}

	public class GLItemCollection : IEnumerable
	{
		private readonly GlacialList _list;
		internal readonly List<GLItem> Items = new List<GLItem>();

		internal GLItemCollection(GlacialList list)
		{
			_list = list;
		}

		public int Count { get { return Items.Count; } }
		public GLItem this[int index] { get { return Items[index]; } }

		/// <summary>Indices of the selected items.</summary>
		public ArrayList SelectedIndicies
		{
			get
			{
				ArrayList indices = new ArrayList();
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i].Selected) indices.Add(i);
				}
				return indices;
			}
		}

		public void Add(GLItem item)
		{
			item.List = _list;
			Items.Add(item);
			if (item.Selected) _list.OnSelectionChanged(item);
			_list.LayoutRows();
		}

		public void Remove(int index)
		{
			RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			GLItem item = Items[index];
			Items.RemoveAt(index);
			_list.Detach(item);
			_list.LayoutRows();
		}

		public void Clear()
		{
			foreach (GLItem item in Items) _list.Detach(item);
			Items.Clear();
			_list.LayoutRows();
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}

	public class GlacialList : ScrollableControl
	{
		private const int _cellMargin = 2;
		private GLItem _hotItem;

		public GlacialList()
		{
			Columns = new GLColumnCollection(this);
			Items = new GLItemCollection(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
			AutoScroll = true;
		}

		public event ChangedEventHandler ItemChangedEvent;

		public GLColumnCollection Columns { get; private set; }
		public GLItemCollection Items { get; private set; }
		public ImageList ImageList { get; set; }
		public bool HeaderVisible { get; set; } = true;
		public bool ShowBorder { get; set; } = true;
		public bool ItemWordWrap { get; set; }
		public Color HotTrackingColor { get; set; } = Color.LightGray;
		/// <summary>
		/// This is only stored here: PaintRows clears the control to BackColor and draws no
		/// background image, so nothing is ever stretched, unlike GlacialList, which scales its
		/// background image to the control when this is set.
		/// </summary>
		public bool BackgroundStretchToFit { get; set; }
		public GLControlStyles ControlStyle { get; set; }
		public bool HotItemTracking { get; set; }
		public bool HoverEvents { get; set; }
		public bool AutoHeight { get; set; } = true;
		public bool Selectable { get; set; } = true;
		public bool SelectOnFocus { get; set; }
		public Color GridColor { get; set; } = Color.LightGray;
		public GLGridLines GridLines { get; set; }
		public GLGridLineStyles GridLineStyle { get; set; }
		/// <summary>
		/// This is only stored: the stub has no header mouse handling, so columns cannot be resized
		/// by dragging their header edges, as GlacialList allows when this is set.
		/// </summary>
		public bool AllowColumnResize { get; set; }
		public bool AllowMultiselect { get; set; }
		public Color SelectionColor { get; set; } = Color.LightGray;

		/// <summary>Height of a row: the font, or the images when they are higher.</summary>
		public int ItemHeight
		{
			get
			{
				int height = Font.Height + 2 * _cellMargin;
				if (ImageList != null) height = Math.Max(height, ImageList.ImageSize.Height + 2 * _cellMargin);
				return height;
			}
		}

		/// <summary>The selected items, in list order.</summary>
		public ArrayList SelectedItems
		{
			get
			{
				ArrayList selected = new ArrayList();
				foreach (GLItem item in Items.Items)
				{
					if (item.Selected) selected.Add(item);
				}
				return selected;
			}
		}

		private int HeaderHeight { get { return HeaderVisible ? ItemHeight : 0; } }

		/// <summary>Orders the items by the comparer (Unsorted and Ascending alike), items it finds equal in their order.</summary>
		public void SortItems(IComparer comparer, SortDirections direction)
		{
			List<GLItem> items = Items.Items;
			GLItem[] sorted = items.ToArray();
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (a, b) =>
			{
				int result = comparer.Compare(sorted[a], sorted[b]);
				return result != 0 ? result : a.CompareTo(b);
			});
			items.Clear();
			foreach (int i in order) items.Add(sorted[i]);
			LayoutRows();
		}

		/// <summary>Places the embedded controls and draws the rows on the graphics.</summary>
		public void DrawRows(Graphics graphics)
		{
			LayoutRows();
			PaintRows(graphics);
		}

		internal void LayoutColumns()
		{
			int fixedWidth = 0;
			float relative = 0;
			int digitWidth = TextRenderer.MeasureText("0", Font).Width;
			foreach (GLColumn column in Columns)
			{
				if (column.WidthRelative > 0) relative += column.WidthRelative;
				else
				{
					if (column.WidthDigits > 0) column.SetWidth(column.WidthDigits * digitWidth + 4 * _cellMargin);
					fixedWidth += column.Width;
				}
			}
			int left = Math.Max(0, ClientSize.Width - fixedWidth - (ShowBorder ? 2 : 0));
			foreach (GLColumn column in Columns)
			{
				if (column.WidthRelative > 0) column.SetWidth((int)(left * column.WidthRelative / relative));
			}
			LayoutRows();
		}

		internal void LayoutRows()
		{
			int top = HeaderHeight + AutoScrollPosition.Y;
			foreach (GLItem item in Items.Items)
			{
				int x = AutoScrollPosition.X;
				for (int i = 0; i < item.SubItems.Count && i < Columns.Count; i++)
				{
					Control control = item.SubItems[i].Control;
					if (control != null)
					{
						if (control.Parent != this) Controls.Add(control);
						control.Bounds = new Rectangle(x + 1, top + 1, Columns[i].Width - 2, ItemHeight - 2);
					}
					x += Columns[i].Width;
				}
				top += ItemHeight;
			}
			AutoScrollMinSize = new Size(0, HeaderHeight + Items.Count * ItemHeight);
			Invalidate();
		}

		internal void Detach(GLItem item)
		{
			foreach (GLSubItem subItem in item.SubItems)
			{
				if (subItem.Control != null) Controls.Remove(subItem.Control);
			}
			if (item == _hotItem) _hotItem = null;
			item.List = null;
		}

		internal void OnSelectionChanged(GLItem item)
		{
			if (item.Selected && !AllowMultiselect)
			{
				foreach (GLItem other in Items.Items)
				{
					if (other != item) other.SetSelected(false);
				}
			}
			Invalidate();
			if (ItemChangedEvent != null) ItemChangedEvent(this, new ChangedEventArgs(ChangedTypes.SelectionChanged, item));
		}

		private GLItem ItemAt(int y)
		{
			int index = (y - HeaderHeight - AutoScrollPosition.Y) / ItemHeight;
			return y >= HeaderHeight && index >= 0 && index < Items.Count ? Items[index] : null;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutColumns();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			LayoutColumns();
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (SelectOnFocus) Focus();
			GLItem item = ItemAt(e.Y);
			if (!Selectable || item == null) return;
			if (AllowMultiselect && (ModifierKeys & Keys.Control) == Keys.Control) item.Selected = !item.Selected;
			else
			{
				foreach (GLItem other in Items.Items) other.SetSelected(false);
				item.SetSelected(false);
				item.Selected = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			GLItem item = HotItemTracking || ControlStyle == GLControlStyles.HotTracking ? ItemAt(e.Y) : null;
			if (item != _hotItem)
			{
				_hotItem = item;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_hotItem = null;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			PaintRows(e.Graphics);
		}

		private static StringFormat CreateFormat(ContentAlignment alignment, bool wrap)
		{
			StringFormat format = new StringFormat();
			string name = alignment.ToString();
			format.Alignment = name.EndsWith("Left") ? StringAlignment.Near : name.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
			format.LineAlignment = name.StartsWith("Top") ? StringAlignment.Near : name.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			if (!wrap) format.FormatFlags |= StringFormatFlags.NoWrap;
			return format;
		}

		private void PaintRows(Graphics g)
		{
			g.Clear(BackColor);
			int width = ClientSize.Width;
			using (Pen gridPen = new Pen(GridColor))
			{
				gridPen.DashStyle = GridLineStyle == GLGridLineStyles.Dot ? DashStyle.Dot : DashStyle.Solid;
				int top = HeaderHeight + AutoScrollPosition.Y;
				foreach (GLItem item in Items.Items)
				{
					Rectangle row = new Rectangle(0, top, width, ItemHeight);
					if (item.Selected) { using (Brush b = new SolidBrush(SelectionColor)) g.FillRectangle(b, row); }
					else if (item == _hotItem) { using (Brush b = new SolidBrush(HotTrackingColor)) g.FillRectangle(b, row); }
					int x = AutoScrollPosition.X;
					for (int i = 0; i < Columns.Count; i++)
					{
						Rectangle cell = new Rectangle(x + _cellMargin, top, Columns[i].Width - 2 * _cellMargin, ItemHeight);
						GLSubItem subItem = i < item.SubItems.Count ? item.SubItems[i] : null;
						if (subItem != null && subItem.Control == null)
						{
							if (ImageList != null && subItem.ImageIndex >= 0 && subItem.ImageIndex < ImageList.Images.Count)
							{
								Size size = ImageList.ImageSize;
								int imageX = subItem.ImageAlignment == HorizontalAlignment.Center ? cell.X + (cell.Width - size.Width) / 2
									: subItem.ImageAlignment == HorizontalAlignment.Right ? cell.Right - size.Width : cell.X;
								g.DrawImage(ImageList.Images[subItem.ImageIndex], imageX, top + (ItemHeight - size.Height) / 2, size.Width, size.Height);
								if (subItem.ImageAlignment == HorizontalAlignment.Left) cell = new Rectangle(cell.X + size.Width + _cellMargin, cell.Y, cell.Width - size.Width - _cellMargin, cell.Height);
							}
							using (Brush b = new SolidBrush(item.ForeColor))
							using (StringFormat format = CreateFormat(Columns[i].TextAlignment, ItemWordWrap))
							{
								g.DrawString(subItem.Text, Font, b, cell, format);
							}
						}
						x += Columns[i].Width;
						if (GridLines == GLGridLines.Both) g.DrawLine(gridPen, x - 1, top, x - 1, top + ItemHeight - 1);
					}
					top += ItemHeight;
					if (GridLines == GLGridLines.Both) g.DrawLine(gridPen, 0, top - 1, width, top - 1);
				}
			}
			if (HeaderVisible)
			{
				int x = AutoScrollPosition.X;
				g.FillRectangle(SystemBrushes.Control, 0, 0, width, HeaderHeight);
				foreach (GLColumn column in Columns)
				{
					Rectangle cell = new Rectangle(x, 0, column.Width, HeaderHeight);
					using (StringFormat format = CreateFormat(column.TextAlignment, false))
					{
						g.DrawString(column.Text ?? string.Empty, Font, SystemBrushes.ControlText, new Rectangle(cell.X + _cellMargin, 0, cell.Width - 2 * _cellMargin, cell.Height), format);
					}
					ControlPaint.DrawBorder3D(g, cell, Border3DStyle.Etched);
					x += column.Width;
				}
			}
			if (ShowBorder) ControlPaint.DrawBorder(g, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
		}
	}
}
