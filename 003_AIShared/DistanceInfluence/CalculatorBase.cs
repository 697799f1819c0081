/*
 * Keeps a square table of distance influence objects, one for each ordered pair of territories,
 * and returns them by source and target index. InitAtStartCalculateBestMove asks
 * GameStateChangeChecker whether the incoming state belongs to a new game or has changed. On any
 * change it records the state's hash code and instance counter and registers itself as that
 * state's InfluenceDistanceCalculator. It rebuilds the table only when a new game starts.
 * Subclasses supply the two continent-by-continent arrays.
 */
using System;

namespace DistanceInfluence
{
    internal abstract class CalculatorBase: AI_Shared.Calculators.CalculatorBase
    {
		private Belmebex.Game.GameStateVolatileBase lastGameState;
		private int lastInstanceCounter;
		private uint lastHashCode;


        internal Belmebex.Game.Influence.Distance.Influence[,] Influences;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal CalculatorBase()
		{
		}

		internal abstract int[,] Cont_Cont_MinDistanceTerrs
		{
			get;
		}

		internal abstract int[,] Cont_Cont_MinArmiesLostTerrs
		{
			get;
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(Belmebex.Game.GameStateVolatileBase gameState, bool option)
		{
			bool isNewGame = false;
			bool isChanged = false;
			Utilities.GameStateChangeChecker.Check(this.lastGameState, this.lastHashCode, this.lastInstanceCounter, gameState, out isNewGame, out isChanged);
			// The base initialization runs on every call, whether or not the state changed.
			base.InitAtStartCalculateBestMove(gameState, option);
			if (isChanged)
			{
				this.lastGameState = gameState;
				this.lastHashCode = this.lastGameState.HashCode;
				this.lastInstanceCounter = this.lastGameState.InstanceCounter;
				if (isNewGame)
				{
					int terrsCount = this.lastGameState.TerritoriesCount;
					// The table holds terrsCount squared entries, so 42 territories gives 1764
					// entries, including the diagonal where i equals j.
					this.Influences = new Belmebex.Game.Influence.Distance.Influence[terrsCount, terrsCount];
					for (int i = 0; i < terrsCount; i++)
					{
						for (int j = 0; j < terrsCount; j++)
						{
							this.Influences[i, j] = new Belmebex.Game.Influence.Distance.Influence(i, j);
						}
					}
				}
				// This runs on every change and not only on a new game, so whichever state object
				// is current points back to this calculator.
				this.lastGameState.InfluenceDistanceCalculator = this;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override Belmebex.Game.Influence.Influence GetInfluence(int sourceTerritory, int targetTerritory)
		{
			// Influences is assigned only when a new game is detected, so until then it can still
			// be null.
			return this.Influences[sourceTerritory, targetTerritory];
		}
	}
}
