/*
 * Continent state used inside the AI's game-state copy, created from a main-game continent state.
 */
using System.Runtime.CompilerServices;

namespace Belmebex.Game
{
	public class ContinentStateAI : ContinentStateBase
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ContinentStateAI(ContinentState continentState, GameStateVolatileAI gsVol) : base(continentState, gsVol)
		{
		}
	}
}
