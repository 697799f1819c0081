using System.Runtime.CompilerServices;
using Belmebex.Game;

namespace Belmebex.AI_Shared.Influence.Calculators
{
	/// <summary>
	/// Base of the move influence calculators: the move influence of every territory on every other (InfluenceMap),
	/// made anew for a new game state, which then reports its changes to the calculator as its InfluenceMoveCalculator.
	/// </summary>
	internal abstract class MoveCalculatorBase : global::AI_Shared.Calculators.CalculatorBase
	{
		private GameStateVolatileBase lastState;
		private int lastInstanceCounter;
		private uint lastHashCode;

		internal Belmebex.Game.Influence.Move.Influence[,] InfluenceMap;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(GameStateVolatileBase state, bool force)
		{
			bool recreate;
			bool changed;
			// Check compares the stored state, hash and instance counter with the new state, so it
			// must run before those fields are overwritten below.
			Utilities.GameStateChangeChecker.Check(lastState, lastHashCode, lastInstanceCounter, state, out recreate, out changed);
			base.InitAtStartCalculateBestMove(state, force);
			if (changed)
			{
				lastState = state;
				lastHashCode = lastState.HashCode;
				lastInstanceCounter = lastState.InstanceCounter;
				if (recreate)
				{
					int count = lastState.TerritoriesCount;
					// One entry per ordered pair, diagonal included: 40 territories give 1600
					// Influence objects, rebuilt only when recreate is set.
					InfluenceMap = new Belmebex.Game.Influence.Move.Influence[count, count];
					for (int from = 0; from < count; from++)
						for (int to = 0; to < count; to++)
							InfluenceMap[from, to] = new Belmebex.Game.Influence.Move.Influence(from, to);
				}
				// Set on every changed state, including states that keep the old map.
				lastState.InfluenceMoveCalculator = this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Belmebex.Game.Influence.Influence GetInfluence(int from, int to)
		{
			return InfluenceMap[from, to];
		}
	}
}
