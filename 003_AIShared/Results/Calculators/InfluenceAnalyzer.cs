/*
 * Keeps a territories-by-territories matrix of move influences for the game state handed to it,
 * and answers lookups into that matrix. InitAtStartCalculateBestMove compares the new state with
 * the cached one and lets the base class initialise on every call. Only when a recalculation is
 * signalled does it cache the new state, reallocate the matrix if an init is also signalled, and
 * register itself as that state's influence calculator. GetInfluence then indexes the matrix
 * directly.
 */
using System;

using Belmebex.Parameters.PlayerTurnTypes;

using Belmebex.GlobalUtil;
using Belmebex.GlobalUtil.EventHandlers;


using Belmebex.Game;
using Belmebex.Game.PlayerTurnTypes;
using Belmebex.Parameters.ArtificialIntelligence;
using Belmebex.Parameters.ArtificialIntelligence.Results;
using Belmebex.AI_Shared.Results.Calculators;
using Belmebex.AI_Shared.PlayerBase;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
using Belmebex.Game.Influence.Move;
using Belmebex.Game.Influence;


namespace Belmebex.AI_Shared.Results.Calculators
{
    internal abstract class InfluenceAnalyzer : CalculatorBase
    {
        /// <summary>
        /// Reference, hash and instance counter of the last state handled; Determine_Recalculations
        /// compares them with the next argument.
        /// </summary>
        private Belmebex.Game.GameStateVolatileBase LastArgument;
        private int LastArgument_InstanceCounter;
        private uint LastArgument_HashCode;

        /// <summary>
        /// Indexed as [source territory, influenced territory]; null until the first init.
        /// </summary>
        internal Belmebex.Game.Influence.Move.Influence[,] Influences;


        #region --------> Constructors <--------


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal InfluenceAnalyzer
            (
            )
        {
            GlobalOutput.Output.Type_Initialized(typename: true, fullname: true);
        }//ctor
        #endregion//--> Constructors <--



        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //InitAtStartCalculateBestMove

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void InitAtStartCalculateBestMove
            (
                Belmebex.Game.GameStateVolatileBase arg,
                bool initBaseConfig
            )
        {

            #region --------> Determine if the Calculate has to be recalculated by checking if the arg is identical to the previous one <--------
            bool Init_LastArgument = false;
            bool RecalculateInfluences = false;
            // Both flags are decided from the cached values before the block below overwrites
            // them.
            FastChecks.FastChecksExtensions.Determine_Recalculations(this.LastArgument, this.LastArgument_HashCode, this.LastArgument_InstanceCounter, arg, out Init_LastArgument, out RecalculateInfluences);


            #endregion//--> Determine if the Calculate has to be recalculated by checking if the arg is identical to the previous one <--------

            // Runs on every call, whether or not the influences need recomputing.
            base.InitAtStartCalculateBestMove(arg, initBaseConfig);


            if (RecalculateInfluences == true)
            {

                #region --------> Set LastArgument <--------
                {
                    // Caching happens only on recalculation, so an argument judged unchanged
                    // leaves the stored identity as it was.
                    LastArgument = arg;
                    LastArgument_HashCode = LastArgument.HashCode;
                    LastArgument_InstanceCounter = LastArgument.InstanceCounter;
                }
                #endregion//--> Set LastArgument <--------


                #region --------> Init Influences, if required <--------
                if (Init_LastArgument == true)
                {
                    // Square matrix with one Influence per ordered territory pair, diagonal
                    // included, each built with its own row and column index. For example, 42
                    // territories give 42 x 42 = 1764 objects.
                    var MaxAddress = LastArgument.TerritoriesCount;
                    Influences = new Belmebex.Game.Influence.Move.Influence[MaxAddress, MaxAddress];

                    for (int actTer = 0; actTer < MaxAddress; actTer++)
                    {
                        for (int actInf = 0; actInf < MaxAddress; actInf++)
                        {
                            Influences[actTer, actInf] = new Belmebex.Game.Influence.Move.Influence(actTer, actInf);
                        }//for(int actInfluenceTerritory
                    }//for(int actTerriory
                }//if (Init_LastArgument == true)
                #endregion//--> Init Influences, if required <--------

                // Registration sits inside the recalculation branch, so an argument judged
                // unchanged is not reassigned here.
                LastArgument.InfluenceMoveCalculator = (Belmebex.Game.Influence.ICalculator)this;

            }//if (Recalculate == true )



        }//void InitAtStartCalculateBestMove
        //----------------------------------------------------------------------------------------------------------------------------------------------------




        //----------------------------------------------------------------------------------------------------------------------------------------------------
        // GetInfluence
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Belmebex.Game.Influence.Influence GetInfluence
            (
                int sourceTerritoryID,
                int influenceTerritoryID
            )
        {
            // Direct lookup with no checks. Indices outside [0, TerritoriesCount) throw
            // IndexOutOfRangeException, and a call before the first init throws
            // NullReferenceException.
            return Influences[sourceTerritoryID, influenceTerritoryID];
        }//GetInfluence
        //----------------------------------------------------------------------------------------------------------------------------------------------------



    }//class InfluenceAnalyzer
}//namespace Belmebex
