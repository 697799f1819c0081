using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;

namespace Belmebex.Network
{
	/// <summary>
	/// A whole game state: asked for (REQUEST_GAMESTATE), loaded on the server (LOAD_GAMESTATE) or told back
	/// (TELL_GAMESTATE). The server may leave out the constant part when the client already has it
	/// (UniqueIDGSConstClient equals UniqueIDGSConstServer).
	/// </summary>
	[Serializable]
	public class MessageGameState : MessageP2P
	{
		private GameStateVolatile _gameState;
		private UniqueID _uniqueIDGSConstClient;
		private UniqueID _uniqueIDGSConstServer;

		public MessageGameState()
		{
		}

		public GameStateVolatile GameState { get { return _gameState; } set { _gameState = value; } }
		public UniqueID UniqueIDGSConstClient { get { return _uniqueIDGSConstClient; } set { _uniqueIDGSConstClient = value; } }
		public UniqueID UniqueIDGSConstServer { get { return _uniqueIDGSConstServer; } set { _uniqueIDGSConstServer = value; } }
	}

	/// <summary>
	/// One change of the game state (a move, going to a move, a player description, the start of a network game).
	/// </summary>
	[Serializable]
	public class MessageGameStateChange : MessageP2P
	{
		private StateChange _stateChange;

		public MessageGameStateChange(StateChange stateChange)
		{
			_stateChange = stateChange;
		}

		public StateChange StateChange { get { return _stateChange; } }
	}
}
