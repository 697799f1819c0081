/*
 * Adds the Network menu and a chat panel to the main window and connects the Client's chat and
 * user-list events to them. InitializeNetwork subscribes to _client, so it runs only after _client
 * is set; menu actions pass the shown game's UniqueID, or null when no game is shown. Chat lines
 * go to the users selected in the list, and the list follows the Client as its states are cleared,
 * added and removed. TakeNetworkPlayer claims a seat for this program when a waiting network game
 * arrives with no local players.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.GuiReusable;
using Belmebex.GuiReusable.Forms;
using Belmebex.Resources;
using Belmebex.Server;

namespace Belmebex.Client
{
	/// <summary>
	/// The main window's network play: connecting to another program's game server, the chat users and the chat.
	/// </summary>
	public partial class FormMain
	{
		#region Network

		private GlacialListChatUsers _listChatUsers;
		private TextBox _textBoxChat;
		private TextBox _textBoxChatLine;

		private void InitializeNetwork()
		{
			ToolStripMenuItem menuNetwork = new ToolStripMenuItem("&Network");
			menuNetwork.DropDownItems.Add(new ToolStripMenuItem("&Connect...", null, delegate { ConnectToRemoteServer(); }));
			// Reconnect reports a refused connection through ShowConnectFailure, the same way
			// Connect... does.
			menuNetwork.DropDownItems.Add(new ToolStripMenuItem("&Reconnect", null, delegate { ShowConnectFailure(_client.ReConnectToRemoteServer(_gsGui == null ? null : _gsGui.GameStateConstant.UniqueID)); }));
			menuNetwork.DropDownItems.Add(new ToolStripMenuItem("&Disconnect", null, delegate { _client.DisconnectFromActiveServer(); }));
			menuNetwork.DropDownItems.Add(new ToolStripMenuItem("Disconnect selected &users", null, delegate { DisconnectSelectedUsers(); }));
			menuNetwork.DropDownItems.Add(new ToolStripMenuItem("&Start network game", null, delegate { if (_gsGui != null) _client.StartNetworkGame(_gsGui.GameStateConstant.UniqueID); }));
			_menu.Items.Add(menuNetwork);

			Panel panelChat = new Panel();
			panelChat.Dock = DockStyle.Bottom;
			panelChat.Height = 130;
			_listChatUsers = new GlacialListChatUsers();
			_listChatUsers.Dock = DockStyle.Right;
			_listChatUsers.Width = 200;
			_textBoxChatLine = new TextBox();
			_textBoxChatLine.Dock = DockStyle.Bottom;
			_textBoxChatLine.KeyDown += new KeyEventHandler(_textBoxChatLine_KeyDown);
			_textBoxChat = new TextBox();
			_textBoxChat.Dock = DockStyle.Fill;
			_textBoxChat.Multiline = true;
			_textBoxChat.ReadOnly = true;
			_textBoxChat.ScrollBars = ScrollBars.Vertical;
			panelChat.Controls.Add(_textBoxChat);
			panelChat.Controls.Add(_textBoxChatLine);
			panelChat.Controls.Add(_listChatUsers);
			Controls.Add(panelChat);
			// Docking is laid out from the back of the z-order to the front, so bringing the game
			// panel to the front makes its Fill take only the space left after the bottom-docked
			// chat panel.
			_panelGame.BringToFront();

			_client.ChatMessageReceived += new Client.EventHandlerChatMessageReceived(_client_ChatMessageReceived);
			_client.ClientStatesCleared += new EventHandlerGUI(_client_ClientStatesCleared);
			_client.ClientStateAdded += new EventHandlerGUI(_client_ClientStateAdded);
			_client.ClientStateRemoved += new EventHandlerGUI(_client_ClientStateRemoved);
		}

		/// <summary>
		/// A network game that waits for its players and has none of this program: take its first free network player.
		/// </summary>
		private void TakeNetworkPlayer(GameStateVolatile gs)
		{
			// Only a network game that has not started and has neither a local human nor a local
			// computer player gets a seat taken; any other game, or null, returns at once.
			if (gs == null || !gs.IsNetworkGame || gs.Started || gs.LocalPlayersHuman.Count > 0 || gs.LocalPlayersAI.Count > 0)
			{
				return;
			}
			for (int i = 0; i < gs.PlayersCount; i++)
			{
				PlayerDescription pd = gs.GetPlayerDescription(i);
				// A free seat is a network player whose ApplicationID is empty; the first one
				// found is taken and the method returns, so at most one seat is claimed per call.
				if (pd.PlayerType == PlayerType.Network && pd.ApplicationID == Guid.Empty)
				{
					// A new description carries pd's name, type, personality and color plus this
					// program's ApplicationID, and is sent through the Client instead of changing
					// pd in place.
					PlayerDescription taken = new PlayerDescription(pd.Name, pd.PlayerType, pd.PersonalityAI);
					taken.Color = pd.Color;
					taken.ApplicationID = UtilMemory.ApplicationID;
					_client.ModifyPlayerDescription(taken, gs.GameStateConstant.UniqueID);
					return;
				}
			}
		}

		private void ConnectToRemoteServer()
		{
			NetworkSettings networkSettings = NetworkSettings.GetInstance();
			using (FormConnect formConnect = new FormConnect(networkSettings))
			{
				if (formConnect.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// The dialog's entries are stored in the shared NetworkSettings as a LAN
				// connection before the connection is tried.
				networkSettings.NetworkAlias = formConnect.Alias;
				networkSettings.ConnectRemoteType = ConnectRemoteType.LAN;
				networkSettings.RemoteUrlLAN = formConnect.Address;
				networkSettings.RemotePasswordLAN = formConnect.Password;
				ShowConnectFailure(_client.ConnectToRemoteServer(formConnect.Address, _gsGui == null ? null : _gsGui.GameStateConstant.UniqueID));
			}
		}

		/// <summary>
		/// A failed connection (Connect..., Reconnect) in the message box.
		/// </summary>
		private void ShowConnectFailure(FunctionResult result)
		{
			if (!result.Succes)
			{
				// An error without a message shows an empty text under the "erroroccurred" title,
				// which _client_MessageBoxInfoReceived looks up as a resource string.
				_client_MessageBoxInfoReceived("erroroccurred", result.ErrorResult == null ? string.Empty : result.ErrorResult.MsgUserFriendly);
			}
		}

		private void DisconnectSelectedUsers()
		{
			// When no user is selected, nothing is sent to the Client.
			ArrayList clientStates = _listChatUsers.GetSelectedClientStates(true);
			if (clientStates.Count > 0)
			{
				_client.DisconnectClientStates(clientStates);
			}
		}

		private void _textBoxChatLine_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter on an empty line does nothing; otherwise the line goes to the selected
			// receivers, the box is cleared, and SuppressKeyPress keeps the Enter key from
			// reaching the text box.
			if (e.KeyCode == Keys.Enter && _textBoxChatLine.Text.Length > 0)
			{
				_client.SendChatMessage(_textBoxChatLine.Text, _listChatUsers.GetSelectedReceivers());
				_textBoxChatLine.Text = string.Empty;
				e.SuppressKeyPress = true;
			}
		}

		private void _client_ChatMessageReceived(string message, ArrayList receivers, string sender)
		{
			// Incoming text is passed through GetResourceString before display, and a message with
			// an empty sender is shown without the "name: " prefix.
			string text = UtilResource.GetInstance().GetResourceString(message);
			_textBoxChat.AppendText((sender.Length > 0 ? sender + ": " : string.Empty) + text + Environment.NewLine);
		}

		private void _client_ClientStatesCleared(object sender, Hashtable data)
		{
			_listChatUsers.Items.Clear();
		}

		private void _client_ClientStateAdded(object sender, Hashtable data)
		{
			// The Client passes the ClientState as the event's sender; the data table is not used
			// here or on removal.
			_listChatUsers.AddClientState((ClientState)sender);
		}

		private void _client_ClientStateRemoved(object sender, Hashtable data)
		{
			_listChatUsers.RemoveClientState((ClientState)sender);
		}

		#endregion Network
	}
}
