/*
 * A clickable label that acts as one radio-style option among its sibling LabelDialogOption
 * controls. Clicking selects it, and selecting one deselects every other one in the same parent.
 * Image index 0 or -1 from an ImageList shows the state. Selecting raises IsSelected and
 * deselecting raises IsDeselected, both with null arguments.
 */
#region Using Directives

using System;
using Belmebex.GlobalUtil;
using Belmebex.GuiTemplates.Controls;

using EventHandler = Belmebex.GlobalUtil.EventHandler;
using EventArgs = System.EventArgs;

#endregion

namespace Belmebex.GuiReusable
{
	public class LabelDialogOption : LabelTemplate
	{
		#region Events
		
		public event EventHandler IsSelected;
		
		public event EventHandler IsDeselected;
		
		#endregion
		
		#region Constructor
		
		public LabelDialogOption()
		{
			Font = new System.Drawing.Font(Font, 
					System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
			
			ForeColor = System.Drawing.Color.RoyalBlue;
			
			Cursor = System.Windows.Forms.Cursors.Hand;
			
			ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		}
		
		#endregion
		
		private bool _selected = false;
		
		public bool Selected
		{
			get
			{
				return(_selected);
			}
			set
			{
				this._selected = value;
				
				// Selecting while Parent is null only stores the flag. Deselecting raises
				// IsDeselected even for a label that was not selected, so every sibling fires it
				// on each selection.
				if(_selected)
				{
					if(Parent != null)
					{
					    foreach(System.Windows.Forms.Control control in Parent.Controls)
						{
						    if(control is LabelDialogOption)
						    {
						        if(!control.Equals(this))
						        {
						            LabelDialogOption labelOption = (LabelDialogOption)control;
						            
						            labelOption.Selected = false;
						        }
						    }
						}	
						
						if(base.ImageList != null)
						{
							base.ImageIndex = 0;
						}
		                
						if(this.IsSelected != null)
						{
		                    this.IsSelected(this, null);
						}
					}
				}
				else
				{
					if(base.ImageList != null)
					{
						base.ImageIndex = -1;
					}
	                
					if(this.IsDeselected != null)
					{
	                    this.IsDeselected(this, null);
					}
				}
			}
		}
		
		protected override void OnClick(EventArgs e)
		{
			Selected = true;
			
			base.OnClick(e);
		}
	}
}
