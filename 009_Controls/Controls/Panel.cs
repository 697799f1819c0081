/*
 * Implements a panel that the user can resize by dragging its corners and edges, or move by
 * dragging its interior. OnSizeChanged lays out eight 15-pixel grip areas, and OnMouseDown selects
 * the first enabled grip hit, recording grab offsets and the edge that must stay fixed.
 * OnMouseMove only sets the cursor and slides a 4-pixel guide image in the parent; OnMouseUp
 * computes and applies the new bounds once. Size is clamped to configurable limits, and clearing a
 * selection after a size change raises ResizeEnd.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



/*
 *		Panel whose edges and corners can be dragged to resize it, and which can optionally be moved by dragging.
 *		This is a replacement for the standard Panel control.
 * 
 */

namespace Belmebex.GuiTemplates.Controls
{
	public class PanelTemplate : Panel
	{
		/// <summary>
		/// Raised with null event data when a grip selection is cleared after the size changed
		/// during that selection; a plain move never raises it.
		/// </summary>
		public event EventHandler ResizeEnd;
		#region Selected corner properties
		/// <summary>
		/// Each selection setter acts only on a real change and always resets _sizeChanged. When
		/// the flag turns false after a size change, the setter first raises ResizeEnd, so turning
		/// a flag on at mouse down starts counting size changes from zero.
		/// </summary>
		private bool NWSelected
		{
			get { return mNWSelected; } 
			set
			{ 
				if (mNWSelected != value)
				{
					mNWSelected = value;

					if (!mNWSelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				}
			}
		}

		private bool NESelected
		{
			get { return mNESelected; } 
			set 
			{ 
				if (mNESelected != value)
				{
					mNESelected = value;

					if (!mNESelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				} 
			}
		}
		private bool SWSelected
		{
			get { return mSWSelected; } 
			set
			{
				if (mSWSelected != value)
				{
					mSWSelected = value;

					if (!mSWSelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				}	
			}
		}
		private bool SESelected
		{
			get { return mSESelected; }
			set 
			{
				if (mSESelected != value)
				{
					mSESelected = value;

					if (!mSESelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				}	
			}
		}
		private bool NSelected
		{
			set 
			{
				if (mNSelected != value)
				{
					mNSelected = value;
					if (!mNSelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				}			
			} 
			get { return mNSelected; }
		}
        private bool ESelected
        {
            set
            {
                if (mESelected != value)
                {
                    mESelected = value;
                    if (!mESelected && _sizeChanged && ResizeEnd != null)
                    {
                        ResizeEnd(this, null);
                    }
                    _sizeChanged = false;
                }
            }
            get { return mESelected; }
        }
		private bool WSelected
		{
			set 
			{
				if (mWSelected != value)
				{
					mWSelected = value;
					if (!mWSelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				}	
			} 
			get { return mWSelected; }
		}
		private bool SSelected
		{
			set 
			{
				if (mSSelected != value)
				{
					mSSelected = value;
					if (!mSSelected && _sizeChanged && ResizeEnd != null)
					{
						ResizeEnd(  this , null );
					}
					_sizeChanged = false;
				}	
			} 
			get { return mSSelected; }
		}

		#endregion

		#region Can resize accessors
		private bool _canResizeNW;
		/// <summary>
		/// The resize and move flags all start false, so a new panel ignores drags until they are
		/// enabled. A hit on a grip whose flag is off falls through to the later tests in the mouse
		/// handlers.
		/// </summary>
		public bool CanResizeNW
		{
			get { return _canResizeNW; }
			set { _canResizeNW = value; }
		}

		private bool _canResizeNE;
		public bool CanResizeNE
		{
			get { return _canResizeNE; }
			set { _canResizeNE = value; }
		}

		private bool _canResizeSW;
		public bool CanResizeSW
		{
			get { return _canResizeSW; }
			set { _canResizeSW = value; }
		}

		private bool _canResizeSE;
		public bool CanResizeSE
		{
			get { return _canResizeSE; }
			set { _canResizeSE = value; }
		}

		private bool _canResizeN;
		public bool CanResizeN
		{
			get { return _canResizeN; }
			set { _canResizeN = value; }
		}

		private bool _canResizeE;
		public bool CanResizeE
		{
			get { return _canResizeE; }
			set { _canResizeE = value; }
		}

		private bool _canResizeW;
		public bool CanResizeW
		{
			get { return _canResizeW; }
			set { _canResizeW = value; }
		}

		private bool _canResizeS;
		public bool CanResizeS
		{
			get { return _canResizeS; }
			set { _canResizeS = value; }
		}

		#endregion

		#region Can move accessor
		private bool _canMove;
		public bool CanMove
		{
			get { return _canMove; }
			set { _canMove = value; }
		}

		#endregion

		#region Width, height accesors and limiters

		/// <summary>
		/// The maximums start with no upper limit and the minimums start at zero.
		/// </summary>
		private int _maxWidth = int.MaxValue;
		private int _maxHeight = int.MaxValue;

		/// <summary>
		/// These hide Control.Width and Control.Height instead of overriding them, so the limits
		/// apply only when the panel is used through a PanelTemplate reference.
		/// </summary>
		public int Width
		{
			set
			{
				// Clamping ends any drag in progress, and DeselectAllCorners runs before the base
				// size is applied.
				if (value < _minWidth)
				{
					value = _minWidth;
					DeselectAllCorners();
				}
				if ( value > _maxWidth)
				{
					value = _maxWidth;
					DeselectAllCorners();
				}
				base.Width = value;
			}
			get
			{
				return base.Width;
			}
		}

		public int Height
		{
			set
			{
				if (value < _minHeight)
				{
					value = _minHeight;
					DeselectAllCorners();
				}
				if (value > _maxHeight)
				{
					value = _maxHeight;
					DeselectAllCorners();
				}
				base.Height = value;
			}
			get
			{
				return base.Height;
			}
		}

		private int _minWidth;
		/// <summary>
		/// Raising the minimum also lifts the maximum when needed, then Width = Width reapplies the
		/// clamp. For example, a panel 100 pixels wide becomes 150 wide when MinWidth is set to
		/// 150.
		/// </summary>
		public int MinWidth
		{
			get
			{
				return _minWidth;
			}
			set
			{
				_minWidth = value;
				if (_maxWidth < _minWidth)
				{
					_maxWidth = _minWidth;
				}
				Width = Width;
			}
		}

		/// <summary>
		/// A maximum below the minimum is raised to the minimum, so the minimum takes precedence.
		/// </summary>
		public int MaxWidth
		{
			get
			{
				return _maxWidth;
			}
			set
			{
				_maxWidth = value;
				if (_maxWidth < _minWidth)
				{
					_maxWidth = _minWidth;
				}
				Width = Width;
			}
		}

		private int _minHeight;
		/// <summary>
		/// Follows the same rules as MinWidth and MaxWidth, applied to Height.
		/// </summary>
		public int MinHeight
		{
			get
			{
				return _minHeight;
			}
			set
			{
				_minHeight = value;
				if (_maxHeight < _minHeight)
				{
					_maxHeight = _minHeight;
				}
				Height = Height;
			}
		}

		public int MaxHeight
		{
			get
			{
				return _maxHeight;
			}
			set
			{
				_maxHeight = value;
				if (_maxHeight < _minHeight)
				{
					_maxHeight = _minHeight;
				}
				Height = Height;
			}
		}

		#endregion

		/// <summary>
		/// Indicates if a certain edge was actually resized while the sizing edge was selected.
		/// Initially false
		/// </summary>
		private bool _sizeChanged;

		/// <summary>
		/// When resizing west or north edges, the mouse movements are not registered, but the distance between opposite edge and mouse pointer is
		/// Therefore the opposite edge position must be stored
		/// </summary>
		private Point storedOpposite = new Point( 0 , 0 );

		// In the mouse up event, the offset is substracted from the mouse location and the resulting Point is the new top left corner of the panel
		#region Offset variables
		private int mNWxOffset;
		private int mNWyOffset;
		private int mNExOffset;
		private int mNEyOffset;
		private int mSExOffset;
		private int mSEyOffset;
		private int mSWxOffset;
		private int mSWyOffset;
		private int mNyOffset;
		private int mSyOffset;
		private int mWxOffset;
		private int mExOffset;
		#endregion

		/// <summary>
		/// These hold the grab point inside the panel at mouse down, used on release to place the
		/// panel under the cursor when moving.
		/// </summary>
		private int mCentralXOffset;
		private int mCentralYOffset;

		#region Rectangles
		/// <summary>
		/// Grip hit areas in panel client coordinates, rebuilt on every size change.
		/// </summary>
		private Rectangle mNWRect;
		private Rectangle mNERect;
		private Rectangle mSWRect;
		private Rectangle mSERect;
		private Rectangle mNRect;
		private Rectangle mERect;
		private Rectangle mWRect;
		private Rectangle mSRect;
		#endregion
		
		#region Corner selection variables
		private bool mNWSelected;
		private bool mNESelected;
		private bool mSWSelected;
		private bool mSESelected;
		private bool mNSelected;
		private bool mESelected;
		private bool mWSelected;
		private bool mSSelected;
		#endregion
		
		private Belmebex.Resources.UtilResource		_utilResource = null;
		/// <summary>
		/// Guide images shown in the parent during edge drags: the vertical one for the west and
		/// east edges, the horizontal one for north and south. Corner drags show no guide.
		/// </summary>
		private	PictureBoxTemplate _pbVerticaal					= new PictureBoxTemplate();
		private PictureBoxTemplate _pbHorizontaal				= new PictureBoxTemplate();

		public PanelTemplate() 
		{
			// In the designer only the bare panel is built; the resource images and guide sizes
			// are set up only at run time.
			if ( LicenseManager.UsageMode == LicenseUsageMode.Runtime )
			{
				_utilResource						= Belmebex.Resources.UtilResource.GetInstance();

				_pbVerticaal.BackgroundImage		= _utilResource.GetImage("images/common/paneltemplate/verticaal.bmp" );
				_pbVerticaal.Visible				= false;
				_pbVerticaal.Width					= 4;

				_pbHorizontaal.BackgroundImage		= _utilResource.GetImage("images/common/paneltemplate/horizontaal.bmp");
				_pbHorizontaal.Visible				= false;
				_pbHorizontaal.Height				= 4;

				DoubleBuffered						= false;
			}
		}

		/// <summary>
		/// Every grip flag is cleared through its setter, so the grip that was selected can raise
		/// ResizeEnd.
		/// </summary>
		private void DeselectAllCorners()
		{
			NWSelected = false; NESelected = false; SWSelected = false; SESelected = false; NSelected = false; SSelected = false; ;WSelected = false; ESelected = false;
		}

		#region OnSizeChanged : positions the selectable corners
		/// <summary>
		/// Marks the size as changed for the current selection and rebuilds the grips. With Width
		/// 200 the NE corner covers x 184 to 198, while the N edge runs from 16 to 199 and overlaps
		/// it; the mouse handlers test corners first, so the corners win there.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			_sizeChanged = true;

			mNWRect = new Rectangle (	0			,	0			,	15	,	15	);
			mNERect = new Rectangle (	Width-16	,	0			,	15	,	15	);
			mSWRect = new Rectangle (	0			,	Height-16	,	15	,	15	);
			mSERect = new Rectangle (	Width-16	,	Height-16	,	15	,	15	);
			mNRect = new Rectangle	(	16			,	0			, Width-16,	15	);
			mERect = new Rectangle	(	Width - 16	,	16			,	15	,	Height-16	);
			mWRect = new Rectangle	(	0			, 	16			,	15	, Height-16		);
			mSRect = new Rectangle	(	16			, 	Height-16	, Width-16	,	15 		);
			base.OnSizeChanged (e);
		}
		#endregion

		#region OnMouseDown : calculates the offsets, sets the 'selected' booleans for corners/edges
		/// <summary>
		/// Grips are tested in a fixed order (four corners, then N, S, W, E, then the interior),
		/// and the first one that is both hit and enabled is selected. Offsets record where the
		/// grip was grabbed; when the top or left edge moves, storedOpposite keeps the fixed edge
		/// in parent coordinates.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (mNWRect.Contains(e.X, e.Y) && CanResizeNW)
			{
				NWSelected = true;
				mNWxOffset = e.X;
				mNWyOffset = e.Y;
				storedOpposite.X = Location.X + Width ;
				storedOpposite.Y = Location.Y + Height;
			}
			else if (mNERect.Contains(e.X, e.Y) && CanResizeNE)
			{
				NESelected = true;
				mNExOffset = Width - e.X;
				mNEyOffset = e.Y;
				storedOpposite.X = Location.X;
				storedOpposite.Y = Location.Y + Height;
			}
			else if (mSWRect.Contains(e.X, e.Y) && CanResizeSW)
			{
				SWSelected = true;
				mSWxOffset = e.X;
				mSWyOffset = Height - e.Y;
				storedOpposite.X = Location.X + Width;
				storedOpposite.Y = Location.Y;
			}
			else if (mSERect.Contains(e.X, e.Y) && CanResizeSE)
			{
				SESelected = true;
				mSExOffset = Width - e.X;
				mSEyOffset = Height - e.Y;
			}
			else if (mNRect.Contains(e.X, e.Y) && CanResizeN)
			{
				// The guide is placed at the cursor in parent coordinates and spans the panel's
				// width, so Parent must be set here.
				Point p = Parent.PointToClient(Cursor.Position);
				// add it to parent
				_pbHorizontaal.Top		= p.Y;
				_pbHorizontaal.Left		= Left;
				_pbHorizontaal.Width	= Width;
				
				_pbHorizontaal.Visible	= true;

				
				NSelected = true;
				mNyOffset = e.Y;
				storedOpposite.Y = Location.Y + Height;
			}
			else if (mSRect.Contains(e.X, e.Y) && CanResizeS)
			{
				Point p = Parent.PointToClient(Cursor.Position);
				// add it to parent
				_pbHorizontaal.Top		= p.Y;
				_pbHorizontaal.Left		= Left;
				_pbHorizontaal.Width	= Width;
				
				_pbHorizontaal.Visible	= true;


				SSelected = true;
				mSyOffset = Height - e.Y;
			}
			else if (mWRect.Contains(e.X, e.Y) && CanResizeW)
			{
				Point p = Parent.PointToClient(Cursor.Position);
				// add it to parent
				_pbVerticaal.Top		= Top;
				_pbVerticaal.Left		= p.X;
				_pbVerticaal.Height		= Height;

				_pbVerticaal.Visible	= true;


				WSelected = true;
				mWxOffset = e.X;
				storedOpposite.X = Location.X + Width;
			}
			else if (mERect.Contains(e.X, e.Y) && CanResizeE)
			{
				Point p = Parent.PointToClient(Cursor.Position);
				// add it to parent
				_pbVerticaal.Top		= Top;
				_pbVerticaal.Left		= p.X;
				_pbVerticaal.Height		= Height;

				_pbVerticaal.Visible	= true;



				ESelected = true;
				mExOffset = Width - e.X;
				storedOpposite.X = Location.X;
			}
			else if (CanMove)
			{
				mCentralXOffset = e.X;
				mCentralYOffset = e.Y;
			}

			base.OnMouseDown (e);
		}
		#endregion

		#region OnMouseMove
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Because && binds tighter than ||, each test means hovering an enabled grip or that
			// grip already being selected. The second case keeps the cursor right while the
			// pointer is dragged beyond the grip.
			if (mNWRect.Contains(e.X, e.Y) && CanResizeNW || NWSelected)
			{
				Cursor = Cursors.PanNW;
			}
			else if (mNERect.Contains(e.X, e.Y) && CanResizeNE || NESelected)
			{
				Cursor = Cursors.PanNE;
			}
			else if (mSWRect.Contains(e.X, e.Y) && CanResizeSW || SWSelected)
			{
				Cursor = Cursors.PanSW;
			}
			else if (mSERect.Contains(e.X, e.Y) && CanResizeSE || SESelected)
			{
				Cursor = Cursors.PanSE;
			}
			else if (mNRect.Contains(e.X, e.Y) && CanResizeN || NSelected)
			{
				Cursor = Cursors.HSplit;
				if (NSelected)
				{
					// During an edge drag the guide follows the cursor; the panel itself does not
					// change until mouse up.
					Point p = Parent.PointToClient(Cursor.Position);
					_pbHorizontaal.Top		= p.Y;
				}
			}
			else if (mSRect.Contains(e.X, e.Y) && CanResizeS || SSelected)
			{
				Cursor = Cursors.HSplit;
				if (SSelected)
				{
					Point p = Parent.PointToClient(Cursor.Position);
					_pbHorizontaal.Top		= p.Y;
				}
			}
			else if (mWRect.Contains(e.X, e.Y) && CanResizeW || WSelected)
			{
				Cursor = Cursors.VSplit;
				if (WSelected)
				{
					Point p = Parent.PointToClient(Cursor.Position);
					_pbVerticaal.Left		= p.X;
				}
			}
			else if (mERect.Contains(e.X, e.Y) && CanResizeE || ESelected)
			{
				Cursor = Cursors.VSplit;
				if (ESelected )
				{
					Point p = Parent.PointToClient(Cursor.Position);
					_pbVerticaal.Left		= p.X;
				}
			} 
			else if (CanMove)
			{
				Cursor = Cursors.SizeAll;
			}
			else
			{
				Cursor = Cursors.Default;
			}
			
			base.OnMouseMove (e);
		}
		#endregion

		#region OnMouseUp

		/// <summary>
		/// Applies the drag once, using the cursor position in parent coordinates, then hides the
		/// guides and deselects every grip.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// place the panel up to resize
			if (NWSelected )
			{
				Point p = Parent.PointToClient (Cursor.Position);
				// Example: a panel at (100, 50) sized 200 by 120 and grabbed at (5, 5) has
				// storedOpposite (300, 170). Releasing at parent point (80, 40) gives a top-left
				// of (75, 35) and a size of 225 by 135.
				Point newNW = new Point ( p.X - mNWxOffset, p.Y - mNWyOffset);
				int newWidth = storedOpposite.X - newNW.X ;
				int newHeight = storedOpposite.Y - newNW.Y;
				// A result of 25 pixels or less in either direction discards the resize. This
				// threshold is separate from the MinWidth and MinHeight limits.
				if (newWidth > 25 && newHeight > 25)
				{
					Location = newNW;
					Width = newWidth;
					Height = newHeight;
					Invalidate();
				}
			}
			else if (NESelected )
			{
				Point p = Parent.PointToClient (Cursor.Position);
				Point newNE = new Point ( Location.X, p.Y - mNEyOffset);
				// The left edge stays put; adding back mNExOffset, the grab distance from the
				// right edge, lands the right edge that distance past the cursor.
				int newWidth = p.X + mNExOffset - Location.X;
				int newHeight = storedOpposite.Y - newNE.Y;
				if (newWidth > 25 && newHeight > 25)
				{
					Location = newNE;
					Width = newWidth;
					Height = newHeight;
					Invalidate();
				}
			}
			else if (SWSelected)
			{
				Point p = Parent.PointToClient (Cursor.Position);
				Point newSW = new Point (p.X - mSWxOffset, Location.Y);
				int newWidth = storedOpposite.X + mSWxOffset - p.X;
				int newHeight = p.Y +mSWyOffset - Location.Y;
				if (newWidth > 25 && newHeight > 25)
				{
					Location = newSW;
					Width = newWidth;
					Height = newHeight;
					Invalidate();	
				}
			}
			else if (SESelected)
			{
				// The top-left corner does not move, so the event's panel coordinates are enough:
				// the new size is the pointer position plus the distance from the grab point to
				// the far edges.
				int newWidth = e.X + mSExOffset;
				int newHeight = e.Y + mSEyOffset;
				if (newWidth > 25 && newHeight > 25)
				{
					Width = newWidth;
					Height = newHeight;
					Invalidate();
				}
			}
			else if (NSelected)
			{
				Point p = Parent.PointToClient (Cursor.Position);
				Point newN = new Point (Location.X , p.Y - mNyOffset);
				int newHeight = storedOpposite.Y - newN.Y;
				if (newHeight > 25)
				{
					Location = newN;
					Height = newHeight;
					Invalidate();
				}
			}
			else if (SSelected)
			{
				int newHeight = e.Y + mSyOffset;
				if (newHeight > 25)
				{
					Height = newHeight;
					Invalidate();
				}
			}
			else if (WSelected)
			{
				Point p = Parent.PointToClient (Cursor.Position);
				Point newW = new Point(p.X - mWxOffset, Location.Y);
				int newWidth = storedOpposite.X + mWxOffset - p.X;
				if (newWidth > 25)
				{
					Location = newW;
					Width = newWidth;
					Invalidate();
				}
			}
			else if (ESelected)
			{
				int newWidth = e.X + mExOffset;
				if (newWidth > 25)
				{
					Width = newWidth;
					Invalidate();
				}
			}
			else if (CanMove)
			{
				Point p = Parent.PointToClient (Cursor.Position);
				Point newLoc = new Point (p.X - mCentralXOffset, p.Y - mCentralYOffset);
				// No size threshold applies to a move.
				Location = newLoc;
			}
		
			_pbHorizontaal.Visible = false;
			_pbVerticaal.Visible = false;

			// ResizeEnd fires here for a completed resize, because setting Width or Height above
			// marked the size as changed.
			DeselectAllCorners();
			// raise the mouse up event
			base.OnMouseUp (e);
		}
		#endregion

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);
		}

