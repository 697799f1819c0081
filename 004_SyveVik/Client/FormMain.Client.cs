using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.Game;
using Belmebex.GameRenderer;
using Belmebex.GlobalUtil;
using Belmebex.GuiReusable;
using Belmebex.GuiReusable.Forms;
using Belmebex.GuiTemplates.Forms;
using Belmebex.Resources;

namespace Belmebex.Client
{
	/// <summary>
	/// The main window's game session: the Client, the new-game dialog, the map and panels following the GUI copy of
	/// the game, and the human player's moves made by clicks.
	/// </summary>
	public partial class FormMain
	{
		#region Client

		private Client _client;
		private GameStateVolatile _gsGui;
		private ButtonAction _buttonReinforce;
		private ButtonAction _buttonEndTurn;
		private Label _labelStatus;
		private ToolStripMenuItem _menuItemComputers;
		/// <summary>
		/// -1: no territory is selected as the source of an attack or move
		/// </summary>
		private int _terrSelected = -1;

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			InitializeClient();
		}

		private void InitializeClient()
		{
			_client = Client.GetInstance();
			_client.GameStateChangedGUI += new EventHandlerGameStateChangedGUI(_client_GameStateChangedGUI);
			_client.ErrorOccurred += new Client.EventHandlerMessageBoxInfoReceived(_client_MessageBoxInfoReceived);
			_client.RemoteServerShutdown += new Client.EventHandlerMessageBoxInfoReceived(_client_MessageBoxInfoReceived);

			// the Game menu the constructor made; OnLoad runs after the constructor, so these six
			// items go above Exit
			ToolStripMenuItem menuGame = (ToolStripMenuItem)_menu.Items[0];
			menuGame.DropDownItems.Insert(0, new ToolStripMenuItem("&New game...", null, delegate { NewGame(); }));
			menuGame.DropDownItems.Insert(1, new ToolStripMenuItem("Take &back move", null, delegate { GotoMove(-1); }));
			menuGame.DropDownItems.Insert(2, new ToolStripMenuItem("Take &forward move", null, delegate { GotoMove(1); }));
			menuGame.DropDownItems.Insert(3, new ToolStripMenuItem("&Replay ended game", null, delegate { if (_gsGui != null) _client.ReplayGameAfterEnded(_gsGui); }));
			_menuItemComputers = new ToolStripMenuItem("&Pause computers", null, delegate { PauseComputers(); });
			menuGame.DropDownItems.Insert(4, _menuItemComputers);
			menuGame.DropDownItems.Insert(5, new ToolStripSeparator());

			InitializeGameView();
			InitializeNetwork();
			// the Client is disposed only once the window has closed, after OnFormClosing let it
			// close
			FormClosed += delegate { _client.Dispose(); };
		}

		/// <summary>
		/// What the human on turn does besides clicking the map: a status line and the action buttons, above the panels.
		/// </summary>
		private void InitializeGameView()
		{
			_labelStatus = new Label();
			_labelStatus.Dock = DockStyle.Top;
			_labelStatus.Height = 44;
			_labelStatus.Text = "Game > New game... starts a game.";
			_buttonReinforce = new ButtonAction();
			_buttonReinforce.Text = "Reinforce";
			_buttonReinforce.Dock = DockStyle.Top;
			_buttonReinforce.Height = 30;
			_buttonReinforce.Click += delegate { ExecuteMove(MoveType.Reinforce, new int[0]); };
			_buttonEndTurn = new ButtonAction();
			_buttonEndTurn.Text = "End turn";
			_buttonEndTurn.Dock = DockStyle.Top;
			_buttonEndTurn.Height = 30;
			_buttonEndTurn.Click += delegate { ExecuteMove(MoveType.EndTurn, new int[0]); };
			// docked controls added last are laid out first: top to bottom the status, Reinforce,
			// End turn, then the players and continents lists, and the card table filling the rest
			_panelSide.Controls.Add(_buttonEndTurn);
			_panelSide.Controls.Add(_buttonReinforce);
			_panelSide.Controls.Add(_labelStatus);
			_tableCards.CardCollectionResourceSelected += new TableLayoutPanelCards.EventHandlerCardCollectionResourceSelected(_tableCards_CardCollectionResourceSelected);
			_mapForm.MouseClick += new MouseEventHandler(_mapForm_MouseClick);
			// with no game yet, both buttons start disabled
			UpdateTurnView();
		}

		private void NewGame()
		{
			using (FormNewGame formNewGame = new FormNewGame())
			{
				if (formNewGame.ShowDialog(this) == DialogResult.OK)
				{
					_client.LoadGameState(formNewGame.GameState);
					// the game is registered at the game server only after it is loaded into the
					// Client
					if (formNewGame.GameState.IsNetworkGame && NetworkSettings.GetInstance().PostToGameServer)
					{
						_client.RegisterAtGameServer();
					}
				}
			}
		}

