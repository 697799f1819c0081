/*
 * Lays out card collections and the resources they trade for as table rows, either for viewing or
 * for the current player to pick one. AddRows clears the table and sets ReadOnly, which rebuilds
 * the columns only when the mode changes, then adds one row per collection through AddRow. Row
 * controls are cached per collection and radio buttons per row number, so later rebuilds reuse
 * them. ClearRows detaches each button's handler before removal because AddRow attaches it again.
 * Checking a button raises CardCollectionResourceSelected with the collection stored in its Tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.GuiTemplates.Controls;
using Belmebex.Resources;
using EventArgs = System.EventArgs;
using EventHandler = System.EventHandler;

namespace Belmebex.GuiReusable
{
	public class TableLayoutPanelCards : TableLayoutPanelTemplate
	{
		public delegate void EventHandlerCardCollectionResourceSelected(CardCollectionResource kc);
		public event EventHandlerCardCollectionResourceSelected CardCollectionResourceSelected;

		private Nullable<Boolean> _readOnly = null;
		/// <summary>
		/// Switches between view mode, with three columns, and selectable mode, which adds a
		/// leading radio-button column. The null start value means the first assignment always
		/// rebuilds. Each column set sums to 100 percent, and changing mode clears rows because
		/// their column positions no longer fit.
		/// </summary>
		private Nullable<Boolean> ReadOnly
		{
			set
			{
				if (value != _readOnly)
				{
					_readOnly = value;
					this.ClearRows();

					this.ColumnStyles.Clear();
					if (_readOnly != null && (bool)_readOnly)
					{
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30));
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
						this.ColumnCount = 3;
					}
					else
					{
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 13));
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
						this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 37));
						this.ColumnCount = 4;
					}
				}
			}
			get
			{
				return _readOnly;
			}
		}
		/// <summary>
		/// Caches each collection's three row controls, keyed by the collection object; the next
		/// table maps a row number to its radio button. Both survive rebuilds.
		/// </summary>
		private System.Collections.Hashtable _relKCRowControls = new System.Collections.Hashtable();
		private System.Collections.Hashtable _relRowNumberButton = new System.Collections.Hashtable();
		/// <summary>
		/// Set at run time to the card image height plus 6 pixels, and used as every row's fixed
		/// height.
		/// </summary>
		private int _rowHeight;

		private CardCollectionResourceSorterSelect _cardCollectionResourceSorterSelect = new CardCollectionResourceSorterSelect();
		private CardCollectionResourceSorterView _cardCollectionResourceSorterView = new CardCollectionResourceSorterView();

		private UtilResource _utilResource;

		public TableLayoutPanelCards()
		{
			// Resources and row height load only at run time, so the designer can construct the
			// panel.
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
			{
				this.DoubleBuffered = false;
				_utilResource = UtilResource.GetInstance();
				_rowHeight = UtilConstants.HeightCardImage + 6;
			}
		}

		/// <summary>
		/// Gives a column's width in pixels: absolute width as is, percent as a share of the panel
		/// (25 percent of a 400-pixel panel gives 100). Auto-size and other types give 0.
		/// </summary>
		private int CalcWidthColumn(int column)
		{
			ColumnStyle columnStyle = this.ColumnStyles[column];
			switch (columnStyle.SizeType)
			{
				case SizeType.Absolute: return (int)(columnStyle.Width);
				case SizeType.AutoSize: return 0;
				case SizeType.Percent: return (int)(columnStyle.Width / 100 * this.Width);
				default: return 0;
			}
		}

		private void ClearRows()
		{
			// Handlers come off first because buttons are cached and AddRow attaches the handler
			// each time it places one; keeping them would raise the event repeatedly per check.
			foreach (Control control in Controls)
				if (control is RadioButtonTemplate)
					((RadioButtonTemplate)control).CheckedChanged -= new System.EventHandler(this.button_CheckedChanged);

			this.Controls.Clear();
			// RowCount goes back to 0 because AddRow uses it as the index of the next row.
			this.RowCount = 0;
			this.RowStyles.Clear();
		}

		private Control[] GetRowControls(CardCollectionResource kc)
		{
			// A collection already seen gets back the same controls, so the setup below runs once
			// per collection.
			if (_relKCRowControls.ContainsKey(kc))
				return (Control[])(_relKCRowControls[kc]);

			Control[] controls = new Control[3];

			PictureBoxGroupCards pictureBoxGroupCards = new PictureBoxGroupCards();
			pictureBoxGroupCards.BackColor = Color.Transparent;
			pictureBoxGroupCards.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			pictureBoxGroupCards.AddCards(kc.Cards);
			controls[0] = pictureBoxGroupCards;

			Image image = null;
			switch (kc.ResourceType)
			{
				case Belmebex.Game.ResourceType.ArmiesToAdd:
					{
						image = _utilResource.GetImage("icons/belmebex/army.ico");

						PictureBoxGroupTemplate pictureBoxGroup = new PictureBoxGroupTemplate();
						pictureBoxGroup.BackColor = Color.Transparent;
						pictureBoxGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
						// Armies to add are drawn as the army icon repeated ResourceCount times,
						// e.g. 5 armies give 5 icons, with an outer margin of half an icon.
						pictureBoxGroup.HorMargin = image.Width / 2;
						pictureBoxGroup.HorMarginInBetween = 1;
						for (int i = 0; i < kc.ResourceCount; i++)
							pictureBoxGroup.AddImage(image, null);

						controls[1] = pictureBoxGroup;

						break;
					}
				case Belmebex.Game.ResourceType.ArmiesToMove:
					{
						image = _utilResource.GetImage("images/belmebex/resourcetypes/movearmies.png");
						break;
					}
				case Belmebex.Game.ResourceType.ActivationRoad:
					{
						image = _utilResource.GetImage("images/belmebex/resourcetypes/roads.png");
						break;
					}
				case Belmebex.Game.ResourceType.ActivationSeaBelmebex:
					{
						image = _utilResource.GetImage("images/belmebex/resourcetypes/belmebexs.png");
						break;
					}
				case Belmebex.Game.ResourceType.None:
					break;
			}

			// The other resource types get one centered picture; None leaves the second control
			// null.
			switch (kc.ResourceType)
			{
				case Belmebex.Game.ResourceType.ArmiesToMove:
				case Belmebex.Game.ResourceType.ActivationRoad:
				case Belmebex.Game.ResourceType.ActivationSeaBelmebex:
					{
						PictureBoxTemplate pictureBox = new PictureBoxTemplate();
						pictureBox.BackColor = Color.Transparent;
						pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
						pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
						pictureBox.Image = image;
						controls[1] = pictureBox;
						break;
					}
			}

			LabelTemplate label = new LabelTemplate();
			label.Font = this.Font;
			label.Anchor = AnchorStyles.Left;
			label.Text = "";

			switch (kc.ResourceType)
			{
				case Belmebex.Game.ResourceType.ArmiesToAdd: label.Text += kc.ResourceCount + " " + _utilResource.GetResourceStringFast("armies"); break;
				case Belmebex.Game.ResourceType.ArmiesToMove: label.Text += kc.ResourceCount + " " + _utilResource.GetResourceStringFast("movements"); break;
				// Road and sea activation use a singular text for a count of one and otherwise a
				// parameterized text carrying the count.
				case Belmebex.Game.ResourceType.ActivationRoad: if (kc.ResourceCount == 1) label.Text += _utilResource.GetResourceStringFast("ChangeActivationRoad_1"); else label.Text += _utilResource.GetResourceString("ChangeActivationRoad_Multiple", kc.ResourceCount.ToString()); break;
				case Belmebex.Game.ResourceType.ActivationSeaBelmebex: if (kc.ResourceCount == 1) label.Text += _utilResource.GetResourceStringFast("ChangeActivationSeaBelmebex_1"); else label.Text += _utilResource.GetResourceString("ChangeActivationSeaBelmebex_Multiple", kc.ResourceCount.ToString()); break;
				case Belmebex.Game.ResourceType.None: break;
			}

			controls[2] = label;

			_relKCRowControls.Add(kc, controls);

			return controls;
		}

		private RadioButtonTemplate GetButton(int rowNumber)
		{
			if (_relRowNumberButton.ContainsKey(rowNumber))
				return (RadioButtonTemplate)(_relRowNumberButton[rowNumber]);

			RadioButtonTemplate button = new RadioButtonTemplate();
			button.Font = this.Font;
			button.AutoSize = true;
			button.BackColor = Color.Transparent;
			button.FlatStyle = FlatStyle.Flat;
			button.TextAlign = ContentAlignment.MiddleLeft;
			button.CheckAlign = ContentAlignment.MiddleRight;
			button.ForeColor = Color.RoyalBlue;
			button.Cursor = Cursors.Hand;
			// Rows 0 to 8 get labels &1 to &9, where the ampersand makes the digit a keyboard
			// mnemonic; later rows get blank text.
			if (rowNumber <= 8)
				button.Text = "  &" + (rowNumber + 1);
			else
				button.Text = "    ";
			button.Anchor = AnchorStyles.Left;


			_relRowNumberButton.Add(rowNumber, button);
			return button;
		}

		private void AddRow(CardCollectionResource kc)
		{
			RowStyles.Add(new RowStyle(SizeType.Absolute, _rowHeight));

			Control[] controls = GetRowControls(kc);

			if (_readOnly != null && (bool)_readOnly)
			{
				this.Controls.Add(controls[0], 0, RowCount);
				this.Controls.Add(controls[1], 1, RowCount);
				this.Controls.Add(controls[2], 2, RowCount);
			}
			else
			{
				// The reused button is unchecked, tagged with this row's collection for the
				// handler, and hooked again after ClearRows removed its handler.
				RadioButtonTemplate button = GetButton(RowCount);
				button.Checked = false;
				button.Tag = kc;
				button.CheckedChanged += new EventHandler(button_CheckedChanged);
				this.Controls.Add(button, 0, RowCount);
				this.Controls.Add(controls[0], 1, RowCount);
				this.Controls.Add(controls[1], 2, RowCount);
				this.Controls.Add(controls[2], 3, RowCount);
			}
			// Incrementing last keeps RowCount equal to the row being filled until all its
			// controls are placed.
			RowCount++;
		}

		private void button_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton button = (RadioButton)(sender);
			// Only the newly checked button reports, so the neighbour that becomes unchecked
			// raises nothing.
			if (button.Checked && CardCollectionResourceSelected != null)
				CardCollectionResourceSelected((CardCollectionResource)(button.Tag));
		}

		public void AddRows(Belmebex.Game.GameStateVolatile gsGui, bool readOnly, int maxHeight)
		{
			this.SuspendLayout();
			this.ClearRows();
			this.ReadOnly = readOnly;
			// Layout resumes once here so the new column set applies before rows are added.
			this.ResumeLayout(true);

			this.SuspendLayout();

			if (_readOnly != null && (bool)_readOnly)
			{
				ArrayList alCardCollectionResources = new ArrayList(gsGui.GameStateConstant.RuleProfile.CardCollectionsRuleProfileAllowed);
				alCardCollectionResources.Sort(_cardCollectionResourceSorterView);
				// Auto-size only when all rows fit below maxHeight. With 50-pixel rows, 5 rows
				// take 250 and fit a maxHeight of 300, while 7 rows would not.
				this.AutoSize = (alCardCollectionResources.Count * _rowHeight < maxHeight);
				for (int index = 0; index < alCardCollectionResources.Count; index++)
					AddRow((CardCollectionResource)(alCardCollectionResources[index]));
			}
			else
			{
				FastArrayList<CardCollectionResource> alCardCollectionResources = gsGui.PlayerTurn.PlayerState.GetPossibleCardCollectionsResource((Belmebex.Game.ResourceType)int.MaxValue);
				alCardCollectionResources.Sort(_cardCollectionResourceSorterSelect);

				// Among collections made only of jokers, drop those of the same resource type
				// and card count that yield fewer resources.
				for (int i = 0; i < alCardCollectionResources.Count; i++)
				{
					CardCollectionResource cardCollectionResourceI = alCardCollectionResources[i];
					if (cardCollectionResourceI.CardsCount == cardCollectionResourceI.JokersCount)
					{
						// Only later entries are compared. j advances only when nothing is
						// removed, because RemoveAt shifts the next entry into position j. Entries
						// with equal resource counts are kept.
						int j = i + 1;
						while (j < alCardCollectionResources.Count)
						{
							CardCollectionResource cardCollectionResourceJ = alCardCollectionResources[j];
							if (cardCollectionResourceJ.CardsCount == cardCollectionResourceJ.JokersCount &&
								cardCollectionResourceI.ResourceType == cardCollectionResourceJ.ResourceType &&
								cardCollectionResourceI.CardsCount == cardCollectionResourceJ.CardsCount &&
								cardCollectionResourceI.ResourceCount > cardCollectionResourceJ.ResourceCount)
							{
								alCardCollectionResources.RemoveAt(j, false, false);
							}
							else j++;


						}
					}
				}

				this.AutoSize = (alCardCollectionResources.Count * _rowHeight < maxHeight);
				for (int index = 0; index < alCardCollectionResources.Count; index++)
					AddRow(alCardCollectionResources[index]);

			}

			// A lone selectable row is checked at once, which raises
			// CardCollectionResourceSelected through its handler without a click.
			if (_readOnly != null && !((bool)_readOnly) && RowCount == 1)
				GetButton(0).Checked = true;

			this.ResumeLayout(true);
		}
	}
}
