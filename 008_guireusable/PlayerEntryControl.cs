/*
 * A user control for one player slot that offers three owner-drawn combo boxes: player type, AI
 * personality and color. The constructor fills them from the given arrays and the shared player
 * palette, and the color list ends in a "..." item that opens a shared ColorDialog to add a custom
 * color. Each selection handler clears the cached _playerEntry, and the PlayerEntry getter
 * rebuilds it lazily from the current selections. Setting PlayerEntry pushes values back into the
 * combos. The player type decides whether the color and AI combos are visible, and every resize or
 * scale lays the three combos out again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;

using Belmebex.GuiTemplates.Controls;
using Belmebex.Resources;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using EventArgs = System.EventArgs;

namespace Belmebex.GuiReusable
{
	internal class PlayerEntryControl : UserControl
	{
		/// <summary>
		/// The text for every color item; items differ only by the color passed next to it.
		/// </summary>
		private static string _stringColor = "   ";
		/// <summary>
		/// Both the value and the text of the last color item; the color handler detects it by
		/// comparing SelectedValue with this string.
		/// </summary>
		private static string _comboBoxColorNewColor;
		private static ColorDialog _colorDialog;
		private static UtilResource _utilResource = UtilResource.GetInstance();
		private static UtilColors _utilColors = UtilColors.GetInstance();
		/// <summary>
		/// Staggers the defaults so that successive instances start on different personality and
		/// color entries.
		/// </summary>
		private int _countInstance;
		private PlayerEntry _playerEntry;
		/// <summary>
		/// The index restored when the color dialog is cancelled.
		/// </summary>
		private int _prevComboBoxColorSelectedIndex;
		/// <summary>
		/// A re-entry guard, because the color handler itself changes SelectedIndex and DataSource,
		/// which raise SelectedIndexChanged again.
		/// </summary>
		private bool _processComboBoxColorEvents = true;
		private System.Windows.Forms.TextBox textBoxDummy;
		private Belmebex.GuiTemplates.Controls.ComboBoxCustomDraw comboBoxPlayerType;
		private Belmebex.GuiTemplates.Controls.ComboBoxCustomDraw comboBoxColor;
		private Belmebex.GuiTemplates.Controls.ComboBoxCustomDraw comboBoxPersonalityAI;
		private System.ComponentModel.Container components = null;

		internal event Belmebex.GlobalUtil.EventHandler PlayerTypeChanged;

		/// <summary>
		/// ValueMember is "Object", so SelectedValue is the Object stored in the selected item;
		/// with no selection the unboxing cast throws.
		/// </summary>
		internal PlayerType PlayerType
		{
			get
			{
				return (PlayerType)comboBoxPlayerType.SelectedValue;
			}
		}

		internal Color Color
		{
			get
			{
				return (Color)comboBoxColor.SelectedValue;
			}
		}

		internal PersonalityAITimeBased PersonalityAITimeBased
		{
			get
			{
				return (PersonalityAITimeBased)comboBoxPersonalityAI.SelectedValue;
			}
		}

		internal PlayerEntry PlayerEntry
		{
			get
			{
				// For None nothing is cached, so each call checks the type again.
				if (_playerEntry == null)
				{
					if (this.PlayerType == PlayerType.None)
						this._playerEntry = null;
					else
						this._playerEntry = new PlayerEntry(this.PlayerType, this.PersonalityAITimeBased, this.Color);
				}
				return _playerEntry;
			}
			set
			{
				// A null entry shows the slot as None, which hides the color and AI combos.
				if (value == null)
				{
					comboBoxPlayerType.SelectedValue = PlayerType.None;
				}
				else
				{
					comboBoxPlayerType.SelectedValue = value.PlayerType;
					comboBoxPersonalityAI.SelectedValue = value.PersonalityAI;
					// If the stored personality is not among the offered ones, it falls back to
					// the same staggered default as the constructor.
					if (comboBoxPersonalityAI.SelectedIndex == -1)
					{
						comboBoxPersonalityAI.SelectedIndex = _countInstance % comboBoxPersonalityAI.Items.Count; ;
					}
					comboBoxColor.SelectedValue = value.Color;
					// If the color is not in the list, it is inserted at the top and the list is
					// rebound; an ArrayList raises no change notification, so the combo only sees
					// the new item after DataSource is cleared and set again.
					if (comboBoxColor.SelectedIndex == -1)
					{
						ArrayList arrayList = (ArrayList)comboBoxColor.DataSource;
						arrayList.Insert(0, new ComboBoxItemCustomDraw(value.Color, _stringColor, -1, value.Color));
						comboBoxColor.DataSource = null;
						comboBoxColor.ValueMember = "Object";
						comboBoxColor.DataSource = arrayList;
						comboBoxColor.SelectedIndex = 0;
					}
					// Keeps the restore index in step, so that a later cancelled dialog returns to
					// this color.
					this._prevComboBoxColorSelectedIndex = this.comboBoxColor.SelectedIndex;
				}
				// Visibility is refreshed here as well, because assigning SelectedValue raises the
				// type handler only when the index actually changes.
				this.ColorComboVisible();
				this.AIComboVisible();
			}
		}

		/// <summary>
		/// One dialog, with the full custom-color panel open, is shared by all instances.
		/// </summary>
		static PlayerEntryControl()
		{
			_colorDialog = new ColorDialog();
			_colorDialog.AllowFullOpen = true;
			_colorDialog.FullOpen = true;
			_colorDialog.SolidColorOnly = false;
			_comboBoxColorNewColor = "...";
		}

		internal PlayerEntryControl(int countInstance,
			PlayerTypeDisplay[] possiblePlayerTypeDisplays, PersonalityAIDisplay[] possiblePersonalityAIDisplays):base()
		{
			// The controls must exist before they are filled, and each handler is attached before
			// its initial selection, so that selection already runs the handler.
			this.InitializeComponent();
			this._countInstance = countInstance;

			//playerType combobox
			comboBoxPlayerType.ValueMember = "Object";
			this.comboBoxPlayerType.ImageList = _utilResource.ImageList;
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < possiblePlayerTypeDisplays.Length; i++)
			{
				PlayerTypeDisplay PlayerTypeDisplay = possiblePlayerTypeDisplays[i];
				arrayList.Add(new ComboBoxItemCustomDraw(PlayerTypeDisplay.PlayerType, PlayerTypeDisplay.Description, PlayerTypeDisplay.ImageIndexIcon, System.Drawing.Color.White));
			}
			this.comboBoxPlayerType.DataSource = arrayList;
			this.comboBoxPlayerType.SelectedIndexChanged += new System.EventHandler(comboBoxPlayerType_SelectedIndexChanged);
			this.comboBoxPlayerType.SelectedValue = PlayerType.None;

			//personalityAI combobox
			this.comboBoxPersonalityAI.ValueMember = "Object";
			this.comboBoxPersonalityAI.ImageList = _utilResource.ImageList;
			arrayList = new ArrayList();
			for (int i = 0; i < possiblePersonalityAIDisplays.Length; i++)
			{
				PersonalityAIDisplay PersonalityAIDisplay = possiblePersonalityAIDisplays[i];
				arrayList.Add(new ComboBoxItemCustomDraw(PersonalityAIDisplay.PersonalityAI, PersonalityAIDisplay.Description, PersonalityAIDisplay.ImageIndexIcon, System.Drawing.Color.White));
			}
			this.comboBoxPersonalityAI.DataSource = arrayList;
			this.comboBoxPersonalityAI.SelectedIndexChanged += new System.EventHandler(comboBoxPersonalityAI_SelectedIndexChanged);
			// For example, instance 5 with 3 personalities starts on index 2; an empty array
			// divides by zero.
			this.comboBoxPersonalityAI.SelectedIndex = countInstance % possiblePersonalityAIDisplays.Length;

			//color combobox
			this.comboBoxColor.ValueMember = "Object";
			this.comboBoxColor.ImageList = null;
			arrayList = new ArrayList();
			for (int i = 0; i < _utilColors.ColorsPlayers.Length; i++)
			{
				Color color = _utilColors.ColorsPlayers[i];
				arrayList.Add(new ComboBoxItemCustomDraw(color, PlayerEntryControl._stringColor, -1, color));
			}
			// The "..." entry stores its own string as Object and stays last, so custom colors are
			// inserted at Count - 1.
			arrayList.Add(new ComboBoxItemCustomDraw(PlayerEntryControl._comboBoxColorNewColor, PlayerEntryControl._comboBoxColorNewColor, -1, Color.White));
			this.comboBoxColor.DataSource = arrayList;
			this.comboBoxColor.SelectedIndexChanged += new System.EventHandler(comboBoxColor_SelectedIndexChanged);
			// The index is used without a modulo: with 8 palette colors, instances 0 to 7 get
			// distinct colors, instance 8 lands on "...", and higher instances are out of range.
			this.comboBoxColor.SelectedIndex = countInstance;

			// The slot starts as None.
			this.PlayerEntry = null;

			this.DoubleBuffered = false;
			this.SetSizeControls();
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlayerEntryControl));
			this.textBoxDummy = new System.Windows.Forms.TextBox();
			this.comboBoxColor = new Belmebex.GuiTemplates.Controls.ComboBoxCustomDraw();
			this.comboBoxPlayerType = new Belmebex.GuiTemplates.Controls.ComboBoxCustomDraw();
			this.comboBoxPersonalityAI = new Belmebex.GuiTemplates.Controls.ComboBoxCustomDraw();
			this.SuspendLayout();
			// 
			// textBoxDummy
			// 
			this.textBoxDummy.AccessibleDescription = ((string)(resources.GetObject("textBoxDummy.AccessibleDescription")));
			this.textBoxDummy.AccessibleName = ((string)(resources.GetObject("textBoxDummy.AccessibleName")));
			this.textBoxDummy.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxDummy.Anchor")));
			this.textBoxDummy.AutoSize = ((bool)(resources.GetObject("textBoxDummy.AutoSize")));
			this.textBoxDummy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxDummy.BackgroundImage")));
			this.textBoxDummy.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxDummy.Dock")));
			this.textBoxDummy.Enabled = ((bool)(resources.GetObject("textBoxDummy.Enabled")));
			this.textBoxDummy.Font = ((System.Drawing.Font)(resources.GetObject("textBoxDummy.Font")));
			this.textBoxDummy.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxDummy.ImeMode")));
			this.textBoxDummy.Location = ((System.Drawing.Point)(resources.GetObject("textBoxDummy.Location")));
			this.textBoxDummy.MaxLength = ((int)(resources.GetObject("textBoxDummy.MaxLength")));
			this.textBoxDummy.Multiline = ((bool)(resources.GetObject("textBoxDummy.Multiline")));
			this.textBoxDummy.Name = "textBoxDummy";
			this.textBoxDummy.PasswordChar = ((char)(resources.GetObject("textBoxDummy.PasswordChar")));
			this.textBoxDummy.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxDummy.RightToLeft")));
			this.textBoxDummy.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxDummy.ScrollBars")));
			this.textBoxDummy.Size = ((System.Drawing.Size)(resources.GetObject("textBoxDummy.Size")));
			this.textBoxDummy.TabIndex = ((int)(resources.GetObject("textBoxDummy.TabIndex")));
			this.textBoxDummy.Text = resources.GetString("textBoxDummy.Text");
			this.textBoxDummy.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxDummy.TextAlign")));
			this.textBoxDummy.Visible = ((bool)(resources.GetObject("textBoxDummy.Visible")));
			this.textBoxDummy.WordWrap = ((bool)(resources.GetObject("textBoxDummy.WordWrap")));
			// 
			// comboBoxColor
			// 
			this.comboBoxColor.AccessibleDescription = ((string)(resources.GetObject("comboBoxColor.AccessibleDescription")));
			this.comboBoxColor.AccessibleName = ((string)(resources.GetObject("comboBoxColor.AccessibleName")));
			this.comboBoxColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxColor.Anchor")));
			this.comboBoxColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxColor.BackgroundImage")));
			this.comboBoxColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxColor.Dock")));
			this.comboBoxColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxColor.Enabled = ((bool)(resources.GetObject("comboBoxColor.Enabled")));
			this.comboBoxColor.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxColor.Font")));
			this.comboBoxColor.ForeColor = System.Drawing.Color.Black;
			this.comboBoxColor.ImageList = null;
			this.comboBoxColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxColor.ImeMode")));
			this.comboBoxColor.IntegralHeight = ((bool)(resources.GetObject("comboBoxColor.IntegralHeight")));
			this.comboBoxColor.ItemHeight = ((int)(resources.GetObject("comboBoxColor.ItemHeight")));
			this.comboBoxColor.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxColor.Location")));
			this.comboBoxColor.MaxDropDownItems = ((int)(resources.GetObject("comboBoxColor.MaxDropDownItems")));
			this.comboBoxColor.MaxLength = ((int)(resources.GetObject("comboBoxColor.MaxLength")));
			this.comboBoxColor.Name = "comboBoxColor";
			this.comboBoxColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxColor.RightToLeft")));
			this.comboBoxColor.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxColor.Size")));
			this.comboBoxColor.TabIndex = ((int)(resources.GetObject("comboBoxColor.TabIndex")));
			this.comboBoxColor.Text = resources.GetString("comboBoxColor.Text");
			this.comboBoxColor.Visible = ((bool)(resources.GetObject("comboBoxColor.Visible")));
			this.comboBoxColor.SelectedIndexChanged += new System.EventHandler(this.comboBoxColor_SelectedIndexChanged);
			// 
			// comboBoxPlayerType
			// 
			this.comboBoxPlayerType.AccessibleDescription = ((string)(resources.GetObject("comboBoxPlayerType.AccessibleDescription")));
			this.comboBoxPlayerType.AccessibleName = ((string)(resources.GetObject("comboBoxPlayerType.AccessibleName")));
			this.comboBoxPlayerType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxPlayerType.Anchor")));
			this.comboBoxPlayerType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxPlayerType.BackgroundImage")));
			this.comboBoxPlayerType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxPlayerType.Dock")));
			this.comboBoxPlayerType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxPlayerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPlayerType.Enabled = ((bool)(resources.GetObject("comboBoxPlayerType.Enabled")));
			this.comboBoxPlayerType.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxPlayerType.Font")));
			this.comboBoxPlayerType.ForeColor = System.Drawing.Color.Black;
			this.comboBoxPlayerType.ImageList = null;
			this.comboBoxPlayerType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxPlayerType.ImeMode")));
			this.comboBoxPlayerType.IntegralHeight = ((bool)(resources.GetObject("comboBoxPlayerType.IntegralHeight")));
			this.comboBoxPlayerType.ItemHeight = ((int)(resources.GetObject("comboBoxPlayerType.ItemHeight")));
			this.comboBoxPlayerType.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxPlayerType.Location")));
			this.comboBoxPlayerType.MaxDropDownItems = ((int)(resources.GetObject("comboBoxPlayerType.MaxDropDownItems")));
			this.comboBoxPlayerType.MaxLength = ((int)(resources.GetObject("comboBoxPlayerType.MaxLength")));
			this.comboBoxPlayerType.Name = "comboBoxPlayerType";
			this.comboBoxPlayerType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxPlayerType.RightToLeft")));
			this.comboBoxPlayerType.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxPlayerType.Size")));
			this.comboBoxPlayerType.TabIndex = ((int)(resources.GetObject("comboBoxPlayerType.TabIndex")));
			this.comboBoxPlayerType.Text = resources.GetString("comboBoxPlayerType.Text");
			this.comboBoxPlayerType.Visible = ((bool)(resources.GetObject("comboBoxPlayerType.Visible")));
			// 
			// comboBoxPersonalityAI
			// 
			this.comboBoxPersonalityAI.AccessibleDescription = ((string)(resources.GetObject("comboBoxPersonalityAI.AccessibleDescription")));
			this.comboBoxPersonalityAI.AccessibleName = ((string)(resources.GetObject("comboBoxPersonalityAI.AccessibleName")));
			this.comboBoxPersonalityAI.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxPersonalityAI.Anchor")));
			this.comboBoxPersonalityAI.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxPersonalityAI.BackgroundImage")));
			this.comboBoxPersonalityAI.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxPersonalityAI.Dock")));
			this.comboBoxPersonalityAI.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxPersonalityAI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPersonalityAI.Enabled = ((bool)(resources.GetObject("comboBoxPersonalityAI.Enabled")));
			this.comboBoxPersonalityAI.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxPersonalityAI.Font")));
			this.comboBoxPersonalityAI.ForeColor = System.Drawing.Color.Black;
			this.comboBoxPersonalityAI.ImageList = null;
			this.comboBoxPersonalityAI.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxPersonalityAI.ImeMode")));
			this.comboBoxPersonalityAI.IntegralHeight = ((bool)(resources.GetObject("comboBoxPersonalityAI.IntegralHeight")));
			this.comboBoxPersonalityAI.ItemHeight = ((int)(resources.GetObject("comboBoxPersonalityAI.ItemHeight")));
			this.comboBoxPersonalityAI.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxPersonalityAI.Location")));
			this.comboBoxPersonalityAI.MaxDropDownItems = ((int)(resources.GetObject("comboBoxPersonalityAI.MaxDropDownItems")));
			this.comboBoxPersonalityAI.MaxLength = ((int)(resources.GetObject("comboBoxPersonalityAI.MaxLength")));
			this.comboBoxPersonalityAI.Name = "comboBoxPersonalityAI";
			this.comboBoxPersonalityAI.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxPersonalityAI.RightToLeft")));
			this.comboBoxPersonalityAI.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxPersonalityAI.Size")));
			this.comboBoxPersonalityAI.TabIndex = ((int)(resources.GetObject("comboBoxPersonalityAI.TabIndex")));
			this.comboBoxPersonalityAI.Text = resources.GetString("comboBoxPersonalityAI.Text");
			this.comboBoxPersonalityAI.Visible = ((bool)(resources.GetObject("comboBoxPersonalityAI.Visible")));
			// 
			// PlayerEntryControl
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.comboBoxPlayerType);
			this.Controls.Add(this.comboBoxColor);
			this.Controls.Add(this.textBoxDummy);
			this.Controls.Add(this.comboBoxPersonalityAI);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PlayerEntryControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The color combo takes a ninth of the width at the right edge, and the rest is split
		/// between the type and AI combos around two margins. ItemHeight grows by the gap between
		/// the control and combo heights, capped at the control height; for example, item 15, combo
		/// 21 and control 25 give min(19, 25) = 19.
		/// </summary>
		private void SetSizeControls()
		{
			int marginX = UtilConstants.MarginXControls;
			this.comboBoxColor.Width = this.Width / 9;
			this.comboBoxColor.ItemHeight = Math.Min(this.comboBoxColor.ItemHeight + this.Height - this.comboBoxColor.Height, this.Height);
			this.comboBoxColor.Left = this.Right - this.comboBoxColor.Width;
			this.comboBoxPlayerType.Width = (this.Width - marginX * 2 - this.comboBoxColor.Width) / 2;
			this.comboBoxPlayerType.ItemHeight = Math.Min(this.comboBoxPlayerType.ItemHeight + this.Height - this.comboBoxPlayerType.Height, this.Height);
			this.comboBoxPlayerType.Left = 0;
			this.comboBoxPersonalityAI.Width = this.comboBoxPlayerType.Width;
			this.comboBoxPersonalityAI.ItemHeight = Math.Min(this.comboBoxPersonalityAI.ItemHeight + this.Height - this.comboBoxPersonalityAI.Height, this.Height);
			this.comboBoxPersonalityAI.Left = this.comboBoxPlayerType.Right + marginX;
		}

		/// <summary>
		/// Only None hides the color combo and the dummy text box.
		/// </summary>
		private void ColorComboVisible()
		{
			if (this.PlayerType == PlayerType.None)
			{
				this.comboBoxColor.Visible = false;
				this.textBoxDummy.Visible = false;
			}
			else
			{
				this.comboBoxColor.Visible = true;
				this.textBoxDummy.Visible = true;
			}
		}

		/// <summary>
		/// Only AI shows the personality combo; an unlisted type leaves visibility unchanged.
		/// </summary>
		private void AIComboVisible()
		{
			switch (this.PlayerType)
			{
				case PlayerType.Human:
					this.comboBoxPersonalityAI.Visible = false;
					break;
				case PlayerType.AI:
					this.comboBoxPersonalityAI.Visible = true;
					break;
				case PlayerType.Network:
					this.comboBoxPersonalityAI.Visible = false;
					break;
				case PlayerType.None:
					this.comboBoxPersonalityAI.Visible = false;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Clears the cache, updates visibility, and notifies listeners with this control as sender
		/// and null arguments.
		/// </summary>
		private void comboBoxPlayerType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._playerEntry = null;
			this.ColorComboVisible();
			this.AIComboVisible();
			if (this.PlayerTypeChanged != null)
                this.PlayerTypeChanged((PlayerEntryControl)this, null);
		}

		private void comboBoxPersonalityAI_SelectedIndexChanged(object sender, EventArgs e)
		{
			this._playerEntry = null;
		}

		private void comboBoxColor_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The cache is cleared before the guard, so nested events still invalidate it.
			this._playerEntry = null;
			if (!this._processComboBoxColorEvents) return;
			this._processComboBoxColorEvents = false;

			if (this.comboBoxColor.SelectedValue is String
				&& (String)this.comboBoxColor.SelectedValue == PlayerEntryControl._comboBoxColorNewColor)
			{
				DialogResult dialogResult = _colorDialog.ShowDialog(this);
				if (dialogResult == DialogResult.OK)
				{
					bool isNewColorColor = true;
					// System.Drawing.Color equality also compares name and known-color state, so a
					// picked color that matches a palette color only by ARGB is added as a new
					// entry.
					foreach (ComboBoxItemCustomDraw cmbBoxItem in this.comboBoxColor.Items)
					{
						if (cmbBoxItem.Object is Color && ((Color)cmbBoxItem.Object) == _colorDialog.Color)
						{
							if (!(cmbBoxItem.Object is String && (String)cmbBoxItem.Object == PlayerEntryControl._comboBoxColorNewColor))
							{
								this.comboBoxColor.SelectedItem = cmbBoxItem;
								isNewColorColor = false;
								break;
							}
						}
					}
					if (isNewColorColor)
					{
						Color color = _colorDialog.Color;
						ArrayList arrayList = (ArrayList)this.comboBoxColor.DataSource;
						// The new color goes just before "...", so after rebinding it sits at
						// Count - 2.
						arrayList.Insert(this.comboBoxColor.Items.Count - 1,
							new ComboBoxItemCustomDraw(color, PlayerEntryControl._stringColor, -1, color));
						comboBoxColor.DataSource = null;
						comboBoxColor.ValueMember = "Object";
						comboBoxColor.DataSource = arrayList;
						comboBoxColor.SelectedIndex = comboBoxColor.Items.Count - 2;
					}
				}
				else
				{
					// On cancel the previous color is reselected, so "..." is never left as the
					// selection.
					this.comboBoxColor.SelectedIndex = this._prevComboBoxColorSelectedIndex;
				}
			}
			this._prevComboBoxColorSelectedIndex = this.comboBoxColor.SelectedIndex;
			this._processComboBoxColorEvents = true;
			// Focus moves to the dummy text box once the change is done.
			this.textBoxDummy.Focus();
		}

		/// <summary>
		/// Each of these overrides lays the combos out again after the base class has changed the
		/// control's size or bounds.
		/// </summary>
		protected override void ScaleCore(float dx, float dy)
		{
			base.ScaleCore (dx, dy);
			this.SetSizeControls();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			this.SetSizeControls();
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore (x, y, width, height, specified);
			this.SetSizeControls();
		}
	}
}