		private void GotoMove(int step)
		{
			if (_gsGui != null)
			{
				//only to a move there is: a refused GotoMove stops a local game's state changes
				if (_gsGui.CanExecuteMove(null, step > 0 ? MoveDirectionType.TakeForward : MoveDirectionType.TakeBack))
					_client.GotoMove(_gsGui.LastMove + step, true, _gsGui.GameStateConstant.UniqueID);
				else
					_labelStatus.Text = "That move is not allowed now.";
			}
		}

		private void PauseComputers()
		{
			// Checked means paused: a click on a checked item starts the computers again
			if (_menuItemComputers.Checked)
			{
				_client.StartAI();
			}
			else
			{
				_client.StopAI();
			}
			_menuItemComputers.Checked = !_menuItemComputers.Checked;
		}

		private void _client_GameStateChangedGUI(GameStateVolatile gsGui)
		{
			if (_gsGui != null)
			{
				// detached from the old game so its moves no longer refresh this view
				_gsGui.MoveExecutionEnded -= new GameStateVolatile.EventHandlerMoveExecuted(_gsGui_MoveExecutionEnded);
				_gsGui.GotoMoveEnded -= new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
			}
			_gsGui = gsGui;
			// a selection from the old game is cleared
			_terrSelected = -1;
			//a network game that has not started yet is not drawn: the renderer's skins make their army indicators only
			//for started games (SkinBase.GSGui) and the renderer fails without them
			GameState = gsGui != null && gsGui.IsNetworkGame && !gsGui.Started ? null : gsGui;
			if (_gsGui != null)
			{
				_gsGui.MoveExecutionEnded += new GameStateVolatile.EventHandlerMoveExecuted(_gsGui_MoveExecutionEnded);
				_gsGui.GotoMoveEnded += new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
			}
			UpdateTurnView();
			TakeNetworkPlayer(gsGui);
		}

		private void _gsGui_MoveExecutionEnded(Move move, MoveDirectionType direction)
		{
			// BeginInvoke: the event may come from another thread, which is not held up; the view
			// reads _gsGui when it runs
			BeginInvoke(new MethodInvoker(UpdateTurnView));
		}

		private void _gsGui_GotoMoveEnded(int newLastMove, bool enableGUIMoveEvents)
		{
			BeginInvoke(new MethodInvoker(UpdateTurnView));
		}

		/// <summary>
		/// Who is on turn, what the human on turn may do, and the card sets he can hand in.
		/// </summary>
		private void UpdateTurnView()
		{
			GameStateVolatile gs = _gsGui;
			bool humanOnTurn = IsHumanOnTurn(gs);
			// before the null check: IsHumanOnTurn is false for no game, so PlayerTurn is not read
			// and both buttons are disabled
			_buttonReinforce.Enabled = humanOnTurn && gs.PlayerTurn.CanReinforce();
			_buttonEndTurn.Enabled = humanOnTurn && gs.PlayerTurn.CanEndTurn();
			if (gs == null)
			{
				return;
			}
			string player = gs.GetPlayerDescription(gs.PlayerTurn.Player).Name;
			if (gs.GameStatus == GameStatusType.Ended)
			{
				// LastMove is shown one higher, e.g. 41 as move 42
				_labelStatus.Text = "Game over, move " + (gs.LastMove + 1) + ".";
			}
			else if (!gs.Started)
			{
				_labelStatus.Text = "Waiting for the network game to start.";
			}
			else if (humanOnTurn && gs.PlayerTurn.CanChangeActivationRoad())
			{
				int count = gs.PlayerTurn.RoadActionCountToDo;
				// the resource key, e.g. "ChangeActivationRoad_1" for one road or
				// "ChangeActivationSeaBelmebex_Multiple" for 3; the count is passed into the
				// string
				string key = gs.PlayerTurn.RoadActionTypeToDo == ResourceType.ActivationRoad ? "ChangeActivationRoad" : "ChangeActivationSeaBelmebex";
				_labelStatus.Text = player + ": " + UtilResource.GetInstance().GetResourceString(key + (count == 1 ? "_1" : "_Multiple"), count.ToString()) + ": click it on the map.";
			}
			else if (humanOnTurn)
			{
				_labelStatus.Text = player + ": " + (gs.PlayerTurn.ArmiesToAdd > 0 ? "click your territories to place " + gs.PlayerTurn.ArmiesToAdd + " armies (Shift: all)." : "click your territory, then a target to attack or move to.");
			}
			else
			{
				_labelStatus.Text = player + " is on turn (move " + (gs.LastMove + 1) + ").";
			}
		}

		private static bool IsHumanOnTurn(GameStateVolatile gs)
		{
			// in a replay, or a game not started or already ended, no human is on turn, so clicks
			// and buttons make no moves
			return gs != null && gs.Started && !gs.Replay && gs.GameStatus != GameStatusType.Ended
				&& gs.LocalPlayersHuman.Contains(gs.PlayerTurn.Player);
		}

