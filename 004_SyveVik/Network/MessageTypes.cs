using System;

namespace Belmebex.Network
{
	/// <summary>
	/// What a message from a client asks of the server.
	/// </summary>
	public enum MessageCTSType
	{
		NONE = 0,
		REQUEST_CLIENTSTATEMANAGER,
		REQUEST_GAMESTATE,
		GAMESTATE_CHANGE,
		LOAD_GAMESTATE,
		FORCED_DISCONNECT,
		CLIENT_REGISTRATION,
		CHAT
	}

	/// <summary>
	/// What a message from the server tells a client.
	/// </summary>
	public enum MessageSTCType
	{
		NONE = 0,
		CHAT,
		ERROR,
		GAMESTATE_CHANGE,
		TELL_GAMESTATE,
		LOAD_GAMESTATE,
		SERVER_SHUTDOWN,
		CLIENTSTATE,
		CLIENTSTATE_MANAGER
	}
}
