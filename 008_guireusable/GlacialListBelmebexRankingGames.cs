/*
 * Shows a three-column list of game settings (map name, a check icon when fog settings are
 * present, and a clickable rank link) and reports which setting the user picks.
 * LoadNewGameSettings replaces all rows. ClearNewGameSettings unhooks handlers and empties the
 * list, then AddNewGameSettings builds one row per entry. Each row stores its settings object in
 * both the row's Tag and the link label's Tag. Selecting a row raises NewGameSettingsSelected with
 * that row's Tag. Clicking the link opens a ranking page in the default browser for that map, fog
 * flag and player count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.GuiTemplates.Controls;
using Belmebex.Resources;
using GlacialComponents.Controls;
using EventArgs = System.EventArgs;
using EventHandler = System.EventHandler;

namespace Belmebex.GuiReusable
{
	public class GlacialListRankingGames : GlacialListTemplate
	{
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		private enum Icons
		{
			/// <summary>
			/// Index into ImageList; it matches the checked icon being the first and only image the
			/// constructor adds.
			/// </summary>
			Checked = 0
		}

		public delegate void EventHandlerNewGameSettingsSelected(NewGameSettings newGameSettings);
		/// <summary>
		/// Raised with the chosen settings when the selection changes or a radio button in a row
		/// becomes checked; with no handler attached nothing happens.
		/// </summary>
		public event EventHandlerNewGameSettingsSelected NewGameSettingsSelected;

		private const int _widthIconColumn = 20;

		private UtilResource _utilResource;

		public GlacialListRankingGames()
		{
			// Resources, columns and the selection handler are set up only at run time, so the
			// designer can create the control without loading resources.
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				_utilResource = UtilResource.GetInstance();

				this.ImageList = new ImageList();
				this.ImageList.Images.Add(_utilResource.GetImage("icons/belmebex/rankinggames/checked.ico"));

				GLColumn columnMap = new GLColumn();
				columnMap.Text = _utilResource.GetResourceStringFast("Map");
				columnMap.TextAlignment = ContentAlignment.MiddleLeft;
				// Map uses relative width 5 against the link column's 2, while the fog column
				// below keeps a fixed 40-pixel width.
				columnMap.WidthRelative = 5;

				GLColumn columnFOW = new GLColumn();
				columnFOW.Text = _utilResource.GetResourceStringFast("Fog");
				columnFOW.TextAlignment = ContentAlignment.MiddleLeft;
				columnFOW.Width = 40;

				GLColumn columnHyperlink = new GLColumn();
				columnHyperlink.Text = "";
				columnHyperlink.TextAlignment = ContentAlignment.MiddleRight;
				columnHyperlink.WidthRelative = 2;

				this.Columns.AddRange(new GLColumn[] { columnMap, columnFOW, columnHyperlink });

				this.ItemChangedEvent += new ChangedEventHandler(GlacialListRankingGames_ItemChangedEvent);
			}

			this.HeaderVisible = true;
			this.Font = new Font("Verdana", 8, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ForeColor = Color.RoyalBlue;
			this.ShowBorder = false;
		}

		private void ClearNewGameSettings()
		{
			// Unhooks handlers from any radio button in the first sub-item and any link label in
			// the third before the rows are dropped, so discarded controls stop calling into this
			// list.
			foreach (GLItem item in this.Items)
			{
				GLSubItem subItemButton = item.SubItems[0];
				RadioButtonTemplate radioButton = subItemButton.Control as RadioButtonTemplate;

				if (radioButton != null)
					radioButton.CheckedChanged -= new EventHandler(button_CheckedChanged);

				GLSubItem subItemLink = item.SubItems[2];
				LabelGlacialList label = subItemLink.Control as LabelGlacialList;
				if (label != null)
					label.Click -= new EventHandler(label_Click);

			}

			this.Items.Clear();
			this.Invalidate();

		}

		private void AddNewGameSettings(NewGameSettings newGameSettings)
		{
			GLItem item = new GLItem();
			item.ForeColor = Color.Black;

			GLSubItem subitemMap = new GLSubItem();
			subitemMap.Text = _utilResource.GetResourceStringFast(Path.GetFileNameWithoutExtension(newGameSettings.MapFile));
			item.SubItems.Add(subitemMap);

			GLSubItem subitemBelmebexsAndSeaBelmebexsVisibility = new GLSubItem();
			// No fog settings gives index -1, which shows no image; otherwise the checked icon
			// appears. The column shows only whether settings exist, not what they are.
			subitemBelmebexsAndSeaBelmebexsVisibility.ImageIndex = newGameSettings.FOWSettings == null ? -1 : (int)(Icons.Checked);
			subitemBelmebexsAndSeaBelmebexsVisibility.ImageAlignment = HorizontalAlignment.Left;
			item.SubItems.Add(subitemBelmebexsAndSeaBelmebexsVisibility);

			GLSubItem subitemLabel = new GLSubItem();
			LabelGlacialList label = new LabelGlacialList();
			// The label carries the settings so label_Click can build the ranking query without
			// looking up the row.
			label.Tag = newGameSettings;
			label.Font = new Font("Verdana", 8 * ScaleFactorFont, FontStyle.Underline, GraphicsUnit.Point, 0);
			label.Text = _utilResource.GetResourceStringFast("rank");
			label.Click += new EventHandler(label_Click);
			subitemLabel.Control = label;
			item.SubItems.Add(subitemLabel);

			// SelectNewGameSettings and the selection handler cast this Tag back, so every row
			// must hold a NewGameSettings.
			item.Tag = newGameSettings;
			this.Items.Add(item);
		}

		public void LoadNewGameSettings(ArrayList ngss)
		{
			// Layout is suspended while all rows are replaced, so the list lays out once on
			// resume; an empty ngss leaves the list empty.
			this.SuspendLayout();

			ClearNewGameSettings();

			foreach (NewGameSettings newGameSettings in ngss)
				AddNewGameSettings(newGameSettings);

			this.ResumeLayout();
		}

		public void SelectNewGameSettings(NewGameSettings ngsToSelect)
		{
			foreach (GLItem item in this.Items)
			{
				NewGameSettings ngs = (NewGameSettings)(item.Tag);
				// Rows match on map file and fog settings. Only the first match is selected, and
				// no match leaves the selection unchanged.
				if (ngsToSelect.MapFile == ngs.MapFile && ngsToSelect.FOWSettings == ngs.FOWSettings)
				{
					item.Selected = true;
					break;
				}
			}
		}

		private void label_Click(object sender, EventArgs e)
		{
			LabelGlacialList label = (LabelGlacialList)(sender);
			NewGameSettings newGameSettings = (NewGameSettings)(label.Tag);
			// The query carries the map file name without extension, the fog flag as text and the
			// count of current player entries.
			string strPathClassification = "http://www.gamerankings.example/php/website/rankinggames.php?map=" + Path.GetFileNameWithoutExtension(newGameSettings.MapFile) + "&fow=" + newGameSettings.IsFOWGame.ToString() + "&countPlayers=" + newGameSettings.GetCurrentPlayerEntriesProfile().Count.ToString();
			UtilBrowser.LaunchDefaultBrowser(strPathClassification);
		}

		private void button_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton radioButton = (RadioButton)(sender);
			// Unchecking is ignored, so only the button that becomes checked reports its settings.
			if (radioButton.Checked)
			{
				NewGameSettings newGameSettings = (NewGameSettings)(radioButton.Tag);

				if (NewGameSettingsSelected != null)
					NewGameSettingsSelected(newGameSettings);

			}
		}

		private void GlacialListRankingGames_ItemChangedEvent(object source, ChangedEventArgs e)
		{
			switch (e.ChangedType)
			{
				case ChangedTypes.SelectionChanged:

					// Only the first selected item is reported. A selection change to nothing
					// raises no event, and other change types pass through the switch untouched.
					if (SelectedItems.Count > 0)
					{
						GLItem item = ((GLItem)(this.SelectedItems[0]));
						NewGameSettings newGameSettings = (NewGameSettings)(item.Tag);

						if (NewGameSettingsSelected != null)
							NewGameSettingsSelected(newGameSettings);

					}


					break;

			}
		}
	}
}
