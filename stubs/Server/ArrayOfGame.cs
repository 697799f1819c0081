// Stand-in for the internet game server's game list (the web service type Belmebex.Network.GameServer.ArrayOfGame;
// the service itself is not part of this source). Written from its caller, 008 GlacialListInternetGames: one entry
// per registered game, each column an array indexed alike.
using System;

namespace Belmebex.Network.GameServer
{
	[Serializable]
	public class ArrayOfGame
	{
		public string[] NameAdmin;
		public string[] NameMap;
		public float[] Version;
		public string[] RuleProfile;
		public string[] URL;
		public bool[] Started;
		public bool[] Public;
		public bool[] FOW;
		public int[] CountPlayers;
		public int[] CountPlayersAI;
		public int[] CountPlayersHuman;
		public int[] CountPlayersAIAlive;
		public int[] CountPlayersHumanAlive;
	}
}
