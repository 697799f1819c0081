// Stand-in for the internet game server (a web service, not part of this source) that game servers register their
// games at (CLIENT_REGISTRATION) and that the internet-game list of 008 shows (ArrayOfGame). It keeps what is
// registered in this program and lists it back.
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

		public ArrayOfGame GetGames()
		{
			lock (_games)
			{
				ArrayOfGame aog = new ArrayOfGame(_games.Count);
				int i = 0;
				foreach (Hashtable game in _games.Values)
				{
					aog.NameAdmin[i] = (string)game["NameAdmin"];
					aog.URL[i] = (string)game["URL"];
					aog.NameMap[i] = (string)game["NameMap"];
					aog.Started[i] = (bool)game["Started"];
					aog.FOW[i] = (bool)game["FOW"];
					aog.CountPlayers[i] = (int)game["CountPlayers"];
					aog.CountPlayersAI[i] = (int)game["CountPlayersAI"];
					aog.CountPlayersHuman[i] = (int)game["CountPlayersHuman"];
					aog.Public[i] = true;
					i++;
				}
				return aog;
			}
		}
	}
}
