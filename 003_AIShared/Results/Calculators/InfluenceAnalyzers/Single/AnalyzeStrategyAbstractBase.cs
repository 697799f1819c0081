/*
 * Serves as the base for analysis strategies. Subclasses implement Analyze for an AnalysisContext
 * and score type. InitAtStartCalculateBestMove stores the game state handed in at the start of a
 * best-move calculation in a private field that later work can read.
 */
using System;
using Belmebex.Game;
using Belmebex.Game.Challenges;
using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
    abstract class AnalyzeStrategyAbstractBase
    {
        private GameStateVolatileBase currentState;
        internal abstract void Analyze(AnalysisContext context, CalcScoreType scoreType);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal AnalyzeStrategyAbstractBase()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void InitAtStartCalculateBestMove(GameStateVolatileBase k) 
        {
            // The check only skips a redundant assignment, so after the call the field always
            // refers to k.
            if (this.currentState != k)
                this.currentState = k;
        }
    }
}
