/*
 * Decides whether a state starts a new game, because there is no previous state or its
 * GameStateConstant.UniqueID differs, and whether it changed, because its InstanceCounter differs;
 * a new game always counts as changed.
 */
namespace Utilities
{
	internal class GameStateChangeChecker
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public GameStateChangeChecker()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void Check(Belmebex.Game.GameStateVolatileBase previousState, uint previousHashCode, int previousInstanceCounter, Belmebex.Game.GameStateVolatileBase currentState, out bool isNewGame, out bool isChanged)
		{
			isNewGame = (previousState == null || previousState.GameStateConstant.UniqueID != currentState.GameStateConstant.UniqueID);
			if (!isNewGame)
			{
				// Only the instance counter is compared, so the same ID with counters 7 and 8
				// reports a change.
				isChanged = (previousInstanceCounter != currentState.InstanceCounter);
				return;
			}
			isChanged = true;
		}
	}
}
