/*
 * Shows a modal message box with up to three choice buttons and returns the value string of the
 * choice made. ShowDialog stores the button values and fills the texts from resource keys.
 * CalcControlSizes then lays out the message, the optional do-not-display check box and the button
 * row, and SetTabOrder gives the button named by valueFocus tab index 0. Button clicks, Escape,
 * closing and Return set _value, which ShowDialog returns after the dialog closes. GetInstance
 * hands out one reused instance, so ShowDialog resets the fields and controls it uses before
 * showing. Messages the user marks as not to show again are stored in GuiReusableSettings and
 * skipped on later calls.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.GlobalUtil;
using Belmebex.GuiTemplates;
using Belmebex.GuiTemplates.Forms;
using Belmebex.GuiTemplates.Controls;
using Belmebex.Resources;
using Belmebex.Game;


using EventHandler = Belmebex.GlobalUtil.EventHandler;
using EventArgs = System.EventArgs;

#endregion

namespace Belmebex.GuiReusable.Forms
{
	public class FormMessageBox : ChildFormTemplate
	{
		private static FormMessageBox _singleInstance = null;
		
		/// <summary>
		/// Creates the shared instance on first request and then returns it, so fields left by one
		/// ShowDialog call remain until the next call overwrites them.
		/// </summary>
		public static FormMessageBox GetInstance()
		{
			if(_singleInstance == null)
			{
				_singleInstance = new FormMessageBox();
			}
			
			return(_singleInstance);
		}
		
		/// <summary>
		/// Minimum layout width, taken from the designer Width in the constructor and rescaled in
		/// ScaleCore; every CalcControlSizes run starts from it.
		/// </summary>
		private int _minWidthForm = 0;
		
		/// <summary>
		/// Height limit that CalcControlSizes tries to stay under; ScaleCore rescales it with dy.
		/// </summary>
		private int _maxHeightForm = 0;
		
		private int _minWidthButton = 62;
		
		private int _widthButtonExtra = 15;
		
		/// <summary>
		/// Dialog result: it is emptied before showing, then set from the clicked button's value
		/// or, on cancel, from _valueCancel.
		/// </summary>
		private string _value = null;
		public string Value
		{
			get
			{
				return(_value);
			}
		}
		
		/// <summary>
		/// Caller-given value for each button; it serves both as the resource key for the button
		/// text and as the value returned when that button is clicked.
		/// </summary>
		private string _valueButton1 = null;
		
		private string _valueButton2 = null;
		
		private string _valueButton3 = null;
		
		private string _valueCancel = null;
		
		/// <summary>
		/// Whether the do-not-display check box is offered; it also decides whether the check box
		/// counts towards the height in CalcControlSizes.
		/// </summary>
		private bool _doNotDisplayPoss = false;		
		private ButtonTemplate button1;
		private ButtonTemplate button2;
		private ButtonTemplate button3;
		
		/// <summary>
		/// Holds the choice buttons first, then buttonView and buttonHide; SetTabOrder walks this
		/// order cyclically, so reordering it changes the tab order.
		/// </summary>
		private ButtonTemplate[] _buttons;
		
		public FormMessageBox()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			this._utilResource = UtilResource.GetInstance();
			
			this._guiReusableSettings = GuiReusableSettings.GetInstance();
			
			this.Icon = new Icon(this._utilResource.GetResourceStream("icons/common/app.ico"));
			
			// Built after InitializeComponent, since the button fields are null until then.
			_buttons = new ButtonTemplate[]
			{
				button1,
				button2,
				button3,
				buttonView,
				buttonHide
			};

			DrawStyle = ChildFormTemplateDrawStyle.Style2;
			
			this.textboxMoreInfo.GotFocus += new System.EventHandler(this.textboxMoreInfo_GotFocus);
			
			this._minWidthForm = Width;
			
			//lets not use more than 40% of the screen...
			this._maxHeightForm = (int)(Screen.GetWorkingArea(this).Height * 0.4f);
		}
		#region Private Functions
		
		/// <summary>
		/// Gives tab index 0 to the button whose value equals valueFocus and numbers the rest
		/// cyclically in _buttons order. For example, focusing button2 gives button2 0, button3 1,
		/// buttonView 2, buttonHide 3 and button1 4. If valueFocus matches none of the three
		/// values, the tab indexes are left as they were; with equal values, the first match in the
		/// order button1, button2, button3 wins.
		/// </summary>
		private void SetTabOrder(string valueFocus)
		{
			ButtonTemplate buttonFocus = null;
			
			if(valueFocus == this._valueButton1)
			{
				buttonFocus = this.button1;
			}
			else if(valueFocus == this._valueButton2)
			{
				buttonFocus = this.button2;
			}
			else if(valueFocus == this._valueButton3)
			{
				buttonFocus = this.button3;
			}
			
			for(int i=0; i<_buttons.Length; i++)
			{
				if(_buttons[i] == buttonFocus)
				{
					int j = 0;
					
					int k = i;
					
					// Visits each entry once, wrapping k back to 0 at the end of the array and
					// stopping when it returns to i.
					do
					{
						_buttons[k].TabIndex = j;
						
						j++;
						
						k++;
						
						if(k==_buttons.Length)
						{
							k=0;
						}
					}
					while(i != k);
				
					break;
				}
			}
		}
		
		/// <summary>
		/// Sizes the form to the message in one pass at the minimum width. If that height exceeds
		/// _maxHeightForm, a second pass runs with the width multiplied by height over limit,
		/// capped at the working-area width, and its height is then accepted whatever it is. For
		/// example, a minimum width of 400, a height of 600 and a limit of 400 give a factor of 1.5
		/// and a width of 600.
		/// </summary>
		private void CalcControlSizes()
		{
			bool reachedHeight = false;
			
			this.Width = this._minWidthForm;
			
			int bottom = 0;
			
			while(true)
			{
				this.labelMessage.Left = UtilConstants.MarginXControls * 2;
				
				this.labelMessage.MinimumSize = new Size(1, 1);
				
				// The label's maximum width follows the current form width, so the second pass
				// lays the label out against the wider form.
				this.labelMessage.MaximumSize = new Size(this.Width - UtilConstants.MarginXControls * 3, Screen.GetWorkingArea(this).Height);
				
				this.labelMessage.Top = UtilConstants.MarginYControls * 2;

				this.checkBoxDoNotDisplay.Left = this.labelMessage.Left;
				
				this.checkBoxDoNotDisplay.Top = this.labelMessage.Bottom + UtilConstants.MarginYControls * 2;
				
				bottom = 0;
				
				if(_doNotDisplayPoss)
				{
					bottom = this.checkBoxDoNotDisplay.Bottom + UtilConstants.MarginYControls * 2;	
				}
				else
				{
					bottom = this.labelMessage.Bottom + UtilConstants.MarginYControls * 2;	
				}
				
				// Non-client height (title bar and borders) is added so that the client area, not
				// the whole window, fits the content.
				int chromeHeight = this.Bounds.Height - this.ClientRectangle.Height;
				
				this.Height = bottom + this.buttonView.Height + UtilConstants.MarginYControls + chromeHeight;	
				
				if(reachedHeight || this.Height <= this._maxHeightForm)
				{
					break;
				}
				
				float scaleFactor = (float)this.Height / (float)this._maxHeightForm;
				
				this.Width = (int)(this._minWidthForm * scaleFactor) > Screen.GetWorkingArea(this).Width ? Screen.GetWorkingArea(this).Width : (int)(this._minWidthForm * scaleFactor);
				
				reachedHeight = true;
			}
			
			// The three choice buttons share one width: that of the widest auto-sized button, but
			// never narrower than buttonView.
			int maxWidth = this.buttonView.Width;
			
			foreach(ButtonTemplate button in _buttons)
			{
				if(button != this.buttonView && button != this.buttonHide && button.Width > maxWidth)
				{
					maxWidth = button.Width;
				}	
			}
			
			foreach(ButtonTemplate button in _buttons)
			{
				button.Top = bottom;
				
				if(button != this.buttonView && button != this.buttonHide)
				{
					button.AutoSize = false;
					
					button.Width = maxWidth;
					
					button.Height = this.buttonView.Height;
					
					// A choice button with empty text is hidden but still keeps its place in the
					// right-aligned row.
					button.Visible = button.Text.Length > 0;
				}
			}
			
			// The row is right-aligned, going leftwards from button3; buttonView and buttonHide
			// keep their designer Left and only take the row's Top.
			button3.Left = this.Width - UtilConstants.MarginXControls * 2 - button3.Width;
			
			button2.Left = button3.Left - button2.Width - UtilConstants.MarginXControls;
			
			button1.Left = button2.Left - button1.Width - UtilConstants.MarginXControls;
			
			// The more-info box sits below the button row and becomes visible only through
			// buttonView_Click, which grows the form to show it.
			this.textboxMoreInfo.Top = button3.Bottom + UtilConstants.MarginYControls * 2;
		}
		
		#endregion
		
		#region Protected Functions
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private Label labelButtonTest;
		private CheckBoxTemplate checkBoxDoNotDisplay;
		private System.ComponentModel.IContainer components;
		private LinkLabelTemplate labelMessage;
		private ButtonTemplate buttonView;
		private UtilResource _utilResource = null;
		private GuiReusableSettings _guiReusableSettings = null;
		private TextboxTemplate textboxMoreInfo;
		private ButtonTemplate buttonHide;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMessageBox));
			this.button1 = new Belmebex.GuiTemplates.Controls.ButtonTemplate();
			this.button2 = new Belmebex.GuiTemplates.Controls.ButtonTemplate();
			this.button3 = new Belmebex.GuiTemplates.Controls.ButtonTemplate();
			this.labelMessage = new Belmebex.GuiTemplates.Controls.LinkLabelTemplate();
			this.labelButtonTest = new System.Windows.Forms.Label();
			this.buttonView = new Belmebex.GuiTemplates.Controls.ButtonTemplate();
			this.textboxMoreInfo = new Belmebex.GuiTemplates.Controls.TextboxTemplate();
			this.buttonHide = new Belmebex.GuiTemplates.Controls.ButtonTemplate();
			this.checkBoxDoNotDisplay = new Belmebex.GuiTemplates.Controls.CheckBoxTemplate();
			this.SuspendLayout();
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.BackColor = System.Drawing.Color.White;
			this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.button1.ForeColor = System.Drawing.Color.Black;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.BackColor = System.Drawing.Color.White;
			this.button2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.button2.ForeColor = System.Drawing.Color.Black;
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			resources.ApplyResources(this.button3, "button3");
			this.button3.BackColor = System.Drawing.Color.White;
			this.button3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.button3.ForeColor = System.Drawing.Color.Black;
			this.button3.Name = "button3";
			this.button3.UseVisualStyleBackColor = false;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.BackColor = System.Drawing.Color.Transparent;
			this.labelMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.labelMessage.ForeColor = System.Drawing.Color.Black;
			this.labelMessage.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.labelMessage.LinkColor = System.Drawing.Color.RoyalBlue;
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			// 
			// labelButtonTest
			// 
			resources.ApplyResources(this.labelButtonTest, "labelButtonTest");
			this.labelButtonTest.Name = "labelButtonTest";
			// 
			// buttonView
			// 
			resources.ApplyResources(this.buttonView, "buttonView");
			this.buttonView.BackColor = System.Drawing.Color.White;
			this.buttonView.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonView.ForeColor = System.Drawing.Color.Black;
			this.buttonView.Name = "buttonView";
			this.buttonView.UseVisualStyleBackColor = false;
			this.buttonView.Click += new System.EventHandler(this.buttonView_Click);
			// 
			// textboxMoreInfo
			// 
			resources.ApplyResources(this.textboxMoreInfo, "textboxMoreInfo");
			this.textboxMoreInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textboxMoreInfo.ForeColor = System.Drawing.Color.Black;
			this.textboxMoreInfo.Name = "textboxMoreInfo";
			this.textboxMoreInfo.TabStop = false;
			// 
			// buttonHide
			// 
			resources.ApplyResources(this.buttonHide, "buttonHide");
			this.buttonHide.BackColor = System.Drawing.Color.White;
			this.buttonHide.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonHide.ForeColor = System.Drawing.Color.Black;
			this.buttonHide.Name = "buttonHide";
			this.buttonHide.UseVisualStyleBackColor = false;
			this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
			// 
			// checkBoxDoNotDisplay
			// 
			resources.ApplyResources(this.checkBoxDoNotDisplay, "checkBoxDoNotDisplay");
			this.checkBoxDoNotDisplay.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxDoNotDisplay.ForeColor = System.Drawing.Color.Black;
			this.checkBoxDoNotDisplay.Name = "checkBoxDoNotDisplay";
			this.checkBoxDoNotDisplay.UseVisualStyleBackColor = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = true;
			this.Controls.Add(this.checkBoxDoNotDisplay);
			this.Controls.Add(this.buttonHide);
			this.Controls.Add(this.textboxMoreInfo);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonView);
			this.Controls.Add(this.labelButtonTest);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FormMessageBox";
			this.Controls.SetChildIndex(this.button1, 0);
			this.Controls.SetChildIndex(this.button2, 0);
			this.Controls.SetChildIndex(this.button3, 0);
			this.Controls.SetChildIndex(this.labelButtonTest, 0);
			this.Controls.SetChildIndex(this.buttonView, 0);
			this.Controls.SetChildIndex(this.labelMessage, 0);
			this.Controls.SetChildIndex(this.textboxMoreInfo, 0);
			this.Controls.SetChildIndex(this.buttonHide, 0);
			this.Controls.SetChildIndex(this.checkBoxDoNotDisplay, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		private void button1_Click(object sender, System.EventArgs e)
		{
			this._value = this._valueButton1;
			
			DialogResult = DialogResult.OK;
		}
		
		private void button2_Click(object sender, System.EventArgs e)
		{
			this._value = this._valueButton2;
			
			DialogResult = DialogResult.OK;
		}
		
		private void button3_Click(object sender, System.EventArgs e)
		{
			this._value = this._valueButton3;
			
			DialogResult = DialogResult.OK;
		}
		
		/// <summary>
		/// Grows the form by the box height plus two margins, and buttonHide_Click subtracts the
		/// same amount; swapping which of the two buttons is visible keeps these calls alternating.
		/// </summary>
		private void buttonView_Click(object sender, System.EventArgs e)
		{
			this.buttonView.Visible = false;
			
			this.buttonHide.Visible = true;
			
			this.textboxMoreInfo.Visible = true;
			
			this.Height += this.textboxMoreInfo.Height + UtilConstants.MarginYControls * 2;
			
			this.buttonHide.Top = this.button3.Top;
		}
		
		private void buttonHide_Click(object sender, System.EventArgs e)
		{
			this.buttonView.Visible = true;
			
			this.buttonHide.Visible = false;
			
			this.textboxMoreInfo.Visible = false;
			
			this.Height -= (this.textboxMoreInfo.Height + UtilConstants.MarginYControls * 2);
			
			this.buttonView.Top = this.button3.Top;
		}
		
		/// <summary>
		/// Hands focus to the button at tab index 0, the one SetTabOrder chose, so that Return and
		/// Space act on it.
		/// </summary>
		private void textboxMoreInfo_GotFocus(object sender, System.EventArgs e)
		{
			for(int i=0; i<_buttons.Length; i++)
			{
				if(_buttons[i].TabIndex == 0)
				{
					_buttons[i].Focus();
	
					break;
				}
			}
		}
		
		#endregion
		
		#region Overridden Functions
		
		/// <summary>
		/// A cancel result, from Escape or from closing a modal dialog through its close box,
		/// replaces any value with _valueCancel.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if(DialogResult == DialogResult.Cancel)
			{
				this._value = this._valueCancel;
			}
			
			base.OnClosing(e);
		}
		
		/// <summary>
		/// Return with nothing chosen yet clicks the choice button at tab index 0 (the valueFocus
		/// button after SetTabOrder) and closes with OK. buttonView and buttonHide are skipped, so
		/// if neither of them nor any choice button holds index 0 as a choice, _value stays empty.
		/// </summary>
		protected override void OnKeyUpSafe(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
			}
			else if(e.KeyCode == Keys.Return)
			{	
				if(this._value == "")
				{
					for(int i=0; i<_buttons.Length; i++)
					{
						if(_buttons[i].TabIndex == 0 && _buttons[i] != this.buttonView && _buttons[i] != this.buttonHide)
						{
							_buttons[i].PerformClick();
						}
					}
				}
				
				DialogResult = DialogResult.OK;
			}
						
			base.OnKeyUpSafe(e);
		}
		
		/// <summary>
		/// Focuses the first visible choice button in the order button1, button2, button3; this can
		/// differ from the valueFocus button that holds tab index 0.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			if(this.button1.Visible)
			{
				this.button1.Focus();
			}
			else if(this.button2.Visible)
			{
				this.button2.Focus();
			}
			else if(this.button3.Visible)
			{
				this.button3.Focus();
			}
		}
		
		/// <summary>
		/// Rescales the pixel fields along with the form so the layout math matches; for example,
		/// dx 1.25 turns a minimum width of 400 into 500.
		/// </summary>
		protected override void ScaleCore(float dx, float dy)
		{
			base.ScaleCore(dx, dy);
			
			this._widthButtonExtra	= (int)Math.Round((double)(_widthButtonExtra	* dx));
			
			this._minWidthButton	= (int)Math.Round((double)(_minWidthButton		* dx));
			
			this._minWidthForm		= (int)Math.Round((double)(_minWidthForm		* dx));
			
			this._maxHeightForm		= (int)Math.Round((double)(_maxHeightForm		* dy));
		}
		
		#endregion
		#region Public Functions
		
		#region ShowDialog overloads
		
		/// <summary>
		/// The shorter overloads default moreInfo to empty, which hides buttonView, and
		/// doNotDisplayPoss to false.
		/// </summary>
		public string ShowDialog(Form owner, string title, string message, string valueButton1, string valueButton2, string valueButton3, string valueCancel, string valueFocus)
		{
			return(ShowDialog(owner, title, message, valueButton1, valueButton2, valueButton3, valueCancel, valueFocus, ""));
		}
		
		public string ShowDialog(Form owner, string title, string message, string valueButton1, string valueButton2, string valueButton3, string valueCancel, string valueFocus, string moreInfo)
		{
			return(ShowDialog(owner, title, message, valueButton1, valueButton2, valueButton3, valueCancel, valueFocus, moreInfo, false));
		}
		
		public string ShowDialog(Form owner, string title, string message, string valueButton1, string valueButton2, string valueButton3, string valueCancel, string valueFocus, string moreInfo, bool doNotDisplayPoss)
		{
			this._doNotDisplayPoss = doNotDisplayPoss;
			
			// A message already stored as do-not-display returns valueFocus at once, as if that
			// button had been chosen, without showing anything.
			if(_doNotDisplayPoss)
			{
				if(_guiReusableSettings.FormMessageBoxDoNotDisplay.ContainsKey(message))
				{
					return(valueFocus);
				}
			}
			
			if(owner == null)
			{
				this.StartPosition = FormStartPosition.CenterScreen;
			}
			else
			{
				this.StartPosition = FormStartPosition.CenterParent;
			}
			
			this.ApplyAutoScaling();
			
			this.checkBoxDoNotDisplay.Checked = false;
			this.checkBoxDoNotDisplay.Visible = this._doNotDisplayPoss;
			
			this._valueButton1 = valueButton1;
			
			this._valueButton2 = valueButton2;
			
			this._valueButton3 = valueButton3;
			
			this._valueCancel = valueCancel;
			
			// AutoSize is turned back on before the texts are set so each choice button measures
			// its new text; CalcControlSizes turns it off again after reading the widths.
			foreach(ButtonTemplate button in _buttons)
			{
				if(button != this.buttonView && button != this.buttonHide)
				{
					button.AutoSize = true;
				}
			}
			
			this.button1.Text = this._utilResource.GetResourceString(this._valueButton1);
			
			this.button2.Text = this._utilResource.GetResourceString(this._valueButton2);

			this.button3.Text = this._utilResource.GetResourceString(this._valueButton3);

			this.labelMessage.Text = this._utilResource.GetResourceString(message);
			
			this.Text = this._utilResource.GetResourceString(title);

			this.textboxMoreInfo.Text = moreInfo;
			
			this.textboxMoreInfo.Visible = false;
			
			this.buttonHide.Visible = false;
			
			this.buttonView.Visible = this.textboxMoreInfo.Text.Length > 0;
			
			// Layout needs the texts and visibility set above, and SetTabOrder needs the stored
			// button values.
			CalcControlSizes();
			
			SetTabOrder(valueFocus);

			// An empty value marks that no button has been chosen yet, which the Return handling
			// checks.
			this._value = "";
			
			if(owner == null)
			{
				base.ShowDialog();
			}
			else
			{
				base.ShowDialog(owner);
			}
			
			// The check box can only be ticked when it was offered; the stored message key then
			// makes later calls with doNotDisplayPoss true skip the dialog.
			if(this.checkBoxDoNotDisplay.Checked)
			{
				this._guiReusableSettings.FormMessageBoxDoNotDisplay.Add(message, null);
				
				this._guiReusableSettings.Serialize();
			}
			
			return(this._value);
		}
		
		#endregion
		
		#endregion
	}
}
