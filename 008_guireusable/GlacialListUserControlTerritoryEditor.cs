/*
 * Lists the territories of a Map, one row each with the name (and continent, if any) and the
 * number of closed curves, sorted with IComparerTerritoryEditor. Setting Map fills the list and
 * subscribes to the map's MapObjectModified event. The handler then keeps the rows in step as
 * territories are created, modified or removed, or as continents change. Rows keep their Territory
 * in Tag and are matched by Territory.Index.
 */
using System;
using System.ComponentModel;
using GlacialComponents.Controls;
using Belmebex.Map;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.GuiTemplates.UserControls;

namespace Belmebex.GuiReusable
{
	public class GlacialListUserControlTerritoryEditor : GlacialListUserControl
	{
		#region Properties

		private Map.Map _map;
		public Map.Map Map
		{
			get
			{
				return this._map;
			}
			set
			{			
				// Setting the same map again does nothing. Otherwise the old map is unsubscribed
				// and its rows cleared before the new map is loaded. Assigning null just empties
				// the list.
				if (value != this._map)
				{
					this.GlacialList.SuspendLayout();

					if (this._map != null)
					{
						this._map.MapObjectContainer.MapObjectModified -= new MapObjectContainer.MapObjectModifiedDelegate(this.MapObjectContainer_MapObjectModified);
						this.GlacialList.Items.Clear();
					}

					this._map = value;
					
					if (this._map != null)
					{
						for (int i = 0; i < this._map.Territories.Length; ++i)
						{
							Belmebex.Map.Territory terr = this._map.Territories[i];
							this.AddTerritory(terr);
						}
						this.GlacialList.SortItems(_comparer, GlacialComponents.Controls.SortDirections.Ascending);
						// The subscription is made after the initial fill and sort, so the handler
						// only sees changes made after loading.
						this._map.MapObjectContainer.MapObjectModified += new MapObjectContainer.MapObjectModifiedDelegate(this.MapObjectContainer_MapObjectModified);
					}

					this.GlacialList.ResumeLayout();
				}
			}
		}

		#endregion

		#region Members

		private	IComparerTerritoryEditor _comparer = new IComparerTerritoryEditor();
	
		#endregion		

		public GlacialListUserControlTerritoryEditor()
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				//textpicturebox
				this.TextPictureBox = this.UtilResource.GetResourceString("settlements").ToUpper();

				//cols
				this.AddColumns();
			}
		}

		/// <summary>
		/// The name column takes the relative width, and the curve-count column is sized for two
		/// digits.
		/// </summary>
		private void AddColumns()
		{
			GLColumn colName = new GLColumn();
			colName.WidthRelative = 1f;
			colName.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;

			GLColumn colCurves = new GLColumn();
			colCurves.WidthDigits = 2;

			this.GlacialList.Columns.AddRange(new GLColumn[] {
				colName,
				colCurves});
		}

		private void AddTerritory(Territory terr)
		{
			GLItem item = new GLItem();
			item.ForeColor = System.Drawing.Color.Black;

			GLSubItem itemText = new GLSubItem();
			// For example, territory "North" in continent "Coast" shows as "North (Coast)".
			// Without a continent it shows "North".
			itemText.Text = terr.FullName + (terr.Continent != null?" (" + terr.Continent.FullName + ")":"");
			item.SubItems.Add(itemText);

			GLSubItem itemNum = new GLSubItem();
			itemNum.Text = terr.ClosedCurves.Count.ToString();
			item.SubItems.Add(itemNum);

			item.Tag = terr;

			this.GlacialList.Items.Add(item);
		}

		private void RemoveTerritory(Territory terr)
		{
			// The index only advances when nothing is removed, because removing row i shifts the
			// next row into position i.
			for (int i = 0; i < this.GlacialList.Items.Count; )
			{
				GLItem item = this.GlacialList.Items[i];
				if (((Territory) item.Tag).Index == terr.Index)
				{
					this.GlacialList.Items.Remove(i);
				}
				else
				{
					i++;
				}
			}
		}

		private void ModifyTerritory(Territory terr)
		{
			for (int i = 0; i < this.GlacialList.Items.Count; ++i)
			{
				GLItem item = this.GlacialList.Items[i];
				if (((Territory) item.Tag).Index == terr.Index)
				{					
					//text
					item.SubItems[0].Text = terr.FullName + (terr.Continent != null?" (" + terr.Continent.FullName + ")":"");
					
					//num
					item.SubItems[1].Text = terr.ClosedCurves.Count.ToString();

					// Changing sub-item text in place does not redraw the list, so it is
					// invalidated explicitly.
					this.GlacialList.Invalidate();
				}
			}
		}

		private void MapObjectContainer_MapObjectModified(MapObject mo, MapObjectModifiedType type)
		{
			if (mo is Territory)
			{
				Territory terr = (Territory) mo;
				// The type is tested as flags, so one notification can trigger any mix of add,
				// modify and remove, and they are handled in that order.
				if ((type & MapObjectModifiedType.Created) == MapObjectModifiedType.Created)
				{
					this.AddTerritory(terr);
					this.GlacialList.SortItems(this._comparer, GlacialComponents.Controls.SortDirections.Ascending);
				}
				if ((type & MapObjectModifiedType.Modified) == MapObjectModifiedType.Modified)
				{
					this.ModifyTerritory(terr);
					this.GlacialList.SortItems(this._comparer, GlacialComponents.Controls.SortDirections.Ascending);
				}
				if ((type & MapObjectModifiedType.Removed) == MapObjectModifiedType.Removed)
				{
					this.RemoveTerritory(terr);
				}
			}
			else if (mo is Continent)
			{
				// Every territory row is refreshed, because row labels include the continent's
				// name.
				for (int i = 0; i < this._map.Territories.Length; ++i)
				{
					this.ModifyTerritory(this._map.Territories[i]);
				}
				this.GlacialList.SortItems(this._comparer, GlacialComponents.Controls.SortDirections.Ascending);
			}
		}
	}
}
