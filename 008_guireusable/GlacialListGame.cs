/*
 * Shows one internet game's properties as a headerless, non-selectable two-column list of
 * caption/value rows. Assigning a game through the write-only InternetGame property clears the
 * previous game's rows and builds seven rows: state, map, rules, fog of war, version, password and
 * players. Value cells are plain text, except the state cell, which holds a colored label, and the
 * players cell, which holds a strip of icons. The resource helper and the columns are set up only
 * at runtime, while the look of the list is set in the designer too.
 */
namespace Belmebex.GuiReusable {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using GlacialComponents.Controls;

	using Belmebex.Game;
	using Belmebex.Resources;
	using Belmebex.GuiTemplates.Controls;
	public class GlacialListGameDetail : GlacialListTemplate {
		/// <summary>
		/// Assigned only when the constructor runs at runtime; every caption and icon in the
		/// InternetGame setter is read through it.
		/// </summary>
		private UtilResource _utilResource;

		private IComparerInternetGames _comparer = new IComparerInternetGames();

		/// <summary>
		/// Game currently shown; stays null until a game is assigned.
		/// </summary>
		private InternetGame _internetGame = null;
		public InternetGame InternetGame {
			set {
				// Reassigning the same instance does nothing, so changes inside a game already
				// shown appear only after a different object is assigned.
				if (_internetGame != value) {
					// Rows are cleared only if a game was shown before; assigning null clears the
					// list and leaves it empty.
					if (_internetGame != null) {
						Items.Clear();
					}
					_internetGame = value;
					if (_internetGame != null) {
	
						GLItem row = null;
						GLSubItem subitem1 = null;
						GLSubItem subitem2 = null;
	
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						subitem1.Text = _utilResource.GetResourceStringFast("Game");
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						LabelGlacialList label = new LabelGlacialList();
						label.Font = this.Font;
						// A started game shows a red "started" label, and an unstarted one a green
						// "not started" label.
						label.ForeColor = _internetGame.Started ? Color.Red : Color.Green;
						label.Text = _internetGame.Started ? _utilResource.GetResourceStringFast("started") : _utilResource.GetResourceStringFast("internetgamenotstarted");
						subitem2.Control = label;
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
	
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						subitem1.Text = _utilResource.GetResourceStringFast("Map");
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						// The map name "new" is shown as the localized word for random; any other
						// name is shown unchanged.
						subitem2.Text = _internetGame.NameMap == "new" ? _utilResource.GetResourceStringFast("random") : _internetGame.NameMap;
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
	
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						subitem1.Text = _utilResource.GetResourceStringFast("Rules");
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						subitem2.Text = _internetGame.RuleProfile;
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
						
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						// This caption is a fixed English string, while the other captions come
						// from the resource helper.
						subitem1.Text = "Fog of war";
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						subitem2.Text = _internetGame.FOW ? _utilResource.GetResourceStringFast("on") : _utilResource.GetResourceStringFast("off");
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
	
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						subitem1.Text = _utilResource.GetResourceStringFast("Version");
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						subitem2.Text = _internetGame.Version.ToString();
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
	
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						subitem1.Text = _utilResource.GetResourceStringFast("Password");
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						// The password row inverts Public: a public game shows "no", a non-public
						// game shows "yes".
						subitem2.Text = _internetGame.Public ? _utilResource.GetResourceStringFast("no") : _utilResource.GetResourceStringFast("yes");
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
	
						row = new GLItem();
						row.ForeColor = Color.Black;
						subitem1 = new GLSubItem();
						subitem1.Text = _utilResource.GetResourceStringFast("Players");
						row.SubItems.Add(subitem1);
						subitem2 = new GLSubItem();
						PictureBoxGroupTemplate groupBox = new PictureBoxGroupTemplate();
						groupBox.BackColor = Color.White;
						// The icon strip takes the width of the value column and is two pixels
						// shorter than a row so it fits the cell.
						groupBox.Width = this.Columns[1].Width;
						groupBox.Height = this.ItemHeight-2;
	
						// Icons are appended in a fixed order: living humans, dead humans, living
						// AIs, dead AIs, then question marks. Example: CountPlayers 6,
						// CountPlayersHuman 2 with 1 alive, CountPlayersAI 3 with 3 alive gives
						// human, humandead, ai, ai, ai, question.
						for (int i=0; i < _internetGame.CountPlayersHumanAlive; i++) {
							groupBox.AddImage(_utilResource.GetImage("icons/belmebex/players/human.ico"), null);
						}
						for (int i=0; i < _internetGame.CountPlayersHuman-_internetGame.CountPlayersHumanAlive; i++) {
							groupBox.AddImage(_utilResource.GetImage("icons/belmebex/players/humandead.ico"), null);
						}
	
						for (int i=0; i < _internetGame.CountPlayersAIAlive; i++) {
							groupBox.AddImage(_utilResource.GetImage("icons/belmebex/players/ai.ico"), null);
						}
						for (int i=0; i < _internetGame.CountPlayersAI-_internetGame.CountPlayersAIAlive; i++) {
							groupBox.AddImage(_utilResource.GetImage("icons/belmebex/players/aidead.ico"), null);
						}
	
						// Question marks fill the seats taken by neither humans nor AIs; if those
						// counts reach CountPlayers, the loop adds none.
						for (int i=0; i < _internetGame.CountPlayers-_internetGame.CountPlayersAI-_internetGame.CountPlayersHuman; i++) {
							groupBox.AddImage(_utilResource.GetImage("icons/belmebex/internetgames/question.ico"), null);
						}
	
						subitem2.Control = groupBox;
						row.SubItems.Add(subitem2);
						this.Items.Add(row);
					}
				}
			}
		}
		public GlacialListGameDetail() {
			// In the designer no resource helper or columns are created, so the control shows
			// empty there.
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime) {
				_utilResource = UtilResource.GetInstance();
				
				this.ImageList = _utilResource.ImageList;
			
				GLColumn serverColumn = new GLColumn();
				// The first column holds the captions and the second the values; their
				// WidthRelative weights are 6 and 4.
				serverColumn.WidthRelative = 6;
				serverColumn.TextAlignment = ContentAlignment.MiddleLeft;
	
				GLColumn nameColumn = new GLColumn();
				nameColumn.WidthRelative = 4;
				nameColumn.TextAlignment = ContentAlignment.MiddleLeft;
				
				this.Columns.AddRange(new GlacialComponents.Controls.GLColumn[]{serverColumn, nameColumn});
			}

			// Applied in every usage mode: no header, border, selection or tab stop, so the list
			// acts as a read-only info panel.
			this.HeaderVisible = false;
			this.Font = new Font("Verdana", 8F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.ForeColor = Color.RoyalBlue;
			this.ShowBorder = false;			
			this.Selectable = false;			
			this.SelectOnFocus = false;
			this.TabStop = false;
		}
	}
}
