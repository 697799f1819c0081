/*
 * Lists the players of a game state: one row per player with an alive/dead icon, name, color
 * swatch and card count, and the row of the player on turn selected. Assigning GSGui detaches
 * handlers from the previous state and clears the list; if the new state passes UseGSGui, it
 * builds columns and rows and subscribes to the state's modification and GotoMoveEnded events. In
 * fog-of-war games outside a replay, only currently explored players get a row, and _psAdded,
 * indexed by player index, records which players have one so events can add or remove rows later.
 * The handlers then update existing rows in place instead of rebuilding the list.
 */
namespace Belmebex.GuiReusable {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using GlacialComponents.Controls;

	using Belmebex.Game;
	using Belmebex.GlobalUtil;
	using Belmebex.Resources;
	using Belmebex.GuiTemplates.Controls;
	using Belmebex.GuiTemplates.UserControls;
	public class GlacialListUserControlPlayerGame : GlacialListUserControl {
		/// <summary>
		/// Orders the rows whenever players are added in a batch or one at a time.
		/// </summary>
		private IComparerPlayerGame _comparer = new IComparerPlayerGame();

		private GameStateVolatile _gsGui = null;
		/// <summary>
		/// One flag per player index, true while that player has a row; AddPlayerState sets it and
		/// RemovePlayerState clears it.
		/// </summary>
		private bool[] _psAdded;
		/// <summary>
		/// Ensures DrawRows is called only once per control, on the first usable assignment.
		/// </summary>
		private bool _drawRowsDone = false;
		public GameStateVolatile GSGui {
			get { return _gsGui;}
			set {
				// Layout is suspended across cleanup and rebuild and resumed once at the end.
				GlacialList.SuspendLayout();

				// cleanup
				if (UseGSGui(_gsGui)) {
					_gsGui.GSVolObjModifiedIntValue -= new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gsGui_GSVolObjModifiedIntValue);
					_gsGui.GotoMoveEnded -= new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
					GlacialList.Items.Clear();
					GlacialList.Columns.Clear();
					_psAdded = null;
				}

				// assign
				_gsGui = value;
				
				// init
				if (UseGSGui(_gsGui)) {
					// Sized to the new state's player count, so the flags can be indexed directly
					// by PlayerState.Index.
					_psAdded = new bool[_gsGui.PlayersCount];
					for (int i=0; i<_psAdded.Length; i++) {
						_psAdded[i] = false;
					}
						
					AddColumns();
					
					// For fog of war outside a replay, each player state is cast to PlayerStateFOW
					// and listed only while currently explored; otherwise every player is listed.
					if (_gsGui.IsFOWGame && !_gsGui.Replay) {
						for (int i=0; i<_gsGui.PlayersCount; i++) {
							PlayerStateFOW playerStateFOW = (PlayerStateFOW) _gsGui.GetPlayerState(i);
							if (playerStateFOW.FOWStatusDisplay == FOWStatusType.CurrentlyExplored) {
								AddPlayerState(playerStateFOW);
							}
						}
					}
					else {
						for (int i=0; i<_gsGui.PlayersCount; i++) {
							PlayerState playerState = _gsGui.GetPlayerState(i);
							AddPlayerState(playerState);
						}
					}
	
					GlacialList.SortItems(_comparer, SortDirections.Unsorted);
	
					// Handlers are attached after the rows exist, so the first events already find
					// the rows to update.
					_gsGui.GSVolObjModifiedIntValue += new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gsGui_GSVolObjModifiedIntValue);
					_gsGui.GotoMoveEnded += new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
	
					if (!_drawRowsDone) {
						GlacialList.DrawRows(CreateGraphics());
						_drawRowsDone = true;
					}
				}
				GlacialList.ResumeLayout();
			}
		}
		//
		// Konstruktoren
		//
		public GlacialListUserControlPlayerGame() {
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime) {
				TextPictureBox = UtilResource.GetResourceString("Players").ToUpper();
			}			
		}
		
		//
		// Zugriffsmethoden
		//
		private bool UseGSGui(GameStateVolatile gsGui) {
			// Null is rejected and a started game is accepted; an unstarted fog-of-war game is
			// rejected, and an unstarted other game is accepted only once its players are
			// initialized.
			if (gsGui == null) return false;
			if (gsGui.Started) return true;
			if (gsGui.IsFOWGame) return false;
			return gsGui.PlayersAreInitialized;
		}
		//
		// Objektmethoden
		//
		private void AddColumns() {
			// status
			GLColumn columnStatus = new GLColumn();
			// The column order status, name, color, cards is relied on by index: Columns[2] and
			// SubItems[0], [2] and [3] are used elsewhere.
			columnStatus.Width = UtilConstants.WidthIconColumn;

			// Name
			GLColumn columnName = new GLColumn();
			columnName.TextAlignment = ContentAlignment.MiddleLeft;
			columnName.WidthRelative = 1.0F;

			// color
			GLColumn columnColor = new GLColumn();
			columnColor.Width = UtilConstants.WidthIconColumn;

			// count cards
			GLColumn columnCountCards = new GLColumn();
			columnCountCards.TextAlignment = ContentAlignment.MiddleLeft;
			// Width in digits of the largest card count, e.g. CardsMax 12 gives 2.
			columnCountCards.WidthDigits = _gsGui.GameStateConstant.RuleProfile.CardsMax.ToString().Length;

			// add columns to list
			GlacialList.Columns.AddRange(new GlacialComponents.Controls.GLColumn[]{columnStatus,
																					 	 columnName,
																					 	 columnColor, 
																					 	 columnCountCards});

		}
		private Bitmap CreateImage(PlayerState playerState) {
			// The swatch is four pixels shorter than a row, and its width is capped at the width
			// of Columns[1]; e.g. ItemHeight 20 gives 16 by 16 unless that column is narrower.
			int imageSize = GlacialList.ItemHeight-4;
			int width = imageSize > GlacialList.Columns[1].Width ? GlacialList.Columns[1].Width : imageSize;
			
			Bitmap image = new Bitmap(width, imageSize);
			Graphics imageGraphics = Graphics.FromImage(image);
			
			Brush brush = new SolidBrush(_gsGui.GetPlayerDescription(playerState.Index).Color);
			
			imageGraphics.FillRectangle(brush, 0, 0, width, imageSize);
			
			return image;
		}
		private int GetImageListIndex(PlayerState playerState, PlayerDescription playerDescription) {
			// A player counts as alive while owning at least one territory; other player types get
			// index -1.
			switch (playerDescription.PlayerType) {			
			    case PlayerType.AI:
					if (playerState.Territories.Count > 0)
						return UtilResource.GetImageListIndex("icons/belmebex/players/ai.ico");					
					else
						return UtilResource.GetImageListIndex("icons/belmebex/players/aidead.ico");
			    case PlayerType.Human :
					if (playerState.Territories.Count > 0)
						return UtilResource.GetImageListIndex("icons/belmebex/players/human.ico");
					else
						return UtilResource.GetImageListIndex("icons/belmebex/players/humandead.ico");
			    default:					
			        return -1;
			}
		}
		private void AddPlayerState(PlayerState playerState) {
			// Looks up the description by the player's index and delegates to the full overload.
			AddPlayerState(playerState, _gsGui.GetPlayerDescription(playerState.Index));
		}				
		private void AddPlayerState(PlayerState playerState, PlayerDescription playerDescription) {
			GLItem row = new GLItem();
			row.ForeColor = Color.Black;

			// status
			GLSubItem subItemStatus = new GLSubItem();
			subItemStatus.ImageIndex = GetImageListIndex(playerState, playerDescription);
			subItemStatus.ImageAlignment = HorizontalAlignment.Center;
			row.SubItems.Add(subItemStatus);

			// user name
			GLSubItem subItemName = new GLSubItem();
			subItemName.Text = playerState.Name;
			row.SubItems.Add(subItemName);
	
			// color of player
			GLSubItem subItemColor = new GLSubItem();
			PictureBoxTemplate colorBox = new PictureBoxTemplate();
			colorBox.BackColor = Color.Transparent;
			colorBox.SizeMode = PictureBoxSizeMode.CenterImage;
			colorBox.Width = GlacialList.Columns[2].Width;
			colorBox.Height = GlacialList.ItemHeight;
			colorBox.Image = CreateImage(playerState);
			subItemColor.Control = colorBox;
			row.SubItems.Add(subItemColor);
	
			// count of cards
			GLSubItem subItemCountOfCards = new GLSubItem();
			subItemCountOfCards.Text = playerState.Cards.CardsCount.ToString();
			row.SubItems.Add(subItemCountOfCards);
			
			// The row is selected only if this player is on turn.
			row.Selected = _gsGui.PlayerTurn.Player == playerState.Index;

			// last		
			row.Tag = playerState;
			GlacialList.Items.Add(row);
			_psAdded[playerState.Index] = true;
		}
		
		private void RemovePlayerState(PlayerState playerState) {
			int i=0;
			// i advances only when no row was removed, because a removal shifts the following rows
			// down by one.
			while (i < GlacialList.Items.Count) {
				GLItem row = GlacialList.Items[i];
				PlayerState playerStateRow = (PlayerState) row.Tag;

				if (playerStateRow.Index == playerState.Index) {					
					GlacialList.Items.Remove(i);
				}
				else {
					i++;
				}
			}
			// The flag is cleared even if no row matched.
			_psAdded[playerState.Index] = false;
		}
		
		private void ModifyPlayerState(PlayerState playerState) {
			ModifyPlayerState(playerState, _gsGui.GetPlayerDescription(playerState.Index));
		}
		
		private void ModifyPlayerState(PlayerState playerState, PlayerDescription playerDescription) {			
			// Refreshes the first row matching the player (icon, swatch, card count, selection;
			// the name is kept) and returns.
			for (int i=0; i<GlacialList.Items.Count; i++) {
				GLItem row = GlacialList.Items[i];
				PlayerState playerStateRow = (PlayerState) row.Tag;

				if (playerStateRow.Index == playerState.Index) {					
					row.SubItems[0].ImageIndex = GetImageListIndex(playerState, playerDescription);

					PictureBoxTemplate colorBox = (PictureBoxTemplate) row.SubItems[2].Control;
					colorBox.Image = CreateImage(playerState);
					
					GLSubItem subItemCountOfCards = row.SubItems[3];
					subItemCountOfCards.Text = playerState.Cards.CardsCount.ToString();

					row.Selected = _gsGui.PlayerTurn.Player == playerState.Index;
					return;
				}
			}


			// Reached only if the player has no row, e.g. an unexplored fog-of-war player; then
			// the first selected row is deselected, so no other player stays highlighted.
			for (int i=0; i<GlacialList.Items.Count; i++) {
				GLItem row = GlacialList.Items[i];
				if (row.Selected) {
					row.Selected = false;
					return;
				}
			}
		}
		
		//
        // event handler
        //
		private void _gsGui_GSVolObjModifiedIntValue (object obj, int modificationType, int modificationValue) {
			// Dispatches on the sender's type: player state changes and turn changes are handled,
			// everything else is ignored.
			if (obj is PlayerState) {
				PlayerState playerState = (PlayerState) obj;

				switch ((PlayerStateModificationType) modificationType) {
						// Card changes refresh only the card count, icon, swatch and selection of
						// that player's row.
						case PlayerStateModificationType.RemoveCards :
							ModifyPlayerState(playerState);
							break;
						case PlayerStateModificationType.AddCards :
							ModifyPlayerState(playerState);
							break;
						case PlayerStateModificationType.FOWStatusDisplay :
							// Cast assumes fog-of-war status events come from PlayerStateFOW
							// objects.
							PlayerStateFOW playerStateFOW = (PlayerStateFOW) obj;

							// A newly explored player is added only if not listed yet, followed by
							// a re-sort; NeverExplored removes the row; other statuses leave it
							// unchanged.
							if (playerStateFOW.FOWStatusDisplay == FOWStatusType.CurrentlyExplored && !_psAdded[playerStateFOW.Index]) {
								AddPlayerState(playerStateFOW);
								GlacialList.SortItems(_comparer, SortDirections.Unsorted);
							}
							else if (playerStateFOW.FOWStatusDisplay == FOWStatusType.NeverExplored) {
								RemovePlayerState(playerStateFOW);
							}
							break;
						case PlayerStateModificationType.Territories :
							// A territory change refreshes the row only when the player lost the
							// last territory, which switches the icon to dead.
							if (playerState.Territories.Count == 0) {
								ModifyPlayerState(playerState);
							}
							break;
						default :
							break;
				}
			}
			else if (obj is PlayerTurn) {
				PlayerTurn playerTurn = (PlayerTurn) obj;
				switch ((PlayerTurnModificationType) modificationType) {
						case PlayerTurnModificationType.Player :
							// Refreshes the row of the player now on turn so it becomes selected;
							// if that player has no row, the first selected row is cleared
							// instead.
							ModifyPlayerState(_gsGui.GetPlayerState(_gsGui.PlayerTurn.Player));
							break;
						default :
							break;
				}
			}
		}
		
		private void _gsGui_GotoMoveEnded(int newLastMove, bool enableGUIMoveEvents) {
			// Acts only when enableGUIMoveEvents is false; otherwise nothing is done here.
			if (!enableGUIMoveEvents) {
				if (_gsGui.IsFOWGame && !_gsGui.Replay) {
					bool listChanged = false;
					for (int i=0; i<_gsGui.PlayersCount; i++) {
						PlayerStateFOW playerStateFOW = (PlayerStateFOW) _gsGui.GetPlayerState(i);
						// Reconciles each player: newly explored players are added, never explored
						// ones with a row removed, and other listed ones refreshed.
						if (playerStateFOW.FOWStatusDisplay == FOWStatusType.CurrentlyExplored && !_psAdded[playerStateFOW.Index]) {
							AddPlayerState(playerStateFOW);
							listChanged = true;
						}
						else if (playerStateFOW.FOWStatusDisplay == FOWStatusType.NeverExplored && _psAdded[playerStateFOW.Index]) {
							RemovePlayerState(playerStateFOW);
						}
						else if (_psAdded[playerStateFOW.Index]) {
							ModifyPlayerState(playerStateFOW);
						}
					}
					// Only additions trigger a re-sort.
					if (listChanged) {
						GlacialList.SortItems(_comparer, SortDirections.Unsorted);
					}
				}
				else {
					// Outside fog of war or in a replay, every player has a row, so each row is
					// refreshed.
					for (int i=0; i<_gsGui.PlayersCount; i++) {
						PlayerState playerState = _gsGui.GetPlayerState(i);
						ModifyPlayerState(playerState);
					}
				}
			}
		}
	}
}
