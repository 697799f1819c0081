/*
 * Extends AAI_Reinforce with the setup and bookkeeping around one best-move search for the player
 * whose turn it is. InitAtStartCalculateBestMove runs first on each call. When the incoming state
 * is new, it resets the per-turn state. On a new game it also sizes the per-player and
 * per-resource arrays, and it rebuilds the card index lists when the constant game data changes.
 * It then scans a root chain for fortify moves to pick the fortify cache mode and stores several
 * cached flags. DoMove and UndoMove mirror each other so the result caches and the add-armies
 * counters stay in step while the search applies and reverts moves. The finish override runs a
 * fixed series of update steps only when the base search left the best-move list empty, and
 * Finish_CardsHandIn_Chain reorders a hand-in chain.
 */
namespace Belmebex.AI_Shared
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using Belmebex.GlobalUtil;
    using Belmebex.Game;
    using Belmebex.Map.Roads;
    using Belmebex.AI_Shared.ArmiesMoving;
    using Belmebex.AI_Shared.Results.Collectors.Basic;
    using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
    using Belmebex.AI_Shared.Results.Collectors.Derivate;

    internal partial class AAI_EnemyTowardsPlayer :
        AAI_Reinforce
    {
        #region Data members, of none persistent values

        /// <summary>
        /// Each value is a distinct power of two, so they can be OR-ed into MembersStatus as a set
        /// of up-to-date markers; None clears every marker, which happens on a new game state and
        /// whenever the state's modification counter changes.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType :
            int
        {
            None = 0,
            #region Territories seekers
            _terr_PT_DepthZero_HostileEmptyNeighbors = 1,
            _terr_PT_DepthZero_No_HostileEmptyNeighbors = 2,
            _terr_PT_DepthZero_Border_OccCont = 4,
            _terr_PT_D0_Border_OccCont_No_HostileEmptyNeighbors = 8,
            _terr_PT_D0_Opponents = 16,
            #endregion
            #region Continents
            /// <summary>
            /// The continent markers continue the bit sequence at 32 and 64 so they never overlap
            /// the five territory markers (1 to 16).
            /// </summary>
            _conts_PT_D0_NodeTree = 32,
            _conts_PT_D0_NodeTree_NoCWT = 64
            #endregion
        }

        #endregion


        /// <summary>
        /// Brings the search state in line with the incoming game state before a best-move
        /// calculation; it must run before the finish, DoMove and UndoMove overrides, because it
        /// allocates the arrays and caches they use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void InitAtStartCalculateBestMove(
            GameStateVolatileAI gameState,
            ProcessorTimeRemaining processorTimeRemaining)
        {
            bool isNewGame, isNewGameState;
            // Called before GameState and its hash codes and instance counters are replaced, so it
            // receives the previously stored values next to the incoming state and reports the
            // result through the two out flags.
            GameStateSearcher.SearchAndCalculateBasicData(
                GameState, GameStateHashCodes, GameStateInstanceCounters,
                gameState,
                out isNewGame, out isNewGameState);
            base.InitAtStartCalculateBestMove(
                gameState, processorTimeRemaining);
            // The five result caches are initialized on every call, even when the game state is
            // not new.
            this.returnFromResultCache.InitAtStartCalculateBestMove(gameState);
            this.jumpToResultCache.InitAtStartCalculateBestMove(gameState);
            this.attackFromResultCache.InitAtStartCalculateBestMove(gameState);
            this.introduceCardsResultCache.InitAtStartCalculateBestMove(gameState);
            this.fortifyMoveResultCache.InitAtStartCalculateBestMove(gameState);
            if (isNewGameState)
            {
                // The previous state is kept only for the turn comparison below, after GameState
                // has been replaced.
                GameStateVolatileAI old = GameState;
                GameState = gameState;
                GameStateHashCodes = GameState.HashCode;
                GameStateInstanceCounters = GameState.InstanceCounter;
                GameStatePlayer = GameState.PlayerTurn.Player;
                this.l_MovesHistoryThisTurn.Clear();
                this.l_MovesHistoryThisTurn_Attacks_ResolveCardsHand.Clear();
                this.GameState_IsEndOfTurn_ResolveCardsHand = false;
                this.foundBestMove = false;
                this.GameStatus_Last = GameState.GameStatus;
                // int.MinValue makes the first check in the finish step see a different counter,
                // so MembersStatus is reset there again unless the state's counter is itself
                // int.MinValue.
                this.ModificationCounter_Last = int.MinValue;
                this.MembersStatus = MembersUpToDateType.None;
                if (isNewGame)
                {
                    // Per-player and per-resource arrays are sized only on a new game, so
                    // PlayerCount and ResourceCountTotal are assumed to stay fixed within one
                    // game.
                    this.chainsPerPlayer = new List<MoveBase_Chain>[this.PlayerCount];
                    for (int playerIndex = 0;
                        playerIndex < this.PlayerCount;
                        playerIndex++)
                    {
                        this.chainsPerPlayer[playerIndex] = new List<MoveBase_Chain>();
                    }
                    this.playerMarks = new bool[this.PlayerCount];
                    this.continentMarks = new bool[this.ContinentCount];
                    this.playerValues.Initialize(this.PlayerCount);
                    this.playerWeights = new float[this.PlayerCount];
                    this.tpsCacher_Basic.Initialize(this.PlayerCount);
                    this.tpsCacher_Attack.Initialize(this.PlayerCount);
                    this.tpsCacher_Fortify.Initialize(this.PlayerCount);
                    this.addArmiesCounts = new int[this.ResourceCountTotal];
                    this.territoryPlayerTable = new TerritoryPlayerTable(this.ResourceCountTotal, this.PlayerCount);
                    // The card index lists depend only on the constant game data, so they are
                    // rebuilt only when its UniqueID differs from the last one seen, and they are
                    // kept across new games on the same constant data.
                    if (GameState.GameStateConstant.UniqueID
                        != this.GameStateConstant_UniqueID_Last)
                    {
                        this.GameStateConstant_UniqueID_Last = GameState.GameStateConstant.UniqueID;
                        this.cardsToUse_PotentialRawValue
                            = new Dictionary<ResourceType, FastArrayList_Int32>(2);
                        this.cardsToUse_PotentialRawValue.Add(
                            ResourceType.CavalryHandIn,
                            new FastArrayList_Int32(false));
                        this.cardsToUse_PotentialRawValue.Add(
                            ResourceType.InfantryHandIn,
                            new FastArrayList_Int32(false));
                        // Sorts every resource index by road type: Infantry goes to the
                        // InfantryHandIn list, Cavalry and Artillery both go to the CavalryHandIn
                        // list, and other types go to neither; for example, resources 0 Infantry,
                        // 1 Artillery and 2 Cavalry give Infantry [0] and Cavalry [1, 2].
                        foreach (ResourceType
                            resType
                            in
                            this.cardsToUse_PotentialRawValue.Keys)
                        {
                            for (int resIndex = 0;
                                resIndex < this.ResourceCountTotal;
                                resIndex++)
                            {
                                RoadType roadType = this.ResourceHandInArmies[resIndex].Type;
                                switch (roadType)
                                {
                                    case RoadType.Infantry:
                                        if (resType == ResourceType.InfantryHandIn)
                                        {
                                            this.cardsToUse_PotentialRawValue[resType].Add(resIndex);
                                        }
                                        break;
                                    case RoadType.Cavalry:
                                    case RoadType.Artillery:
                                        if (resType == ResourceType.CavalryHandIn)
                                        {
                                            this.cardsToUse_PotentialRawValue[resType].Add(resIndex);
                                        }
                                        break;
                                }
                            }
                        }
                        this.cardsToUse_PotentialRawIncrement
                            = new Dictionary<ResourceType, FastArrayList_Int32>(2);
                        this.cardsToUse_PotentialRawIncrement.Add(
                            ResourceType.CavalryHandIn,
                            new FastArrayList_Int32(true));
                        this.cardsToUse_PotentialRawIncrement.Add(
                            ResourceType.InfantryHandIn,
                            new FastArrayList_Int32(true));
                        this.cardsToUse_PreferRemoveCards
                            = new Dictionary<ResourceType, FastArrayList_Int32>(2);
                        this.cardsToUse_PreferRemoveCards.Add(
                            ResourceType.CavalryHandIn,
                            new FastArrayList_Int32(true));
                        this.cardsToUse_PreferRemoveCards.Add(
                            ResourceType.InfantryHandIn,
                            new FastArrayList_Int32(true));
                        // One explicit card list per resource, each initialized for every player.
                        this.cardsExplicit = new CardsExplicitList[this.ResourceCountTotal];
                        {
                            for (int resIndex = 0;
                                resIndex < this.ResourceCountTotal;
                                resIndex++)
                            {
                                this.cardsExplicit[resIndex] = new CardsExplicitList(null);
                                this.cardsExplicit[resIndex].Initialize(this.PlayerCount);
                            }
                            this.calpTerritoryDataRollBack = new Int32[this.ResourceCountTotal];
                        }
                    }
                }
                // isNewGame is tested first, so old is only dereferenced when this is not a new
                // game; the end-game counters are cleared when the turn's player or the turn count
                // has changed, and they keep their values when the same turn is entered again.
                if (isNewGame ||
                    GameState.PlayerTurn.Player
                     != old.PlayerTurn.Player
                    || GameState.TurnCount != old.TurnCount)
                {
                    this.endGame_BestZero_Reinforcements_Counters[ResourceType.CavalryHandIn] = 0;
                    this.endGame_BestZero_Reinforcements_Counters[ResourceType.InfantryHandIn] = 0;
                }
                this.cloned_gameStateConstant_RoadArmies
                    = this.GetGameStateConstantPublic_RoadArmies().Clone();
                {
                    MoveBase[]
                        mhIndices
                        = this.GameState.MovesHistoryThisTurn;
                    // Collects the first original parameter of each AddArmies move already made
                    // this turn, in history order, with repeats kept.
                    this.l_MH_Indices
                        .Clear();
                    for (int mhIndex = 0;
                        mhIndex < mhIndices.Length;
                        mhIndex++
                    )
                    {
                        MoveBase mh = mhIndices[mhIndex];
                        if (mh.Type == MoveType.AddArmies)
                        {
                            l_MH_Indices.Add(
                                mh.ParametersOriginal[0]);
                        }
                    }
                    // Attacks and card hand-ins are scanned only while the game is running.
                    if (this.GameState.GameStatus == GameStatusType.Running)
                    {
                        this.ScanMoves_Attacking_And_Resolve_Cards_Hand();
                    }
                    // Cleared here and set only if some chain below the root reaches a fortify
                    // move, so it stays false when the player holds no continents or no fortify is
                    // found.
                    this.fw_FatCache = false;
                    // The distance data is calculated before the chain is built.
                    this.pval_Dijkstra.Calculate_fw_CWT_O0(
                        this.tpsCacher_Basic,
                        CalcScoreType.NodeTree_PT_D0);
                    this.jumpToResultCache.ClearResult(
                        this.tpsCacher_Basic);
                    this.introduceCardsResultCache.ClearResult(
                        this.tpsCacher_Basic);
                    if (this.playerInfos[GameStatePlayer].Continents.Count > 0)
                    {
                        // Set to the highest value before the root chain is built.
                        this.best_Value_Possible = int.MaxValue;
                        // The root chain comes from a shared cache and is returned after the scan
                        // below, so no child may be used after that return.
                        MoveBase_Chain rootChain = MoveBase_Chain.CreateOrGetFromCache(null);
                        rootChain.Move.Player = GameStatePlayer;
                        rootChain.Scores.Initialize(this.PlayerCount);
                        this.BuildChain(rootChain, false, this.chainDepth);
                        if (rootChain.Children != null)
                        {
                            for (int childIndex = 0;
                                childIndex < rootChain.Children.Count;
                                childIndex++)
                            {
                                MoveBase_Chain child = rootChain.Children[childIndex];
                                if (child.Next != null)
                                {
                                    MoveBase_Chain chain = child.Next.First;
                                    // Follows only the first entry of each Next list, one link at
                                    // a time, and stops at the first fortify move, at the end of
                                    // the path, or once any earlier child has already set the
                                    // flag.
                                    while (!this.fw_FatCache && chain != null)
                                    {
                                        if (chain.Move.Type == MoveType.Fortify)
                                        {
                                            this.fw_FatCache = true;
                                        }
                                        if (chain.Next == null)
                                        {
                                            chain = null;
                                        }
                                        else
                                        {
                                            chain = chain.Next.First;
                                        }
                                    }
                                }
                            }
                        }
                        rootChain.ReturnToCache();
                    }
                    ((IFortifyCacheable)this.pval_Dijkstra).Set_fw_FatCache(this.fw_FatCache);
                    this.CanHandInCards_Cached = this.CalcCanHandInCards();
                    this.CanAttack_Cached = this.GameState.PlayerTurn.CanAttack();
                    {
                        // The potential armies from cards, capped by the maximum card resource
                        // count, limit which card collections are listed below.
                        Int32
                            actualXContinentsPossible
                            = this.GameState.PlayerTurn.PlayerState.CalcArmiesToAddPotential(UtilConstants.ResourceCount_ArmiesToAddCards_Max);
                        // The previous collection goes back to its cache before a new one replaces
                        // it, so each new state holds exactly one collection.
                        if (this.cp_Walked_X_Continents != null)
                        {
                            this.cp_Walked_X_Continents.ReturnToCache();
                        }
                        this.cp_Walked_X_Continents = CardCollectionResourceList.CreateOrGetFromCache();
                        this.cardRules.GetPossibleCardCollections_HIC_AI(
                            this.cp_Walked_X_Continents,
                            ResourceType.All,
                            this.GameState.PlayerTurn.PlayerState.Cards,
                            actualXContinentsPossible,
                            0,
                            UtilConstants.CountCards_Max_WithResourceCount,
                            Int32.MinValue);
                        this.CanReinforce_Cached = this.GameState.PlayerTurn.CanReinforce();
                        this.forceCheckFor_Has_8_Cards = false;
                        this.cp_Has_Held_Cards.Clear();
                        // The held-card list restarts with the current player's continents.
                        this.cp_Has_Held_Cards.Add(this.playerInfos[GameStatePlayer].Continents);
                    }
                }
            }
            // Runs on every call, even when the state is not new; while the game is running, half
            // the remaining time is subtracted, so 800 ms remaining gives a 400 ms subtraction.
            if (processorTimeRemaining != null)
            {
                if (this.GameState.GameStatus == GameStatusType.Running)
                {
                    processorTimeRemaining.SubtractTime(processorTimeRemaining.MilliSecondsRemaining / 2);
                }
            }
        }

        /// <summary>
        /// Leaves a non-empty best move untouched; otherwise it runs the base finish and then a
        /// fixed series of updates in order, each step seeing the state left by the one before, and
        /// finally writes best_Value_Possible back through the ref argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void eda_CalcBestMove_Private_M1_Loop_BuildMove_Finish(Int32 expect_BestValue, MoveBase_Chain_List bestMove, ref Int32 ref_Best_Value_Possible)
        {
            if (bestMove.Count > 0)
            {
                return;
            }
            base.eda_CalcBestMove_Private_M1_Loop_BuildMove_Finish(expect_BestValue, bestMove, ref ref_Best_Value_Possible);
            // A changed modification counter means the state was altered since the last pass, so
            // every member marker is reset.
            if (this.ModificationCounter_Last != this.GameState.ModificationCounter)
            {
                this.ModificationCounter_Last = this.GameState.ModificationCounter;
                this.MembersStatus = MembersUpToDateType.None;
            }
            // The flag is cleared first, so Before_ResolveCardsHand is skipped only when it is
            // true after the preceding call.
            this.IsEndOfTurn_Before_ResolveCardsHand = false;
            this.Call_Terr_Turn_Zero_Town_Only();
            if (!this.IsEndOfTurn_Before_ResolveCardsHand)
            {
                this.Before_ResolveCardsHand();
            }
            this.After_4_ResolveCardsHand();
            this.Update_DoesntHaveFailScoreDueTooCards();
            this.After_5_SearchResult_Cached();
            this.Update_Ready_2_UpdateOfAttackFromCards();
            this.Update_Fortify_Moves();
            this.Update_Best_Value_Possible();
            ref_Best_Value_Possible = this.best_Value_Possible;
        }

        /// <summary>
        /// The base move is applied before the two result caches are told about it; for AddArmies
        /// the count for resource index ParametersOriginal[0] goes up by one, and UndoMove takes it
        /// back down.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void DoMove(MoveBase_Chain chain)
        {
            base.DoMove(chain);
            this.jumpToResultCache.DoMove(chain.Move);
            this.introduceCardsResultCache.DoMove(chain.Move);
            if (chain.Move.Type == MoveType.AddArmies)
            {
                this.addArmiesCounts[chain.Move.ParametersOriginal[0]]++;
            }
        }

        /// <summary>
        /// Mirrors DoMove step for step, so a search that pairs every DoMove with an UndoMove
        /// leaves the caches and addArmiesCounts as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void UndoMove(MoveBase_Chain chain)
        {
            base.UndoMove(chain);
            this.jumpToResultCache.UndoMove(chain.Move);
            this.introduceCardsResultCache.UndoMove(chain.Move);
            if (chain.Move.Type == MoveType.AddArmies)
            {
                this.addArmiesCounts[chain.Move.ParametersOriginal[0]]--;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void Finish_CardsHandIn_Chain(MoveBase_Chain_List bestMove)
        {
            base.Finish_CardsHandIn_Chain(bestMove);
            // Only a chain that starts with a hand-in is adjusted, and only when hand-ins are
            // possible this turn and the first entry is not already resolved.
            if (bestMove.First.Move.Type == MoveType.HandInCards
                && this.CanHandInCards_Cached
                && !this.IsChainResolved(bestMove.First))
            {
                this.cardRules.GetCardType(bestMove.First.Move.ResourceTypeHandInCards);
                this.Update_CardsHandIn_Values(bestMove);
                this.Update_CardsHandIn_Order(bestMove);
                ((FastArrayList<MoveBase_Chain>)bestMove).Sort(this.compare_Best_OrdinaryAttacks_Comparer);
                Boolean done = false;
                if (!done)
                {
                    done = this.CHOICE_Attacks_FromCard_Init(bestMove, true, CardType.Jolly);
                }
            }
        }
    }
}