		/// <summary>
		/// At run time each new parent receives the two guide images on top of its other controls.
		/// The panel also starts listening for form deactivation and for key release on the parent,
		/// so it can cancel drags.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			
			if ( Parent != null && LicenseManager.UsageMode == LicenseUsageMode.Runtime )
			{
				Parent.Controls.Add(_pbVerticaal);
				_pbVerticaal.BringToFront(); 

				Parent.Controls.Add(_pbHorizontaal);
				_pbHorizontaal.BringToFront();

				Form parentForm = FindForm();
				if (parentForm != null) parentForm.Deactivate	+=new EventHandler(Parent_Deactivate);
				Parent.KeyUp				+=new KeyEventHandler(Parent_KeyUp);
			}
			
		}

		/// <summary>
		/// Deactivating the form cancels any drag without applying it.
		/// </summary>
		private void Parent_Deactivate(object sender, EventArgs e)
		{
			_pbHorizontaal.Visible = false;
			_pbVerticaal.Visible = false;

			DeselectAllCorners();		
		}

		private void Parent_KeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Escape drops a pending resize the same way: the guides are hidden and the
				// selection is cleared.
				case Keys.Escape:
					// Remove the picture boxes.
					_pbHorizontaal.Visible = false;
					_pbVerticaal.Visible = false;

					// Deselect corners.
					DeselectAllCorners();
					break;
				
			}
		}
	}
}
