using System;

namespace Belmebex.Server
{
	/// <summary>
	/// A client connected to a server, as the server tells its clients: the chat users.
	/// </summary>
	[Serializable]
	public class ClientState
	{
		private string _networkAlias;
		private bool _isAdmin;
		private bool _isLocal;
		private bool _connected = true;

		public ClientState(string networkAlias, bool isAdmin, bool isLocal)
		{
			_networkAlias = networkAlias;
			_isAdmin = isAdmin;
			_isLocal = isLocal;
		}

		public string NetworkAlias { get { return _networkAlias; } }

		/// <summary>The client that opened the server (hosts the game).</summary>
		public bool IsAdmin { get { return _isAdmin; } }

		/// <summary>The client runs in the server's program.</summary>
		public bool IsLocal { get { return _isLocal; } }

		public bool Connected { get { return _connected; } }
	}
}
