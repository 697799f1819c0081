/*
 * A Windows Forms user control that lays out a column of player entry rows beside two option group
 * boxes. One box holds the computer opponent settings: aggression and time per move sliders and a
 * random AI checkbox. The other holds the network game settings: a LAN or Internet choice and a
 * password. Initialize must run before PlayerEntries or the visibility helpers, because it builds
 * the row array. Reading PlayerEntries gathers the filled rows and writes the slider values into
 * their AI personalities, and it may swap the rows' computers for random ones. Setting it fills
 * the rows and then refreshes which boxes and rows are shown.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using MB.Controls;

using Belmebex.AI_lib;
using Belmebex.GlobalUtil;
using Belmebex.Resources;
using Belmebex.Game;
using Belmebex.GuiTemplates.Controls;
using EventArgs = System.EventArgs;

namespace Belmebex.GuiReusable
{
	public class PlayerEntriesControl : UserControl
	{
		public event System.EventHandler ResetToDefault;
		/// <summary>
		/// These singletons are assigned only by the static constructor at runtime, so in the
		/// designer they stay null.
		/// </summary>
		private static UtilResource _utilResource;
		private static FactoryBMC _factoryBMC;
		private static UtilColors _utilColors;

		private PlayerEntryControl[] _playerEntryControls;

		private LabelTemplate labelTemplateCustomGameLocalPassword;
		private LabelTemplate labelTemplate1;
		private LabelTemplate labelTemplate2;
		private LabelTemplate labelTemplate3;
		private LabelTemplate labelTemplate4;
		private LabelTemplate labelTemplate5;
		private LabelTemplate labelTemplate6;
		private ColorSliderTemplate colorSliderAgression;
		private ColorSliderTemplate colorSliderTime;
		private LabelTemplate labelAgression;
		private LabelTemplate labelTime;
		private TextboxTemplate textboxPassword;
		private RadioButtonTemplate radioButtonLan;
		private RadioButtonTemplate radioButtonInternet;
		private GroupBoxTemplate groupBoxComputerOpponents;
		private GroupBoxTemplate groupBoxNetworkGame;
		private ButtonTemplate buttonDefault;
		private CheckBoxTemplate checkBoxRandomAIPlayers;
		private System.ComponentModel.Container components = null;

		public bool RandomAIPlayers
		{
			get
			{
				// Visible reads false whenever the checkbox or any parent is hidden, so this is
				// also false while the computer opponents box is hidden.
				return (this.checkBoxRandomAIPlayers.Visible == true && this.checkBoxRandomAIPlayers.Checked == true);
			}
			set
			{
				this.checkBoxRandomAIPlayers.Checked = value;
			}
		}

		public bool IsNetworkGame
		{
			get
			{

				// Reading PlayerEntries overwrites slider values on every personality and may draw
				// random AI entries; those are AI type and never change this result.
				ArrayList prePlayerEntries = this.PlayerEntries;

				for (Int32 i = 0; i < prePlayerEntries.Count; i++)
				{
					PlayerEntry player = (PlayerEntry)prePlayerEntries[i];
					if (player.PlayerType == PlayerType.Network)
					{	return true; }
				}

				return false;
			}
		}

		public bool PostToGameServer
		{
			get{ return this.radioButtonInternet.Checked; }
			set
			{
				// Both buttons are set so the two never disagree, whichever value is passed.
				this.radioButtonInternet.Checked = value;
				this.radioButtonLan.Checked = !(value);
			}
		}
		public string LocalPassword
		{ 
			get { return this.textboxPassword.Text; }
			set { this.textboxPassword.Text = value; }
		}

		public ArrayList PlayerEntries
		{
			get
			{	
				ArrayList playerEntries = new ArrayList();

				ArrayList humans = new ArrayList();
				ArrayList computers = new ArrayList();
				for (Int32 i = 0; i < this._playerEntryControls.Length; i++)
				{
					// Rows without an entry are skipped, so the result may have fewer items than
					// there are rows.
					PlayerEntry playerEntry = this._playerEntryControls[i].PlayerEntry;
					if (playerEntry == null) { continue; }

					// The cast applies to every filled entry, humans included. The time slider is
					// in seconds, so 3 becomes 3000 ms.
					PersonalityAITimeBased persAI = (PersonalityAITimeBased)playerEntry.PersonalityAI;
					persAI.AgressionLevel = this.colorSliderAgression.Value;
					persAI.MilliSecondsPerMove = this.colorSliderTime.Value * 1000;

					if (playerEntry.PlayerType == PlayerType.AI) { computers.Add(playerEntry); }
					else                                               { humans.Add(playerEntry); }
				}

				// Humans always come first and computers after them, so the order can differ from
				// the row order.
				playerEntries.AddRange(humans);

				Int32 MinComputerOpponents = 2;

				// Random opponents are used only if the checkbox is visible and checked, there is
				// room for at least two computers, and some personalities are loaded.
				if (this.checkBoxRandomAIPlayers.Visible == true && this.checkBoxRandomAIPlayers.Checked == true && humans.Count <= UtilConstants.PlayersCountMax - MinComputerOpponents && _factoryBMC.PersAI_TB_Loaded.Length > 0) 
				{
					// make list of loaded computer personalities, that might get used for the 
					//  random ones.
					List<PersonalityAITimeBased> persAIs_TB_Loaded = new List<PersonalityAITimeBased>();
					for (Int32 i = 0; i < _factoryBMC.PersAI_TB_Loaded.Length; i++)
					{
						PersonalityAITimeBased persAI_loaded = _factoryBMC.PersAI_TB_Loaded[i];
						// Only personalities with AlgorithmStrengthBMC of 7 or more qualify. If
						// none do, the result holds only the humans and the rows' computers are
						// dropped as well.
						if (persAI_loaded.AlgorithmStrengthBMC < 7) { continue; }
						persAIs_TB_Loaded.Add(persAI_loaded);
					}
					if (persAIs_TB_Loaded.Count > 0)
					{
						// Starts from the player palette minus the human colors. Each pick is then
						// removed, so random computers never share a color, although a personality
						// can be drawn more than once.
						ArrayList remainingColors = new ArrayList(_utilColors.ColorsPlayers);
						foreach (PlayerEntry playerEntry in humans) { remainingColors.Remove(playerEntry.Color); }

						// A new Random is made on each read, so every read of PlayerEntries can
						// produce a different set.
						Random rand = new Random();
						// Next's upper bound is exclusive: with a maximum of 6 players and 2
						// humans this is Next(2, 5), giving 2, 3 or 4 computers.
						Int32 countRandomComputerPlayers = rand.Next(MinComputerOpponents, UtilConstants.PlayersCountMax - humans.Count + 1);
						for (Int32 i = 0; i < countRandomComputerPlayers; i++)
						{
							PersonalityAITimeBased persAITB = persAIs_TB_Loaded[rand.Next(0,persAIs_TB_Loaded.Count)];
							Color color = (Color)remainingColors[rand.Next(0, remainingColors.Count)];
							PlayerEntry playerEntry = new PlayerEntry(PlayerType.AI, persAITB, color);
							playerEntries.Add(playerEntry);
							remainingColors.Remove(playerEntry.Color);
						}
					}
				}
				else { playerEntries.AddRange(computers); }
				return playerEntries;
			}
		
			set
			{
				ArrayList playerEntries = value;

				Boolean isFirstComputer = false;

				// Fills only as many rows as both the array and the list allow; any extra entries
				// are ignored.
				for (Int32 i = 0 ; i < this._playerEntryControls.Length && i < playerEntries.Count ; i++)
				{
					PlayerEntry playerEntry = (PlayerEntry)playerEntries[i];
					
					this._playerEntryControls[i].PlayerEntry = playerEntry;

					// Only the first AI entry loads the sliders. Integer division truncates, so
					// 2500 ms shows as 2 seconds.
					if (isFirstComputer == false && playerEntry.PlayerType == PlayerType.AI)
					{
						PersonalityAITimeBased persAI = (PersonalityAITimeBased)playerEntry.PersonalityAI;
						this.colorSliderAgression.Value = persAI.AgressionLevel;
						this.colorSliderTime.Value = persAI.MilliSecondsPerMove / 1000;
						isFirstComputer = true;
					}
				}

				// Clears the rows left over; it does not run when the list is at least as long as
				// the array.
				for (Int32 i = playerEntries.Count ; i < this._playerEntryControls.Length ; i++) 
				{ 
					this._playerEntryControls[i].PlayerEntry = null;
				}

				// Group boxes come first because the row visibility check reads
				// groupBoxComputerOpponents.Visible.
				this.UpdateVisibilityGroupBoxen();
				this.UpdateVisibilityPlayerEntryControls();
				
			}
		}
		private void SetSizeControls()
		{
			Int32 MarginX = UtilConstants.MarginXControls;

		}

		private void UpdateVisibilityGroupBoxen()
		{
			// Uses the getter, so it sees the entries after any random replacement.
			ArrayList playerEntries = this.PlayerEntries; 
			Boolean containsAIPlayers = false;
			Boolean containsNetworkGame = false;
			for (Int32 i = 0; i < playerEntries.Count; i++)
			{
				PlayerEntry playerEntry = (PlayerEntry)playerEntries[i];

				if (playerEntry.PlayerType == PlayerType.AI)
				{	containsAIPlayers = true;}

				if (playerEntry.PlayerType == PlayerType.Network)
				{	containsNetworkGame = true; }
			}

			this.groupBoxComputerOpponents.Visible = containsAIPlayers;
			this.groupBoxNetworkGame.Visible = containsNetworkGame;
		}

		private void UpdateVisibilityPlayerEntryControls()
		{
			// When random opponents are active the AI rows are hidden. Rows of other types keep
			// whatever visibility they already had.
			if (this.groupBoxComputerOpponents.Visible == true && this.checkBoxRandomAIPlayers.Checked == true)
			{
				for (Int32 i = 0; i < this._playerEntryControls.Length; i++)
				{
					if (this._playerEntryControls[i].PlayerType == PlayerType.AI)
					{
						this._playerEntryControls[i].Visible = false;
					}
				}
			}
			else
			{
				for (Int32 i = 0; i < this._playerEntryControls.Length; i++)
				{
					this._playerEntryControls[i].Visible = true;
				}
			}
		}

		static PlayerEntriesControl()
		{

			// The singletons are fetched only at runtime, so the designer can build the control
			// without them.
			if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
			{
				_utilResource = UtilResource.GetInstance();
				_factoryBMC = FactoryBMC.GetInstance();
				_utilColors = UtilColors.GetInstance();

			}
		}
		
		public PlayerEntriesControl()
		{
			
			InitializeComponent();

			// Handlers are attached before the ranges and values are set. Aggression runs from -10
			// to 10 and starts at 0; time runs from 1 to 10 seconds.
			this.colorSliderAgression.ValueChanged+=new System.EventHandler(colorSliderAgression_ValueChanged);
			this.colorSliderAgression.Minimum = -10;
			this.colorSliderAgression.Maximum = 10;
			this.colorSliderAgression.Value   = 0;
			this.colorSliderTime.ValueChanged+=new System.EventHandler(colorSliderTime_ValueChanged);
			this.colorSliderTime.Minimum = 1;//seconds
			this.colorSliderTime.Maximum = 10;//seconds
			this.colorSliderTime.Value = 1;//seconds;
			this.DoubleBuffered = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerEntriesControl));
			this.groupBoxComputerOpponents = new GroupBoxTemplate();
			this.checkBoxRandomAIPlayers = new CheckBoxTemplate();
			this.colorSliderAgression = new ColorSliderTemplate();
			this.colorSliderTime = new ColorSliderTemplate();
			this.labelTime = new LabelTemplate();
			this.labelAgression = new LabelTemplate();
			this.labelTemplate4 = new LabelTemplate();
			this.labelTemplate5 = new LabelTemplate();
			this.labelTemplate6 = new LabelTemplate();
			this.labelTemplate3 = new LabelTemplate();
			this.labelTemplate2 = new LabelTemplate();
			this.labelTemplate1 = new LabelTemplate();
			this.groupBoxNetworkGame = new GroupBoxTemplate();
			this.textboxPassword = new TextboxTemplate();
			this.labelTemplateCustomGameLocalPassword = new LabelTemplate();
			this.radioButtonLan = new RadioButtonTemplate();
			this.radioButtonInternet = new RadioButtonTemplate();
			this.buttonDefault = new ButtonTemplate();
			this.groupBoxComputerOpponents.SuspendLayout();
			this.groupBoxNetworkGame.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxComputerOpponents
			// 
			resources.ApplyResources(this.groupBoxComputerOpponents, "groupBoxComputerOpponents");
			this.groupBoxComputerOpponents.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxComputerOpponents.Controls.Add(this.checkBoxRandomAIPlayers);
			this.groupBoxComputerOpponents.Controls.Add(this.colorSliderAgression);
			this.groupBoxComputerOpponents.Controls.Add(this.colorSliderTime);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTime);
			this.groupBoxComputerOpponents.Controls.Add(this.labelAgression);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTemplate4);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTemplate5);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTemplate6);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTemplate3);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTemplate2);
			this.groupBoxComputerOpponents.Controls.Add(this.labelTemplate1);
			this.groupBoxComputerOpponents.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxComputerOpponents.ForeColor = System.Drawing.Color.Black;
			this.groupBoxComputerOpponents.Name = "groupBoxComputerOpponents";
			this.groupBoxComputerOpponents.TabStop = false;
			// 
			// checkBoxRandomAIPlayers
			// 
			resources.ApplyResources(this.checkBoxRandomAIPlayers, "checkBoxRandomAIPlayers");
			this.checkBoxRandomAIPlayers.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxRandomAIPlayers.ForeColor = System.Drawing.Color.Black;
			this.checkBoxRandomAIPlayers.Name = "checkBoxRandomAIPlayers";
			this.checkBoxRandomAIPlayers.UseVisualStyleBackColor = false;
			this.checkBoxRandomAIPlayers.CheckedChanged += new System.EventHandler(this.checkBoxRandomAIPlayers_CheckedChanged);
			// 
			// colorSliderAgression
			// 
			this.colorSliderAgression.BackColor = System.Drawing.Color.Transparent;
			this.colorSliderAgression.BarInnerColor = System.Drawing.Color.LightGray;
			this.colorSliderAgression.BarOuterColor = System.Drawing.Color.WhiteSmoke;
			this.colorSliderAgression.BorderRoundRectSize = new System.Drawing.Size(8, 8);
			this.colorSliderAgression.ElapsedInnerColor = System.Drawing.Color.LightGray;
			this.colorSliderAgression.ElapsedOuterColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.colorSliderAgression, "colorSliderAgression");
			this.colorSliderAgression.LargeChange = ((uint)(5u));
			this.colorSliderAgression.Name = "colorSliderAgression";
			this.colorSliderAgression.SmallChange = ((uint)(1u));
			this.colorSliderAgression.ThumbRoundRectSize = new System.Drawing.Size(8, 8);
			this.colorSliderAgression.ThumbSize = 10;
			// 
			// colorSliderTime
			// 
			this.colorSliderTime.BackColor = System.Drawing.Color.Transparent;
			this.colorSliderTime.BarInnerColor = System.Drawing.Color.LightGray;
			this.colorSliderTime.BarOuterColor = System.Drawing.Color.WhiteSmoke;
			this.colorSliderTime.BorderRoundRectSize = new System.Drawing.Size(8, 8);
			this.colorSliderTime.ElapsedInnerColor = System.Drawing.Color.LightGray;
			this.colorSliderTime.ElapsedOuterColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.colorSliderTime, "colorSliderTime");
			this.colorSliderTime.LargeChange = ((uint)(5u));
			this.colorSliderTime.Name = "colorSliderTime";
			this.colorSliderTime.SmallChange = ((uint)(1u));
			this.colorSliderTime.ThumbRoundRectSize = new System.Drawing.Size(8, 8);
			this.colorSliderTime.ThumbSize = 10;
			// 
			// labelTime
			// 
			resources.ApplyResources(this.labelTime, "labelTime");
			this.labelTime.BackColor = System.Drawing.Color.Transparent;
			this.labelTime.ForeColor = System.Drawing.Color.Black;
			this.labelTime.Name = "labelTime";
			this.labelTime.UseMnemonic = false;
			// 
			// labelAgression
			// 
			resources.ApplyResources(this.labelAgression, "labelAgression");
			this.labelAgression.BackColor = System.Drawing.Color.Transparent;
			this.labelAgression.ForeColor = System.Drawing.Color.Black;
			this.labelAgression.Name = "labelAgression";
			this.labelAgression.UseMnemonic = false;
			// 
			// labelTemplate4
			// 
			resources.ApplyResources(this.labelTemplate4, "labelTemplate4");
			this.labelTemplate4.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplate4.ForeColor = System.Drawing.Color.Black;
			this.labelTemplate4.Name = "labelTemplate4";
			this.labelTemplate4.UseMnemonic = false;
			// 
			// labelTemplate5
			// 
			resources.ApplyResources(this.labelTemplate5, "labelTemplate5");
			this.labelTemplate5.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplate5.ForeColor = System.Drawing.Color.Black;
			this.labelTemplate5.Name = "labelTemplate5";
			this.labelTemplate5.UseMnemonic = false;
			// 
			// labelTemplate6
			// 
			resources.ApplyResources(this.labelTemplate6, "labelTemplate6");
			this.labelTemplate6.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplate6.ForeColor = System.Drawing.Color.Black;
			this.labelTemplate6.MaximumSize = new System.Drawing.Size(100, 100);
			this.labelTemplate6.Name = "labelTemplate6";
			// 
			// labelTemplate3
			// 
			resources.ApplyResources(this.labelTemplate3, "labelTemplate3");
			this.labelTemplate3.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplate3.ForeColor = System.Drawing.Color.Black;
			this.labelTemplate3.Name = "labelTemplate3";
			this.labelTemplate3.UseMnemonic = false;
			// 
			// labelTemplate2
			// 
			resources.ApplyResources(this.labelTemplate2, "labelTemplate2");
			this.labelTemplate2.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplate2.ForeColor = System.Drawing.Color.Black;
			this.labelTemplate2.Name = "labelTemplate2";
			this.labelTemplate2.UseMnemonic = false;
			// 
			// labelTemplate1
			// 
			resources.ApplyResources(this.labelTemplate1, "labelTemplate1");
			this.labelTemplate1.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplate1.ForeColor = System.Drawing.Color.Black;
			this.labelTemplate1.Name = "labelTemplate1";
			// 
			// groupBoxNetworkGame
			// 
			resources.ApplyResources(this.groupBoxNetworkGame, "groupBoxNetworkGame");
			this.groupBoxNetworkGame.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxNetworkGame.Controls.Add(this.textboxPassword);
			this.groupBoxNetworkGame.Controls.Add(this.labelTemplateCustomGameLocalPassword);
			this.groupBoxNetworkGame.Controls.Add(this.radioButtonLan);
			this.groupBoxNetworkGame.Controls.Add(this.radioButtonInternet);
			this.groupBoxNetworkGame.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxNetworkGame.ForeColor = System.Drawing.Color.Black;
			this.groupBoxNetworkGame.Name = "groupBoxNetworkGame";
			this.groupBoxNetworkGame.TabStop = false;
			// 
			// textboxPassword
			// 
			this.textboxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textboxPassword, "textboxPassword");
			this.textboxPassword.ForeColor = System.Drawing.Color.Black;
			this.textboxPassword.Name = "textboxPassword";
			// 
			// labelTemplateCustomGameLocalPassword
			// 
			resources.ApplyResources(this.labelTemplateCustomGameLocalPassword, "labelTemplateCustomGameLocalPassword");
			this.labelTemplateCustomGameLocalPassword.BackColor = System.Drawing.Color.Transparent;
			this.labelTemplateCustomGameLocalPassword.ForeColor = System.Drawing.Color.Black;
			this.labelTemplateCustomGameLocalPassword.MaximumSize = new System.Drawing.Size(200, 100);
			this.labelTemplateCustomGameLocalPassword.Name = "labelTemplateCustomGameLocalPassword";
			// 
			// radioButtonLan
			// 
			this.radioButtonLan.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.radioButtonLan, "radioButtonLan");
			this.radioButtonLan.ForeColor = System.Drawing.Color.Black;
			this.radioButtonLan.Name = "radioButtonLan";
			this.radioButtonLan.TabStop = true;
			this.radioButtonLan.UseVisualStyleBackColor = false;
			// 
			// radioButtonInternet
			// 
			this.radioButtonInternet.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.radioButtonInternet, "radioButtonInternet");
			this.radioButtonInternet.ForeColor = System.Drawing.Color.Black;
			this.radioButtonInternet.Name = "radioButtonInternet";
			this.radioButtonInternet.TabStop = true;
			this.radioButtonInternet.UseVisualStyleBackColor = false;
			// 
			// buttonDefault
			// 
			resources.ApplyResources(this.buttonDefault, "buttonDefault");
			this.buttonDefault.BackColor = System.Drawing.Color.White;
			this.buttonDefault.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonDefault.ForeColor = System.Drawing.Color.Black;
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.UseVisualStyleBackColor = false;
			this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
			// 
			// PlayerEntriesControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.buttonDefault);
			this.Controls.Add(this.groupBoxNetworkGame);
			this.Controls.Add(this.groupBoxComputerOpponents);
			this.Name = "PlayerEntriesControl";
			resources.ApplyResources(this, "$this");
			this.groupBoxComputerOpponents.ResumeLayout(false);
			this.groupBoxComputerOpponents.PerformLayout();
			this.groupBoxNetworkGame.ResumeLayout(false);
			this.groupBoxNetworkGame.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void checkBoxRandomAIPlayers_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateVisibilityPlayerEntryControls();
		}

		private void buttonDefault_Click(object sender, EventArgs e)
		{
			
			// No subscribers means a null delegate; the event is raised with null arguments.
			if (this.ResetToDefault != null)
			{	
				this.ResetToDefault(this, null); }
		}

		private void colorSliderAgression_ValueChanged(object sender, EventArgs e)
		{
				// A leading plus is added for non-negative values: 3 gives "(+3)", 0 gives "(+0)",
				// -4 gives "(-4)".
				if (this.colorSliderAgression.Value >= 0)
				{
					this.labelAgression.Text = "(+" + this.colorSliderAgression.Value.ToString() + ")";
				}
				else
				{
					this.labelAgression.Text = "(" + this.colorSliderAgression.Value.ToString() + ")";
				}
		}
		private void colorSliderTime_ValueChanged(object sender, EventArgs e)
		{
			// _utilResource is null in the designer, so the label is only updated at runtime.
			if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
			{
				this.labelTime.Text = "(" + this.colorSliderTime.Value.ToString() + " " + _utilResource.GetResourceStringFast("sec") + ".)";
			}
		}

		/// <summary>
		/// Wired to each row in Initialize, so changing any row's player type rechecks both group
		/// boxes.
		/// </summary>
		private void pec_PlayerTypeChanged(object sender, System.Collections.Hashtable data)
		{
			this.UpdateVisibilityGroupBoxen();
		}

		protected override void ScaleCore(float dx, float dy)
		{
			base.ScaleCore (dx, dy);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore (x, y, width, height, specified);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			// The rows are null until Initialize runs, and the visibility helpers need them.
			if (this.Visible == true && this._playerEntryControls != null)
			{
				this.UpdateVisibilityGroupBoxen();
				this.UpdateVisibilityPlayerEntryControls();
			}
		}

		/// <summary>
		/// Builds one row per count, stacked from the left edge starting just below the top of the
		/// computer opponents box. Each row is as wide as the space up to that box, less a margin.
		/// </summary>
		public void Initialize(Int32 countPlayerEntryControls, PlayerTypeDisplay[] possiblePlayerTypeDisplays, PersonalityAIDisplay[] possiblePersonalityAIDisplays, Boolean allowComputerGameRandom)
		{

			this._playerEntryControls = new PlayerEntryControl[countPlayerEntryControls];
			
			Int32 rightMost = this.groupBoxComputerOpponents.Left;
		
			Int32 zOrder = 6;
			Int32 heightFirst = int.MinValue;

			Int32 y = this.groupBoxComputerOpponents.Top + UtilConstants.MarginYControls;
			Int32 x = 0;

			for (Int32 j = 0; j < countPlayerEntryControls; j++)
			{
				PlayerEntryControl pec = new PlayerEntryControl(j, possiblePlayerTypeDisplays, possiblePersonalityAIDisplays);
				
				// The gap between rows is a quarter of the first row's height: rows 40 high give a
				// gap of 10, so tops land at y, y+50, y+100.
				if (heightFirst == int.MinValue) { heightFirst = (Int32)((Double)pec.Height / 4.0f); }
				
				pec.TabIndex = j;
				pec.Left = x;
				pec.Width = rightMost - pec.Left - UtilConstants.MarginXControls;
				pec.Top = y;
				// Player type changes in any row refresh the group boxes through
				// pec_PlayerTypeChanged.
				pec.PlayerTypeChanged += new Belmebex.GlobalUtil.EventHandler(pec_PlayerTypeChanged);
				
				this.Controls.Add(pec);
				pec.BringToFront();

				this._playerEntryControls[j] = pec;
				y += pec.Height + heightFirst;
				zOrder++;

			}

			// When the checkbox stays hidden, RandomAIPlayers is false and the getter never draws
			// random opponents.
			this.checkBoxRandomAIPlayers.Visible = allowComputerGameRandom;

		}
	}
}
