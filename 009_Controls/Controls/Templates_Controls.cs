/*
 * Defines WinForms control subclasses whose constructors preset colours, fonts and behaviour, so
 * forms get consistent defaults by creating these instead of the base controls. Three of them set
 * a 10-point Verdana font. The GlacialList subclass also implements IFontScaling:
 * ChildFormTemplate.ScaleFonts calls its ScaleFont and does not recurse into it, so it rescales
 * itself and the controls embedded in its subitems.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace Belmebex.GuiTemplates.Controls
{
	//----------------------------------------------------------------------------------------------------------------------
	//      GroupBox
	// 
	public class GroupBoxTemplate : GroupBox
	{
        public GroupBoxTemplate()
        {
            // Bottom and Right anchoring keeps the box at a fixed distance from its parent's
            // bottom-right corner as the parent resizes.
            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.BackColor = Color.Transparent;
            this.FlatStyle = FlatStyle.Flat;
            this.ForeColor = Color.Black;
            // The final argument is the GDI character set, passed as 0.
            this.Font = new Font("Verdana", 10, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))); 

            // Double buffering reduces flicker when the box is repainted.
            this.DoubleBuffered = true;            
        }
    }

	//----------------------------------------------------------------------------------------------------------------------
	//      PictureBox
	// 
	public class PictureBoxTemplate : PictureBox
	{
		public PictureBoxTemplate()
		{
			this.DoubleBuffered = true;
		}
	}


	//----------------------------------------------------------------------------------------------------------------------
	//      GlacialList 
	// 

    public class GlacialListTemplate : GlacialComponents.Controls.GlacialList, Belmebex.GlobalUtil.IFontScaling
    {

        /// <summary>
        /// Running product of every ratio passed to ScaleFont, starting at 1.0.
        /// </summary>
        public float ScaleFactorFont { get { return this._scaleFactorFont; } }
        private float _scaleFactorFont = 1.0f;


        public GlacialListTemplate()
		{
			this.BackColor = Color.White;
			this.HotTrackingColor = Color.LightGray;
			this.BackgroundStretchToFit  = false;
			// Hot tracking highlights the item under the mouse in HotTrackingColor, set above.
			this.ControlStyle               = GlacialComponents.Controls.GLControlStyles.HotTracking;
		    this.HotItemTracking            = true;
		    this.HoverEvents                = false;
		    this.AutoHeight                 = true;
		    this.Selectable                 = true;
		    this.SelectOnFocus              = true;
		    this.GridColor                  = Color.LightGray;
		    this.GridLines                  = GlacialComponents.Controls.GLGridLines.Both;
		    this.GridLineStyle              = GlacialComponents.Controls.GLGridLineStyles.Dot;
		    // Fixed column widths and single selection.
		    this.AllowColumnResize          = false;
			this.AllowMultiselect = false;
			this.SelectionColor = Color.LightGray;
			this.DoubleBuffered = false;

		}

        //----------------------------------------------------------------------------------------------------------------------
        //      ScaleFont
        //      the standard Scale function for Controls scalewas not working,
        //      because it was not scaling the Font Style in a proper way (function in parent control)
        public void ScaleFont(float ratio)
        {
            // Ratios compound, so ScaleFont(1.25) followed by ScaleFont(0.8) leaves the factor at
            // 1.0.
            _scaleFactorFont = ratio * _scaleFactorFont;

            // Font size is read-only, so a new Font is built with the same family, style and unit;
            // for example, 10 points with a ratio of 1.5 becomes 15 points.
            Font = new Font(Font.FontFamily,
                            Font.Size * ratio,
                            Font.Style,
                            Font.Unit);

            // ScaleFonts stops at this control, so fonts of controls hosted in subitems must be
            // scaled here.
            foreach (GlacialComponents.Controls.GLItem item in Items)
            {
                foreach (GlacialComponents.Controls.GLSubItem subitem in item.SubItems)
                {
                    Control sub = subitem.Control;

                    // Subitems without an embedded control are skipped.
                    if (sub != null)
                        sub.Font = new Font(sub.Font.FontFamily,
                                            sub.Font.Size * ratio, 
                                            sub.Font.Style, 
                                            sub.Font.Unit);
                }
            }
        }

    };

	//----------------------------------------------------------------------------------------------------------------------
	//      ListView 
	// 
	public class ListViewTemplate : ListView
	{
		public ListViewTemplate()
		{
			this.ForeColor                  = Color.Black;
			this.Font                       = new Font("Verdana", 10, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.BackColor                  = Color.WhiteSmoke;
			this.BorderStyle                = BorderStyle.FixedSingle;
			this.View                       = View.Details;
			// With the Details view, None hides the column header row.
			this.HeaderStyle				= ColumnHeaderStyle.None;
			this.DoubleBuffered				= false;
		}
	}

	//----------------------------------------------------------------------------------------------------------------------
	//      TableLayoutPanel 
	// 
	public class TableLayoutPanelTemplate : TableLayoutPanel
	{
		public TableLayoutPanelTemplate()
		{
			this.BackColor					= Color.White;
			this.Font                       = new Font("Verdana", 10, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.DoubleBuffered				= false;

			// for embedded childforms in a parent form, that is scrollable.  
			this.HScroll					= true;
			// With AutoSize off the panel keeps its size, so AutoScroll shows scroll bars when the
			// content is larger instead of the panel growing.
			this.AutoSize					= false;
			this.AutoScroll					= true;

		}
	}
}
