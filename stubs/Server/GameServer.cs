// Stand-in for the internet game server (a web service, not part of this source) that game servers register their
// games at (CLIENT_REGISTRATION). It keeps what is registered in this program; nothing in this source reads the list
// back (the internet-game list of 008, which shows an ArrayOfGame, is opened nowhere).
using System;
using System.Collections;
using Belmebex.Game;

namespace Belmebex.Network.GameServer
{
	public class GameServer
	{
		private static GameServer _singleInstance;
		private Hashtable _games = new Hashtable();

		public static GameServer GetInstance()
		{
			if (_singleInstance == null)
			{
				_singleInstance = new GameServer();
			}
			return _singleInstance;
		}

		/// <summary>
		/// Registers (or updates) the game served at url.
		/// </summary>
		public void RegisterGame(string nameAdmin, string url, GameStateVolatile gs)
		{
			Hashtable game = new Hashtable();
			game["NameAdmin"] = nameAdmin;
			game["URL"] = url;
			game["NameMap"] = System.IO.Path.GetFileNameWithoutExtension(gs.GameStateConstant.NewGameSettings.MapFile ?? string.Empty);
			game["Started"] = gs.Started;
			game["FOW"] = gs.IsFOWGame;
			game["CountPlayers"] = gs.PlayersCount;
			game["CountPlayersAI"] = gs.LocalPlayersAI.Count;
			game["CountPlayersHuman"] = gs.PlayersHuman.Count;
			lock (_games)
			{
				_games[url] = game;
			}
		}
	}
}
