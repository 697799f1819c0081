/*
 * Combines several sub-calculators, one built from each Config entry, into a single per-player
 * score that is their weighted mean. The constructor wraps one of two analyzer kinds, chosen by
 * the config's type, and gives each the same calculatorA, calculatorB and distance calculator.
 * InitAtStartCalculateBestMove tracks game-state changes the same way the distance calculator
 * does, caches the game status and sizes Scores to the player count on a new game. It then
 * initializes only the sub-calculators whose configured status equals that cached status.
 * LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ scores that same matching subset, adds up each player's
 * scores multiplied by the weights, and divides by the total weight.
 */
using System;
using Belmebex.AI_Shared.Results.Calculators;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
using Belmebex.Game;

namespace MultipleInfluence
{
	internal class Calculator : GIGNJHJNMAHJHGHGIKMMELCOIFMNJOHLEIGE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP
	{
		internal EOMINMJNOFOMLLBEHHHMFICPHHBIKBEHAGMP.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH[] SingleCalculators;

		internal Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.Config[] Configs;

		private Belmebex.Game.GameStateVolatileBase lastGameState;

		private int lastInstanceCounter;

		private uint lastHashCode;

		internal float[] Scores;

		private int playersCount;

		private Belmebex.Game.GameStatusType gameStatus;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal Calculator(Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.Config[] configs, DEJFIGANDGNNKDOMOLOLMECBBMNCFGEGKOHN.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP calculatorA, LILBJNCKHIAMNLOGEPGPOHEOFNKGFAFBEKHA.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP calculatorB, DistanceInfluence.CalculatorBase distanceCalculator)
		{
			this.Configs = configs;
			// There is one slot per config, and the slot index equals the config index.
			this.SingleCalculators = new EOMINMJNOFOMLLBEHHHMFICPHHBIKBEHAGMP.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH[configs.Length];
			for (int i = 0; i < configs.Length; i++)
			{
				// The four cases that throw stop construction. A type that matches no case leaves
				// its slot null.
				switch (configs[i].IOHPMOBFGLGPJBIJOEFGGHMBONCOIFJOFAMA)
				{
				case InfluenceAnalyzerType.Real:
					this.SingleCalculators[i] = this.CreateSingleCalculator(configs[i], new OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI(calculatorA, calculatorB, distanceCalculator));
					break;
				case InfluenceAnalyzerType.MaxMax_1Player_EndTurn_Real:
					this.SingleCalculators[i] = this.CreateSingleCalculator(configs[i], new DOBNHGNGOGIJFFBAHPKCHALDOFFBHOHCIFPL.OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI(calculatorA, calculatorB, distanceCalculator));
					break;
				case InfluenceAnalyzerType.SourceSafe_Reinforce:
					throw new System.Exception("Multiple.Calculator constructor error");
				case InfluenceAnalyzerType.Placing:
					throw new System.Exception("Multiple.Calculator constructor error");
				case InfluenceAnalyzerType.AddArmies:
					throw new System.Exception("Multiple.Calculator constructor error");
				case InfluenceAnalyzerType.ContWeakestTerr:
					throw new System.Exception("Multiple.Calculator constructor error");
				}
			}
		}

		/// <summary>
		/// Because this method is virtual, a derived class can return a different sub-calculator
		/// for the same config and analyzer.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal virtual EOMINMJNOFOMLLBEHHHMFICPHHBIKBEHAGMP.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH CreateSingleCalculator(Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.Config config, OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP analyzer)
		{
			return new EOMINMJNOFOMLLBEHHHMFICPHHBIKBEHAGMP.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH(config, analyzer);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(Belmebex.Game.GameStateVolatileBase gameState)
		{
			bool isNewGame = false;
			bool isChanged = false;
			Utilities.GameStateChangeChecker.Check(this.lastGameState, this.lastHashCode, this.lastInstanceCounter, gameState, out isNewGame, out isChanged);
			base.InitAtStartCalculateBestMove(gameState);
			if (isChanged)
			{
				this.lastGameState = gameState;
				this.lastHashCode = this.lastGameState.HashCode;
				this.lastInstanceCounter = this.lastGameState.InstanceCounter;
				// The status is refreshed only on a change. An unchanged instance counter keeps
				// the status cached earlier.
				this.gameStatus = this.lastGameState.GameStatus;
				if (isNewGame)
				{
					this.playersCount = this.lastGameState.PlayersCount;
					// Scores is reallocated only on a new game, so its length follows the player
					// count of the current game.
					this.Scores = new float[this.playersCount];
				}
			}
			// This loop runs on every call, even when the state is unchanged. Only sub-calculators
			// whose MKHFPJCKFMIBEIIBDDAGAHMDMBHHKOEEHLNP equals the cached status are initialized.
			for (int i = 0; i < this.SingleCalculators.Length; i++)
			{
				if (this.SingleCalculators[i].GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.MKHFPJCKFMIBEIIBDDAGAHMDMBHHKOEEHLNP == this.gameStatus)
				{
					this.SingleCalculators[i].InitAtStartCalculateBestMove(gameState);
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ(BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC result, Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.CalcScoreType scoreType)
		{
			result.INODIOKOCILFIDJJNJGKHMHDFFKPJGDGGECP(this.playersCount);
			// Scores is reused across calls, so it is zeroed first. Without this, sums from the
			// previous call would carry over.
			System.Array.Clear(this.Scores, 0, this.Scores.Length);
			float weightSum = 0f;
			// Every matching sub-calculator is scored before any results are read, and the same
			// status filter as in initialization is applied.
			for (int i = 0; i < this.SingleCalculators.Length; i++)
			{
				if (this.SingleCalculators[i].GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.MKHFPJCKFMIBEIIBDDAGAHMDMBHHKOEEHLNP == this.gameStatus)
				{
					this.SingleCalculators[i].LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ(scoreType);
				}
			}
			for (int j = 0; j < this.SingleCalculators.Length; j++)
			{
				if (this.SingleCalculators[j].GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.MKHFPJCKFMIBEIIBDDAGAHMDMBHHKOEEHLNP == this.gameStatus)
				{
					for (int k = 0; k < this.playersCount; k++)
					{
						float[] singleScores = this.SingleCalculators[j].NLOKMBPCNOINNIBPBLMNHNEGBILAINPPKNGE();
						// Each player's score from a sub-calculator is multiplied by that
						// sub-calculator's EECGNKDIPDDONIDBBGOOJMGPLIFKNFBMAGFG, which acts as its
						// weight.
						this.Scores[k] += singleScores[k] * this.SingleCalculators[j].GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.EECGNKDIPDDONIDBBGOOJMGPLIFKNFBMAGFG;
					}
					// The weight is added once per sub-calculator, outside the player loop.
					weightSum += this.SingleCalculators[j].GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.EECGNKDIPDDONIDBBGOOJMGPLIFKNFBMAGFG;
				}
			}
			for (int l2 = 0; l2 < this.playersCount; l2++)
			{
				// With weights 2 and 1 and player scores 0.6 and 0.3, Scores is 1.5 and weightSum
				// is 3, giving 0.5. If no sub-calculator matched, weightSum stays 0, and 0/0 in
				// float arithmetic is NaN.
				result.FMALIIHCENEFKMEMLFJANFEGDHOKKFMCLCAJ[l2] = this.Scores[l2] / weightSum;
			}
		}
	}
}
