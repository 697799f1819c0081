/*
 * Decides attack and move rights between player numbers, where int.MinValue means no player.
 */
namespace Belmebex.GlobalUtil
{
	public class UtilPlayers
	{
		public static bool CanAttack(int playerFrom, int playerTo)
		{
			if (playerFrom == int.MinValue)
			{
				return false;
			}
			if (playerTo == int.MinValue)
			{
				//neutral tiles cannot be attacked by vanilla attacks.
				return false;
			}
			return (playerFrom != playerTo);
		}
		public static bool CanMove(int playerFrom, int playerTo)
		{
			if (playerFrom == int.MinValue)
			{
				return false;
			}
			// A move is allowed onto one's own or neutral tiles: (2, 2) and (2, MinValue) give
			// true, and (2, 3) gives false.
			return (playerFrom == playerTo || playerTo == int.MinValue);
		}
	}
}
