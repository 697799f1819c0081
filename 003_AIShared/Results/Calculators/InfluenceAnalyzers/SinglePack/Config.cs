/*
 * Extends the pack-level fusion config with a cached snapshot of the current game state and routes
 * influence work to its Concrete.Config members. InitAtStartCalculateBestMove uses
 * Determine_Recalculations to decide whether the argument changed and runs the base
 * initialisation. On a change it then re-reads the territory, continent and player arrays, the
 * game status and the player turn. Calculate_AllInfluences and Get_InfluenceSources both pick
 * members that are Concrete.Config and whose own last argument has the cached game status, so this
 * initialisation must run first for that filter to match.
 */
using System;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.SinglePack
{
    internal class Config : Pack.Config
    {
        /// <summary>
        /// Identity of the last argument, compared by Determine_Recalculations, plus the snapshot
        /// taken from it when a recalculation is signalled.
        /// </summary>
        private Belmebex.Game.GameStateVolatileBase LastArgument;
        private int LastArgument_InstanceCounter;
        private uint LastArgument_HashCode;

        private int LastArgument_PlayerTurn;
        private Belmebex.Game.GameStatusType LastArgument_GameStatus;
        private Belmebex.Game.TerritoryStateBase[] LastArgument_Territories;
        /// <summary>
        /// The _Length fields are written only when an init is signalled, while the arrays are
        /// refreshed on every recalculation.
        /// </summary>
        private int LastArgument_Territories_Length;
        private Belmebex.Game.ContinentStateBase[] LastArgument_Continents;
        private int LastArgument_Continents_Length;
        private Belmebex.Game.PlayerStateBase[] LastArgument_Players;
        private int LastArgument_Players_Length;


        #region --------> Constructors <--------


        /// <summary>
        /// Passes every argument through to Pack.Config and adds no setup beyond that.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Config
            (
                Single.Config[] concreteFusions,
                Parameters.Calculators.Parameter_InfluenceFusion parameter,
                Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzer parent,
                Results.InitValues.BaseResult result
            ):
            base(concreteFusions, parameter, parent, result)
        {
            GlobalOutput.Output.Type_Initialized(typename: true, fullname: true);
        }//ctor
        #endregion//--> Constructors <--



        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override Fusion.Config New_Instance
            (
                Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.Config concreteFusion,
                Calculators.InfluenceMove.InfluenceAnalyzer InfluenceMoveCalculator
            )
        {
            // Factory for one fusion member: wraps the single config and the move influence
            // analyzer in a Concrete.Config, returned under the Fusion.Config base type.
            return new Concrete.Config
                (
                    concreteFusion,
                    InfluenceMoveCalculator
                );
        }//New_Instance
        //----------------------------------------------------------------------------------------------------------------------------------------------------



        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //InitAtStartCalculateBestMove

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void InitAtStartCalculateBestMove
            (
                Belmebex.Game.GameStateVolatileBase arg
            )
        {

            #region --------> Determine if the Calculate has to be recalculated by checking if the arg is identical to the previous one <--------
            bool Init_LastArgument = false;
            bool RecalculateInfluences = false;
            // Compares the cached identity with arg before the base initialisation or the caching
            // below changes anything.
            FastChecks.FastChecksExtensions.Determine_Recalculations(this.LastArgument, this.LastArgument_HashCode, this.LastArgument_InstanceCounter, arg, out Init_LastArgument, out RecalculateInfluences);


            #endregion//--> Determine if the Calculate has to be recalculated by checking if the arg is identical to the previous one <--------

            base.InitAtStartCalculateBestMove(arg);


            if (RecalculateInfluences == true)
            {

                #region --------> Set LastArgument <--------
                {
                    LastArgument = arg;
                    LastArgument_HashCode = LastArgument.HashCode;
                    LastArgument_InstanceCounter = LastArgument.InstanceCounter;
                }
                #endregion//--> Set LastArgument <--------
                #region --------> NumTerritories, GameStatus, TerritoryState, ContinentState, PlayerState, PlayerTurn <--------
                // GetAllObjects hands back the three arrays through out parameters, replacing the
                // previous references.
                LastArgument.GetAllObjects(out LastArgument_Territories, out LastArgument_Continents, out LastArgument_Players);
                LastArgument_GameStatus = LastArgument.GameStatus;
                // Only the player number of the current turn is kept.
                LastArgument_PlayerTurn = LastArgument.PlayerTurn.Player;

                #endregion//--> GameStatus, TerritoryState, ContinentState, PlayerState, PlayerTurn <--------

                if (Init_LastArgument == true)
                {
                    // Lengths are taken once per init and reused on later recalculations.
                    LastArgument_Territories_Length = LastArgument_Territories.Length;
                    LastArgument_Continents_Length = LastArgument_Continents.Length;
                    LastArgument_Players_Length = LastArgument_Players.Length;
                }

            }//if (Recalculate == true )



        }//void InitAtStartCalculateBestMove
        //----------------------------------------------------------------------------------------------------------------------------------------------------



        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //Calculate_AllInfluences

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Calculate_AllInfluences
            (
                bool same_game_status
            )
        {
            // Members that are not Concrete.Config, or whose last argument has a different game
            // status, are skipped, and an empty array does nothing. same_game_status is passed
            // unchanged to each matching member.
            for (int i = 0; i < ConcreteFusions.Length; i++)
            {
                if (ConcreteFusions[i] is Concrete.Config && ConcreteFusions[i].LastArgument.GameStatus == LastArgument_GameStatus)
                {
                    ((Concrete.Config)(ConcreteFusions[i])).CalculateInfluences(same_game_status);
                }
            }
        }//void Calculate_AllInfluences
        //----------------------------------------------------------------------------------------------------------------------------------------------------



        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //Arrays

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Belmebex.GlobalUtil.FastArrayList_Int32[] Get_InfluenceSources()
        {
            // Returns the sources of the first matching member in array order, not a merge across
            // members.
            for (int i = 0; i < ConcreteFusions.Length; i++)
            {
                if (ConcreteFusions[i] is Concrete.Config && ConcreteFusions[i].LastArgument.GameStatus == LastArgument_GameStatus)
                {
                    return ((Concrete.Config)(ConcreteFusions[i])).GetInfluenceSources();
                }
            }
            // Reached when no member matches, including when ConcreteFusions is empty, so callers
            // get null rather than an empty array.
            return null;
        }//Get_InfluenceSources

        //----------------------------------------------------------------------------------------------------------------------------------------------------

    }//class Config
}//namespace Belmebex