		/// <summary>
		/// A click on the map: changes the activation of a road the player handed cards in for, places armies, or
		/// selects the territory to attack or move from, then the target.
		/// </summary>
		private void _mapForm_MouseClick(object sender, MouseEventArgs e)
		{
			GameStateVolatile gs = _gsGui;
			// while roads are to be changed, every click is about a road; a click beside all roads
			// does nothing
			if (IsHumanOnTurn(gs) && gs.PlayerTurn.CanChangeActivationRoad())
			{
				List<Belmebex.Map.Roads.Road> roads = _renderer.GetRoads(e.Location);
				if (roads.Count > 0)
					ExecuteMove(MoveType.ChangeActivationRoad, new int[] { (roads.Find(r => gs.IsChangeActivationRoadAllowed(r.IndexGameState).Succes) ?? roads[0]).IndexGameState });
				return;
			}
			Belmebex.Map.Territory territory = _renderer.SelectTerritory(e.Location);
			// a click off the territories, or when no human is on turn, clears the selection
			if (!IsHumanOnTurn(gs) || territory == null)
			{
				_terrSelected = -1;
				return;
			}
			int player = gs.PlayerTurn.Player;
			int terr = territory.IndexGameState;
			bool own = gs.GetTerritoryState(terr).Player == player;
			// while armies are to be placed, clicks only place them; a click on another player's
			// territory does nothing
			if (gs.PlayerTurn.ArmiesToAdd > 0)
			{
				if (own)
				{
					// Shift: all armies left, but no more than the territory takes, e.g. 7 left
					// and 5 allowed places 5
					int armies = (Control.ModifierKeys & Keys.Shift) == Keys.Shift ? Math.Min(gs.PlayerTurn.ArmiesToAdd, gs.CalcArmiesMaxToAdd(terr)) : 1;
					ExecuteMove(MoveType.AddArmies, new int[] { terr, armies });
				}
				return;
			}
			// the first click, the same territory again, or a source no longer the player's:
			// select anew, and only an own territory
			if (_terrSelected < 0 || _terrSelected == terr || gs.GetTerritoryState(_terrSelected).Player != player)
			{
				_terrSelected = own ? terr : -1;
				return;
			}
			int source = _terrSelected;
			// all armies but one leave the source, e.g. 6 on it sends 5
			int armiesSource = gs.GetTerritoryState(source).Armies - 1;
			_terrSelected = -1;
			if (own)
			{
				int armiesArriving, roadLeft;
				gs.MoveCalculation_Road(source, armiesSource, out armiesArriving, terr, out roadLeft);
				// a move gives the armies sent and the armies arriving over the road, as
				// MoveCalculation_Road reckons them
				ExecuteMove(MoveType.Move, new int[] { source, terr, armiesSource, armiesArriving });
			}
			else
			{
				ExecuteMove(MoveType.AttackSucces, new int[] { source, terr, armiesSource });
			}
		}

		private void _tableCards_CardCollectionResourceSelected(CardCollectionResource cards)
		{
			//the move's parameters: the cards, then what they give; a refused set is unselected so that it can be selected
			//again (a refill of the table would select a lone set again)
			List<int> parameters = new List<int>(cards.CardsToInt) { cards.ResourceCount, (int)cards.ResourceType };
			if (!ExecuteMove(MoveType.HandInCards, parameters.ToArray()))
			{
				foreach (Control control in _tableCards.Controls)
					if (control is RadioButton)
						((RadioButton)control).Checked = false;
			}
		}

		/// <summary>
		/// Creates the move the player on turn may make and sends it to the Client; says so when it is not allowed.
		/// </summary>
		private bool ExecuteMove(MoveType type, int[] parameters)
		{
			// with no human on turn, nothing is created and nothing is shown
			GameStateVolatile gs = _gsGui;
			if (!IsHumanOnTurn(gs))
			{
				return false;
			}
			FastArrayList_Int32_NoBitIndex p = new FastArrayList_Int32_NoBitIndex(parameters.Length, true);
			foreach (int parameter in parameters)
			{
				p.Add(parameter);
			}
			// either a Move or a FunctionResult holding why the move is refused
			object move = gs.Create_Move(type, p);
			if (move is Move)
			{
				_client.ExecuteMove((Move)move, MoveDirectionType.New, gs.GameStateConstant.UniqueID);
			}
			else
			{
				ErrorResult reason = ((FunctionResult)move).ErrorResult;
				// when no reason is given, the general text is shown
				_labelStatus.Text = reason == null ? "That move is not allowed now." : UtilResource.GetInstance().GetResourceString(reason.MsgUserFriendly);
			}
			// true only when the move was sent to the Client
			return move is Move;
		}

		private void _client_MessageBoxInfoReceived(string title, string message)
		{
			UtilResource utilResource = UtilResource.GetInstance();
			// the title is a resource key; the message is shown as it comes
			FormMessageBox.GetInstance().ShowDialog(this, utilResource.GetResourceStringFast(title), message, "OK", null, null, null, "OK");
		}

		#endregion Client
	}
}
