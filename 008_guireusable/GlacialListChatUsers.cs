/*
 * Keeps a two-column list of chat participants (icon plus alias) headed by an "Everyone" entry,
 * and turns the user's selection into message receivers. Entries are matched by NetworkAlias, and
 * every client entry stores its ClientState in Tag, while the "Everyone" entry has a null Tag. The
 * "Everyone" entry is created on the first add into an empty list and cleared once it is the only
 * entry left. Single adds and changes go through ModifyClientState, which either updates the icon
 * or adds and re-sorts. Bulk adds append directly and sort once at the end.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using Belmebex.Server;
using Belmebex.GuiTemplates.Controls;
using GlacialComponents.Controls;
using Belmebex.Resources;
using Belmebex.GlobalUtil;

namespace Belmebex.GuiReusable
{
	/// <summary>
	/// Chat users list.
	/// </summary>
	public class GlacialListChatUsers : GlacialListTemplate
	{
		/// <summary>
		/// Assigned only at runtime, so any method that builds items depends on the runtime branch
		/// of the constructor having run.
		/// </summary>
		private UtilResource _utilResource;
		private IComparerChatUsers _comparer = new IComparerChatUsers();

		public GlacialListChatUsers()
		{
			// Columns are only created at runtime, which keeps the designer from calling into the
			// resource singleton.
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				_utilResource = UtilResource.GetInstance();

				GLColumn glcolImage = new GLColumn();
				glcolImage.Name = "Icon";
				glcolImage.Width = UtilConstants.WidthIconColumn;
				GLColumn glcolVal = new GLColumn();
				glcolVal.Name = "NetworkAlias";
				glcolVal.TextAlignment = ContentAlignment.MiddleLeft;
				glcolVal.WidthRelative = 1f;
				this.Columns.AddRange(new GLColumn[] {
														 glcolImage,
														 glcolVal});
			}

			this.ShowBorder = false;
			this.BackColor = Color.WhiteSmoke;
			this.HeaderVisible = false;
			this.AllowMultiselect = true;
			this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.ItemWordWrap = true;
		}

			
		/// <summary>
		/// Builds the broadcast row: a network icon, the localized "Everyone" text, and a null Tag,
		/// which the other methods use to tell it apart from client rows. It starts selected, so
		/// broadcast is the default target.
		/// </summary>
		private void AddEveryone()
		{
			GLItem item = new GLItem();

			GLSubItem itemImage = new GLSubItem();
			itemImage.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Center;
			itemImage.ImageIndex = _utilResource.GetImageListIndex("icons/belmebex/players/network.ico");
			item.SubItems.Add(itemImage);

			GLSubItem itemText = new GLSubItem();
			itemText.Text = _utilResource.GetResourceStringFast("Everyone");
			item.SubItems.Add(itemText);

			item.Tag = null; //null indicates broadcast always

			item.Selected = true;
			this.Items.Add(item);
		}


		/// <summary>
		/// Returns the index of the first row whose ClientState has the same NetworkAlias as cs, or
		/// -1 if there is none. The null-Tag "Everyone" row is skipped.
		/// </summary>
		private int FindClientState(ClientState cs)
		{
			for (int i = 0; i < this.Items.Count; ++i)
			{	
				GLItem item = this.Items[i];
				if (item.Tag != null && ((ClientState)item.Tag).NetworkAlias == cs.NetworkAlias)
				{
					return i;
				}
			}
			return -1;
		}

		private void AddClientState_Private(ClientState cs)
		{
			const bool Value_True = true;

			// The first client added to an empty list brings the "Everyone" row in before it.
			if (this.Items.Count == 0)
			{
				AddEveryone();
			}

			GLItem item = new GLItem();

			GLSubItem itemImage = new GLSubItem();

			bool indexSwitcher = cs.Connected;
			if(!indexSwitcher)
			{
				itemImage.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Center;
				itemImage.ImageIndex = _utilResource.GetImageListIndex("icons/belmebex/chat/humandisconnected.ico");
			}
			else if(indexSwitcher == Value_True)
			{
				itemImage.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Center;
				itemImage.ImageIndex = _utilResource.GetImageListIndex("icons/belmebex/players/human.ico");
			}

			item.SubItems.Add(itemImage);

			GLSubItem itemText = new GLSubItem();
			// For example, alias "Bob" with IsAdmin set gives "Bob (admin)", using the localized
			// word.
			itemText.Text = cs.NetworkAlias + (cs.IsAdmin? " (" + _utilResource.GetResourceStringFast("admin") + ")" : string.Empty);
			item.SubItems.Add(itemText);

			item.Tag = cs;

			this.Items.Add(item);
		}

		/// <summary>
		/// Adding goes through the lookup, so an alias that is already listed only gets its icon
		/// refreshed and is not added a second time.
		/// </summary>
		public void AddClientState(ClientState cs)
		{
			this.ModifyClientState(cs);
		}

		/// <summary>
		/// Appends every entry without the alias lookup and sorts once at the end, instead of
		/// sorting after each item.
		/// </summary>
		public void AddClientStates(ArrayList css)
		{
			for (int i = 0; i < css.Count; ++i)
			{
				this.AddClientState_Private((ClientState) css[i]);
			}

			this.SortItems(_comparer, GlacialComponents.Controls.SortDirections.Ascending);
		}

		public void RemoveClientState(ClientState cs)
		{
			// A single remaining row is taken to be "Everyone", so the whole list is emptied
			// whatever cs is.
			if (this.Items.Count == 1)
			{ //everyone item in this case
				this.Items.Clear();
				return;
			}

			int itemIndex = FindClientState(cs);

			if (itemIndex >= 0)
			{
				this.Items.RemoveAt(itemIndex);
			}
		}

		public void ModifyClientState(ClientState cs)
		{
			const bool Value_True = true;

			int itemIndex = FindClientState(cs);

			if (itemIndex >= 0)
			{ //modify

				// Only the connection icon is refreshed; the alias text and admin suffix of an
				// existing row stay as they were.
				GLItem item = this.Items[itemIndex];

				bool indexSwitcher = cs.Connected;
				if(!indexSwitcher)
				{
					item.SubItems[0].ImageIndex = _utilResource.GetImageListIndex("icons/belmebex/chat/humandisconnected.ico");
				}
				else if(indexSwitcher == Value_True)
				{
					item.SubItems[0].ImageIndex = _utilResource.GetImageListIndex("icons/belmebex/players/human.ico");
				}
			}
			else
			{ //add
				this.AddClientState_Private(cs);
				this.SortItems(_comparer, GlacialComponents.Controls.SortDirections.Ascending);
			}
		}

		//returns null if everyone was selected (always broadcast)
		public ArrayList GetSelectedReceivers()
		{
			ArrayList ar = new ArrayList();

			// On the first selected row with a null Tag, the list collected so far is discarded.
			// Selecting "Everyone" therefore overrides any individual selections.
			ArrayList selectedIndicies = this.Items.SelectedIndicies;
			for (int i = 0; i < selectedIndicies.Count; ++i)
			{
				GLItem item = (GLItem) this.Items[(int) selectedIndicies[i]];
				if (item.Tag == null)
				{ //everyone
					ar.Clear();
					break;
				}
				else
				{
					ar.Add(((ClientState) item.Tag).NetworkAlias);
				}
			}

			// Both an "Everyone" selection and an empty selection end here. Row 0 is re-selected
			// and null is returned to mean broadcast. An empty list returns an empty ArrayList
			// instead.
			if (ar.Count == 0 && this.Items.Count > 0)
			{
				this.Items[0].Selected = true;
				return null;
			}

			return ar;
		}

		/// <summary>
		/// Returns the selected ClientStates, leaving out the "Everyone" row. When onlyRemote is
		/// true, entries flagged IsLocal are also left out.
		/// </summary>
		public ArrayList GetSelectedClientStates(bool onlyRemote)
		{
			ArrayList ar = new ArrayList();

			ArrayList selectedIndicies = this.Items.SelectedIndicies;
			for (int i = 0; i < selectedIndicies.Count; ++i)
			{
				GLItem item = (GLItem) this.Items[(int) selectedIndicies[i]];
				if (item.Tag != null)
				{
					ClientState cs = (ClientState) item.Tag;
					if (!cs.IsLocal || !onlyRemote)
					{
						ar.Add(cs);
					}
				}
			}
			
			return ar;
		}
	}
}
