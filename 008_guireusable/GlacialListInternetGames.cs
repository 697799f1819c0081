/*
 * Shows the available internet games in a list that switches between two layouts. When there are
 * no games, it shows one non-selectable column holding a localized message. Otherwise it shows a
 * selectable, three-column table of status icon, host and player count. LoadInternetGames turns
 * the parallel arrays of an ArrayOfGame into InternetGame objects, sorts them with
 * IComparerInternetGames, and rebuilds every row through AddInternetGame, which keeps each
 * InternetGame in the row's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.GuiTemplates.Controls;
using GlacialComponents.Controls;
using Belmebex.Resources;
using Belmebex.Network.GameServer;

using Belmebex.GlobalUtil;

namespace Belmebex.GuiReusable
{
	public class GlacialListInternetGames : GlacialListTemplate
	{
		#region Members

		private UtilResource _utilResource;
		private IComparerInternetGames _comparer = new IComparerInternetGames();

		#endregion

		public GlacialListInternetGames()
		{
			// The resource singleton and its shared image list are only hooked up at runtime, so
			// row icons resolve to indexes in that list.
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				this._utilResource = UtilResource.GetInstance();
				this.ImageList = this._utilResource.ImageList;
			}

			this.HeaderVisible = true;
			
			this.Font = new Font("Verdana", 8, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.ForeColor = Color.RoyalBlue;
			this.ShowBorder = false;
		}
				
		private void AddInternetGame(InternetGame ig)
		{
			GLItem item = new GLItem();
			item.ForeColor = Color.Black;

			GLSubItem itemIcon = new GLSubItem();
			// Started games get the red icon; games still open get the green one.
			itemIcon.ImageIndex = ig.Started?this._utilResource.GetImageListIndex("icons/belmebex/internetgames/red.ico"):this._utilResource.GetImageListIndex("icons/belmebex/internetgames/green.ico");
			itemIcon.ImageAlignment = HorizontalAlignment.Center;
			item.SubItems.Add(itemIcon);

			GLSubItem administrator = new GLSubItem();
			administrator.Text = ig.NameAdmin;
			item.SubItems.Add(administrator);

			GLSubItem playerscount = new GLSubItem();
			// The two integer counts are added before the string concatenation, so 2 AI and 1
			// human in a 6-player game show as "3/6".
			playerscount.Text = ig.CountPlayersAI + ig.CountPlayersHuman + "/" + ig.CountPlayers;
			item.SubItems.Add(playerscount);

			item.Tag = ig;

			this.Items.Add(item);
		}

		public void LoadInternetGames(ArrayOfGame aog)
		{
			this.SuspendLayout();

			// A null result, a null NameAdmin array, or an empty one all count as "no games".
			if (aog == null || aog.NameAdmin == null || aog.NameAdmin.Length == 0)
			{
				//columns
				if (this.Columns.Count != 1)
				{
					this.Columns.Clear();
					GLColumn column0 = new GLColumn();
					column0.WidthRelative = 1f;
					this.Columns.AddRange(new GLColumn[] {column0});
				}

				//layout
				this.HeaderVisible = false;
				this.HotItemTracking = false;
				this.Selectable = false;
				this.TabStop = false;
				this.SelectOnFocus = false;

				//items
				this.Items.Clear();
				GLItem item = new GLItem();

				GLSubItem itemText = new GLSubItem();
				itemText.Text = _utilResource.GetResourceStringFast("nointernetgames");
				item.SubItems.Add(itemText);

				this.Items.Add(item);
			}
			else
			{
				//columns
				if (this.Columns.Count != 3)
				{
					this.Columns.Clear();
					GLColumn column0 = new GLColumn();
					column0.Text = this._utilResource.GetResourceStringFast("");
					column0.Width = UtilConstants.WidthIconColumn * 2;

					GLColumn column1 = new GLColumn();
					column1.Text = this._utilResource.GetResourceStringFast("Host");
					column1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
					column1.WidthRelative = 30;

					GLColumn column2 = new GLColumn();
					column2.Text = this._utilResource.GetResourceStringFast("Players");
					column2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
					column2.WidthRelative = 15;

					this.Columns.AddRange(new GLColumn[] {column0, column1, column2});
				}
				
				//create internetgames
				InternetGame[] igs = new InternetGame[aog.NameAdmin.Length];
				for (int i = 0; i < aog.NameAdmin.Length; ++i)
				{
					igs[i] = new InternetGame();
					igs[i].CountPlayers = aog.CountPlayers[i];
					igs[i].CountPlayersAI = aog.CountPlayersAI[i];
					igs[i].CountPlayersAIAlive = aog.CountPlayersAIAlive[i];
					igs[i].CountPlayersHuman = aog.CountPlayersHuman[i];
					igs[i].CountPlayersHumanAlive = aog.CountPlayersHumanAlive[i];
					igs[i].FOW = aog.FOW[i];
					igs[i].NameAdmin = aog.NameAdmin[i];
					igs[i].NameMap = aog.NameMap[i];
					igs[i].Public = aog.Public[i];
					igs[i].RuleProfile = aog.RuleProfile[i];
					igs[i].Started = aog.Started[i];
					igs[i].URL = aog.URL[i];
					igs[i].Version = aog.Version[i];
				}
				
				//sort
				Array.Sort(igs, this._comparer);
			
				//layout
				this.HeaderVisible = true;
				this.HotItemTracking = false;
				this.Selectable = true;
				this.TabStop = true;
				this.SelectOnFocus = true;

				//items
				this.Items.Clear();
				for (int i = 0; i < igs.Length; ++i) //add
				{
					this.AddInternetGame(igs[i]);
				}
			}

			// Matches the SuspendLayout at the top, so the column and item changes are laid out in
			// one pass.
			this.ResumeLayout(true);
		}
	}
}
