/*
 * Builds the main window: a menu, a side panel with the players, the continents and the card
 * table, and a borderless form inside the game panel that the renderer draws the map on. Setting
 * GameState moves the renderer and both lists to the new game and moves the event subscriptions
 * over to it. Those events can arrive on another thread and are handed to the UI thread before
 * they touch a control. A move's start plays its animation, its end stops it, repaints the map
 * and, if the card flag was raised along the way, refills the card table once; closing asks first
 * while a game is still running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.Game;
using Belmebex.GameRenderer;
using Belmebex.GuiReusable;
using Belmebex.GuiReusable.Forms;
using Belmebex.GuiTemplates.Forms;
using Belmebex.MapRenderer;

namespace Belmebex.Client
{
	/// <summary>
	/// The program's main window: a menu and the area the game is shown in: the map with the game over it, and beside it
	/// the players, the continents and the cards the player to move can trade in.
	/// </summary>
	public partial class FormMain : Form
	{
		/// <summary>
		/// Speed factor handed to every animation built in _gameState_MoveExecutionStarted.
		/// </summary>
		private const float AnimationSpeed = 1f;

		private MenuStrip _menu;
		private Panel _panelGame;
		private Panel _panelSide;
		private FormTemplate _mapForm;
		private GameRendererSkins _renderer;
		private GlacialListUserControlPlayerGame _listPlayers;
		private GlacialListUserControlContinentGame _listContinents;
		private TableLayoutPanelCards _tableCards;
		private GameStateVolatile _gameState;
		/// <summary>
		/// Raised by the modification handler while a move runs; cleared when the move ends and the
		/// card table is refilled.
		/// </summary>
		private bool _cardsChanged;

		public FormMain()
		{
			Text = "Belmebex";
			ClientSize = new Size(1000, 700);
			StartPosition = FormStartPosition.CenterScreen;

			_panelGame = new Panel();
			_panelGame.Dock = DockStyle.Fill;
			_panelGame.BackColor = Color.White;

			//the map: a form of its own inside the game area, painted by the renderer
			_mapForm = new FormTemplate();
			// A Form whose TopLevel is false can be placed inside a panel like any child control.
			_mapForm.TopLevel = false;
			_mapForm.FormBorderStyle = FormBorderStyle.None;
			_mapForm.Dock = DockStyle.Fill;
			_mapForm.AutoScroll = true;
			_panelGame.Controls.Add(_mapForm);
			_mapForm.Show();
			_renderer = new GameRendererSkins(_mapForm, true);

			_panelSide = new Panel();
			_panelSide.Dock = DockStyle.Left;
			_panelSide.Width = 280;
			_tableCards = new TableLayoutPanelCards();
			_tableCards.Dock = DockStyle.Fill;
			_listContinents = new GlacialListUserControlContinentGame();
			_listContinents.Dock = DockStyle.Top;
			_listContinents.Height = 150; //the card table below gets the rest: at the start size a whole set row or two
			_listPlayers = new GlacialListUserControlPlayerGame();
			_listPlayers.Dock = DockStyle.Top;
			_listPlayers.Height = 160;
			// Controls added later dock first, so the players list takes the top, the continents
			// list sits below it, and the card table fills the rest.
			_panelSide.Controls.Add(_tableCards);
			_panelSide.Controls.Add(_listContinents);
			_panelSide.Controls.Add(_listPlayers);

			_menu = new MenuStrip();
			ToolStripMenuItem menuGame = new ToolStripMenuItem("&Game");
			menuGame.DropDownItems.Add("E&xit", null, delegate { Close(); });
			_menu.Items.Add(menuGame);

			// For the same reason the menu docks first at the top, the side panel then at the
			// left, and the game panel fills what remains.
			Controls.Add(_panelGame);
			Controls.Add(_panelSide);
			Controls.Add(_menu);
			MainMenuStrip = _menu;

			//the program's errors in the message box
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
		}

		/// <summary>
		/// The game shown: the map draws it, the panels and the card table follow its changes, its moves are animated.
		/// </summary>
		public GameStateVolatile GameState
		{
			get { return _gameState; }
			set
			{
				// Handlers come off the old game first so its events no longer reach this window
				// once another game is shown.
				if (_gameState != null)
				{
					_gameState.GSVolObjModifiedIntValue -= new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gameState_GSVolObjModifiedIntValue);
					_gameState.MoveExecutionStarted -= new GameStateVolatile.EventHandlerMoveExecuted(_gameState_MoveExecutionStarted);
					_gameState.MoveExecutionEnded -= new GameStateVolatile.EventHandlerMoveExecuted(_gameState_MoveExecutionEnded);
				}
				_gameState = value;
				// A null game clears the renderer and both lists, and the map is still invalidated
				// so it repaints empty.
				_renderer.GSGui = _gameState;
				_listPlayers.GSGui = _gameState;
				_listContinents.GSGui = _gameState;
				if (_gameState != null)
				{
					// The scroll area takes the map's pixel size so every part of a map larger
					// than the window can be scrolled to.
					_mapForm.AutoScrollMinSize = _gameState.GameStateConstant.Map.PixelBounds.Size;
					_gameState.GSVolObjModifiedIntValue += new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gameState_GSVolObjModifiedIntValue);
					_gameState.MoveExecutionStarted += new GameStateVolatile.EventHandlerMoveExecuted(_gameState_MoveExecutionStarted);
					_gameState.MoveExecutionEnded += new GameStateVolatile.EventHandlerMoveExecuted(_gameState_MoveExecutionEnded);
					UpdateCards();
				}
				_mapForm.Invalidate();
			}
		}

		private void UpdateCards()
		{
			// Rebuilds the card table rows for the current game, using the table's present height.
			_tableCards.AddRows(_gameState, false, _tableCards.Height);
		}

		private void _gameState_GSVolObjModifiedIntValue(object obj, int modificationType, int modificationValue)
		{
			if (InvokeRequired)
			{
				// BeginInvoke posts the same call with its arguments to the UI thread and returns
				// without waiting for it.
				BeginInvoke(new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gameState_GSVolObjModifiedIntValue), obj, modificationType, modificationValue);
				return;
			}
			// The flag is raised when the turn passes to another player, when the player on turn
			// gets cards, or when any player's cards are removed.
			if (obj is PlayerTurn && modificationType == (int)PlayerTurnModificationType.Player)
			{
				_cardsChanged = true;
			}
			else if (obj is PlayerState && modificationType == (int)PlayerStateModificationType.AddCards)
			{
				PlayerState playerState = (PlayerState)obj;
				if (playerState.Index == _gameState.PlayerTurn.Player)
				{
					_cardsChanged = true;
				}
				if (_gameState.LocalPlayersHuman.Contains(playerState.Index))
				{
					// The received cards are taken as the last modificationValue entries of the
					// player's list: with 5 cards held and 2 received, indexes 3 and 4 are shown;
					// Min keeps the copy inside the list if the value is larger.
					int[] cards = playerState.Cards.CardsToInt;
					int[] received = new int[Math.Min(modificationValue, cards.Length)];
					Array.Copy(cards, cards.Length - received.Length, received, 0, received.Length);
					FormInformation.GetInstance().ShowReceiveCards(this, received, true);
				}
			}
			else if (obj is PlayerState && modificationType == (int)PlayerStateModificationType.RemoveCards)
			{
				_cardsChanged = true;
			}
		}

		//The move is animated before it changes the game
		private void _gameState_MoveExecutionStarted(Move move, MoveDirectionType md)
		{
			if (InvokeRequired)
			{
				// Unlike the other handlers this uses Invoke, which blocks the calling thread
				// until the handler has run on the UI thread.
				Invoke(new GameStateVolatile.EventHandlerMoveExecuted(_gameState_MoveExecutionStarted), move, md);
				return;
			}
			// Only new moves are animated; moves taken back or forward are not.
			if (md != MoveDirectionType.New)
			{
				return;
			}
			Belmebex.GlobalUtil.FastArrayList_Int32_NoBitIndex_ReadOnly p = move.ParametersOriginal;
			switch (move.Type)
			{
				case MoveType.AttackSucces:
					// The two attack cases differ only in where p[4] goes: sixth for a success and
					// seventh for a failure, with 0 in the other place.
					_renderer.PlayAnimation(new GameRenderer.Animation.Composite.Attack(_renderer, p[0], p[1], p[2], p[3], p[4], 0, AnimationSpeed));
					break;
				case MoveType.AttackFailure:
					_renderer.PlayAnimation(new GameRenderer.Animation.Composite.Attack(_renderer, p[0], p[1], p[2], p[3], 0, p[4], AnimationSpeed));
					break;
				case MoveType.AddArmies:
					// The armies are read before the move changes them, so with 3 armies and p[1]
					// of 2 the animation counts from 3 to 5.
					int armies = _gameState.GetTerritoryState(p[0]).Armies;
					_renderer.PlayAnimation(new GameRenderer.Animation.Atomic.AddArmies(_renderer, p[0], MapObjectSelectedType.None, armies, armies + p[1], false, false, AnimationSpeed));
					break;
				case MoveType.ChangeActivationRoad:
					// The road's state before the move picks the animation: an activated road gets
					// Destroy, an inactive one Repair.
					if (_gameState.GetRoad(p[0]).IsActivated)
						_renderer.PlayAnimation(new GameRenderer.Animation.Composite.Destroy_TtT_TtW(_renderer, p[0], AnimationSpeed));
					else
						_renderer.PlayAnimation(new GameRenderer.Animation.Composite.Repair_TtT_TtW(_renderer, p[0], AnimationSpeed));
					break;
			}
		}

		private void _gameState_MoveExecutionEnded(Move move, MoveDirectionType md)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new GameStateVolatile.EventHandlerMoveExecuted(_gameState_MoveExecutionEnded), move, md);
				return;
			}
			// Passing null ends whatever animation is still playing before the map repaints.
			_renderer.PlayAnimation(null);
			_mapForm.Invalidate();
			//the card table is refilled once the move has ended: a lone set it selects itself is then judged on the
			//whole move, and only once (a card received raises AddCards twice)
			if (_cardsChanged)
			{
				// The flag is cleared before the refill so the next move starts from false.
				_cardsChanged = false;
				UpdateCards();
			}
			// The trade and reinforcement notices appear only for new moves, not for moves taken
			// back or forward.
			if (md == MoveDirectionType.New && move.Type == MoveType.HandInCards)
			{
				FormInformation.GetInstance().ShowTradeCards(this, _gameState, GameStateVolatile.CardCollectionResourceFrom(move.ParametersOriginal));
			}
			else if (md == MoveDirectionType.New && move.Type == MoveType.EndTurn && _gameState.GameStatus == GameStatusType.Playing && _gameState.PlayerTurn.PlayerState.ContReinforcements > 0)
			{
				// Shown only while the game is playing and the player now on turn has continent
				// reinforcements above zero.
				FormInformation.GetInstance().ShowContReinforcements(this, _gameState);
			}
		}

		private void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			// The message box gets the exception's message and, as its last argument, the full
			// exception text including the stack trace.
			FormMessageBox.GetInstance().ShowDialog(this, "error", e.Exception.Message, "ok", "", "", "ok", "ok", e.Exception.ToString());
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Only an unfinished game asks; any answer other than "yes" cancels closing.
			if (_gameState != null && _gameState.GameStatus != GameStatusType.Ended &&
				FormMessageBox.GetInstance().ShowDialog(this, "Belmebex", "Stop the current game?", "yes", "no", "", "no", "no") != "yes")
			{
				e.Cancel = true;
			}
			// The base call still runs when closing is cancelled, so FormClosing subscribers see
			// e.Cancel.
			base.OnFormClosing(e);
		}
	}
}
