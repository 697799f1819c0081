/*
 * Maintains, for every owned territory, a tree of the enemy territories a path from it can reach
 * and the count left on arriving at each one, stored in the Influences matrix with Previous and
 * Next links. InitAtStartCalculateBestMove copies armies and owners into local arrays, sets the
 * minimum count thresholds and rebuilds every tree with Reset and Rebuild. The UpdateInfluence
 * methods then patch the trees incrementally. Growth goes through the recursive Propagate.
 * Shrinkage goes through AddToCount and ClearInfluence, which record touched cells in
 * changedTerritories so that CollectBordersAndPropagate can refill them from their reached
 * neighbours. changedTerritories and borderTerritories are shared scratch lists, so these
 * operations must not interleave, and an optional second instance can rebuild everything from
 * scratch for comparison.
 */
using System;

namespace AttackInfluence
{
    class AttackInfluenceCalculator : AttackInfluence.Calculator
    {
        /// <summary>
        /// Identity of the last state seen, with its hash code and instance counter;
        /// GameStateChangeChecker compares these against the incoming state to decide whether
        /// cached arrays and thresholds are stale.
        /// </summary>
        private Belmebex.Game.GameStateVolatileBase gameState;
        private int gameStateInstanceCounter;
        private uint gameStateHashCode;
        /// <summary>
        /// Selects how InitAtStartCalculateBestMove computes the minimum count thresholds; only
        /// CardsCardsMaxPerTurnContPlayer also changes the calculation in UpdatePlayerCountMin.
        /// </summary>
        private Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType countMinType;
        private int countMin;
        /// <summary>
        /// Per-player minimum counts, or null when the shared countMin applies to every player;
        /// GetCountMin picks between them. Values start at zero on a rebuild and
        /// UpdatePlayerCountMin only ever lowers them.
        /// </summary>
        internal int[] countMinPerPlayer;
        /// <summary>
        /// Local copies of each territory's armies and owner (int.MinValue for no owner), reloaded
        /// from territories on a rebuild and then patched by the update methods; propagation reads
        /// only these copies.
        /// </summary>
        internal int[] territoryArmies;
        internal int[] territoryPlayers;
        private Belmebex.Game.RuleProfile ruleProfile;
        private Belmebex.Game.CardChanceCalculator cardChanceCalculator;
        private AI_Shared.InfluenceIndexComparer comparer;
        private ArmiesLookup armiesLookup;
        /// <summary>
        /// Cells of the current source's tree touched by the running decrease or clear; their
        /// untouched neighbours become the seeds for re-propagation.
        /// </summary>
        private Belmebex.GlobalUtil.FastArrayList_Int32 changedTerritories;
        /// <summary>
        /// Seed cells from which propagation restarts, sorted by comparer before use; each caller
        /// that fills it clears it first.
        /// </summary>
        private Belmebex.GlobalUtil.FastArrayList_Int32 borderTerritories;
        /// <summary>
        /// Second instance built without a verifier of its own, used only by
        /// VerifyAgainstFullRebuild to recompute all influences from scratch.
        /// </summary>
        private AttackInfluenceCalculator verificationCalculator;


        #region Constructor

        /// <summary>
        /// Creates the comparer, army lookup and scratch lists; the per-territory arrays are
        /// allocated later, once InitAtStartCalculateBestMove knows the territory count.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal AttackInfluenceCalculator(Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType minType)
        {
            comparer = new AI_Shared.InfluenceIndexComparer();
            armiesLookup = new ArmiesLookup();
            countMinType = minType;
            changedTerritories = new Belmebex.GlobalUtil.FastArrayList_Int32(100, 63, false);
            borderTerritories = new Belmebex.GlobalUtil.FastArrayList_Int32(100, 63, false);
        }


        /// <summary>
        /// Passing false for the inner instance keeps the verifier from creating a verifier of its
        /// own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal AttackInfluenceCalculator(Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType minType, bool withVerification)
            : this(minType)
        {

            if (withVerification)
                verificationCalculator = new AttackInfluenceCalculator(minType, false);
        }

        #endregion



        #region InfluenceMethods

        /// <summary>
        /// Returns every cell of the territoryCount by territoryCount matrix to its reusable state
        /// before Rebuild fills it again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void Reset()
        {
            for (int a = 0; a < territoryCount; a++)
            {
                for (int b = 0; b < territoryCount; b++)
                    Influences[a, b].ReUse();
            }
        }


        /// <summary>
        /// Starts a forced propagation with every territory as its own source; Propagate returns at
        /// once for unowned territories, so only owned ones grow a tree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void Rebuild()
        {
            for (int i = 0; i < territoryCount; i++)
                Propagate(i, i);
        }


        /// <summary>
        /// Threshold below which a path from a territory of this player is no longer recorded;
        /// falls back to the shared countMin when no per-player array exists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetCountMin(int player)
        {
            if (countMinPerPlayer == null)
                return countMin;

            return countMinPerPlayer[player];
        }


        /// <summary>
        /// Does nothing when thresholds are shared. Otherwise computes minus the continent bonus
        /// armies the player holds, minus the estimated armies from cards. For example, continents
        /// worth 5 and 2 and a card estimate of 4 give -11. A value not lower than the stored one
        /// is ignored, so thresholds never rise here, and only a lowered threshold can trigger the
        /// rebuild of the player's trees.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void UpdatePlayerCountMin(int player, bool rebuildTerritories)
        {
            if (countMinPerPlayer == null)
                return;


            int playerCountMin = 0;
            for (int i = 0; i < players[player].Continents.Count; i++)
                playerCountMin -= continents[players[player].Continents[i]].Armies;



            // With CardsCardsMaxPerTurnContPlayer the card estimate also counts the cards the rule
            // profile allows per turn on top of those held.
            int cardCount = players[player].Cards.CardsCount;             
            if (countMinType == Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType.CardsCardsMaxPerTurnContPlayer)
                cardCount += ruleProfile.CardsMaxPerTurn;


            playerCountMin -= cardChanceCalculator.EstimateMaxResourceCount(Belmebex.Game.ResourceType.ArmiesToAdd, cardCount);






            // A lower threshold can only admit cells that were cut off before, and
            // RebuildPlayerTerritories only extends trees from their current edge.
            if (playerCountMin < countMinPerPlayer[player])
            {
                countMinPerPlayer[player] = playerCountMin;

                if (rebuildTerritories)
                    RebuildPlayerTerritories(player);
            }
        }


        /// <summary>
        /// Re-expands every tree of the player's territories after its threshold dropped. For each
        /// source, the reached cells that border an unreached cell become seeds, and forced
        /// propagation from them can reach cells the old threshold had cut off.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void RebuildPlayerTerritories(int player)
        {
            for (int i = 0; i < players[player].Territories.Count; i++)
            {
                int source = players[player].Territories.Array[i];
                comparer.Row = source;
                borderTerritories.Clear();


                // A cell with Count int.MinValue is unreached, so its reached neighbours form the
                // edge of the tree; the Contains check keeps a seed from being listed twice when
                // it borders several unreached cells.
                for (int dest = 0; dest < territoryCount; dest++)
                {
                    if (Influences[source, dest].Count == int.MinValue)
                    {
                        for (int a = 0; a < territories[dest].Neighbors.Count; a++)
                        {
                            int neighbor = territories[dest].Neighbors.Array[a];
                            if (Influences[source, neighbor].Count != int.MinValue && 
                                !(borderTerritories.Contains(neighbor)))
                                borderTerritories.Add(neighbor);
                        }
                    }
                }
                PropagateBorders(source);
            }
        }


        /// <summary>
        /// Re-runs propagation from a cell with its stored count and predecessor. Forcing makes the
        /// cell accept the same values again and spread onward, which is how seeds and whole trees
        /// are re-expanded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Propagate(int source, int dest)
        {
            Belmebex.Game.Influence.Attack.Influence influence = Influences[source, dest];
            Propagate(source, dest, influence.Count, influence.Previous, true);            
        }


        /// <summary>
        /// Applies a negative delta to the cell's subtree through AddToCount, clearing cells that
        /// fall below the threshold.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DecreaseInfluence(int source, int dest, int delta)
        {
            changedTerritories.Clear();            
            AddToCount(source, dest, delta);

            // When source equals dest, only the subtree below the source is adjusted and no border
            // re-propagation runs.
            if (source != dest)
                CollectBordersAndPropagate(source);
        }


        /// <summary>
        /// Applies delta to the children of dest but not to dest itself. The count stored at dest
        /// is what arrives there, and dest's armies are only subtracted on the way out, so a change
        /// in them moves every cell beyond it. Every call here passes a negative delta.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DecreaseFollowingInfluence(int source, int dest, int delta)
        {
            changedTerritories.Clear();
            Belmebex.Game.Influence.Attack.Influence influence = Influences[source, dest];
            
            // Clearing a child removes it from influence.Next, so the index advances only when the
            // list kept its length; otherwise the same index already holds the next child.
            int index = 0;
            while (index < influence.Next.Count)
            {
                int countBefore = influence.Next.Count;
                AddToCount(source, influence.Next[index], delta);

                if (countBefore == influence.Next.Count)
                    index++;
            }


            if (source != dest)
                CollectBordersAndPropagate(source);
        }


        /// <summary>
        /// Clears the subtree rooted at dest, then lets the untouched reached neighbours of the
        /// cleared cells refill it wherever a path still exists.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveInfluence(int source, int dest)
        {
            changedTerritories.Clear();
            ClearInfluence(source, dest);

            if (source != dest)
                CollectBordersAndPropagate(source);
        }


        /// <summary>
        /// For one source, clears each list member whose predecessor is also a list member,
        /// together with its subtree, and then refills all cleared cells from their borders.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveInfluenceWithin(int source, Belmebex.GlobalUtil.FastArrayList_Int32 territories)
        {
            changedTerritories.Clear();

            for (int i = 0; i < territories.Count; i++)
            {
                int j = (territories.Array[i]);
                Belmebex.Game.Influence.Attack.Influence influence = Influences[source, j];


                int index = 0;
                while (index < influence.Next.Count)
                {
                    int next = influence.Next[index];
                    if (territories.Contains(next))
                        ClearInfluence(source, next);
                    else
                        index++;
                }
            }

            CollectBordersAndPropagate(source);
        }


        /// <summary>
        /// Orders the seeds with comparer over this source's row of Influences, then re-propagates
        /// from each seed in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PropagateBorders(int source)
        {
            comparer.Row = source;
            borderTerritories.Sort(comparer);

            for (int i = 0; i < borderTerritories.Count; i++)
                Propagate(source, borderTerritories[i]);
        }

        /// <summary>
        /// Seeds are the neighbours of changed cells that were not changed themselves; the Contains
        /// checks keep each seed once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CollectBordersAndPropagate(int source)
        {
            borderTerritories.Clear();

            for (int i = 0; i < changedTerritories.Count; i++)
            {
                Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly neighbors = territories[changedTerritories[i]].Neighbors;
                int[] neighborArray = neighbors.Array;

                for (int a = 0; a < neighbors.Count; a++)
                {
                    int j = neighborArray[a];
                    if (!changedTerritories.Contains(j) && 
                        !borderTerritories.Contains(j))
                        borderTerritories.Add(j);
                }
            }


            PropagateBorders(source);
        }


        /// <summary>
        /// Records count at dest as reached from previous, then spreads to the neighbours. Leaving
        /// dest costs its armies plus one, or passes armies minus one when dest is the source, and
        /// each step to neighbour j also subtracts armiesLost[dest, j]. Example: a source with 10
        /// armies passes 9; with armiesLost 2 the enemy neighbour gets 7, and holding 3 armies it
        /// passes 7 - 4 = 3 onward. Recursive calls are not forced, so a reached cell is rewritten
        /// only when IsOtherCloser accepts the new values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Propagate(int source, int dest, int count, int previous, bool force)
        {
            Belmebex.Game.Influence.Attack.Influence influence = Influences[source, dest];



            if (source == dest)
            {
                // Unowned territories are never sources.
                if (territoryPlayers[source] == int.MinValue)
                    return;


                // A path that loops back to its own source arrives with a predecessor and is
                // rejected here, which keeps the source as the tree's root.
                if (previous != int.MinValue)
                    return;
            }
            else
            {
                // Only enemy territories are entered; a friendly or unowned territory ends the
                // path there.
                if (!AreEnemies(source, dest))
                    return;


                // Paths whose count has dropped below the owner's threshold, which may be
                // negative, are not recorded.
                if (count < GetCountMin(territoryPlayers[source]))
                    return;


                if (!force && !influence.IsOtherCloser(count, previous))
                    return;
            }


            influence.Count = count;


            // Relinks the tree: dest moves from its old predecessor's Next list to the new one's,
            // keeping Previous and Next consistent for ClearInfluence and AddToCount.
            if (influence.Previous != previous)
            {
                if (influence.Previous != int.MinValue)
                    Influences[source, influence.Previous].Next.Remove(dest);

                influence.Previous = previous;

                if (influence.Previous != int.MinValue)
                    Influences[source, influence.Previous].Next.Add(dest);
            }


            if (source == dest)
                count = territoryArmies[source] - 1;
            else
                count -= territoryArmies[dest] + 1;






            for (int i = 0; i < territories[dest].Neighbors.Count; i++)
            {
                int j = territories[dest].Neighbors.Array[i];
                int neighborCount = count - armiesLost[dest, j];

                Propagate(source, j, neighborCount, dest, false);
            }            
        }


        /// <summary>
        /// Adds delta to every reached cell in dest's subtree; when dest is the source, only its
        /// subtree is changed, since the source's own count is not a path count. An unreached cell
        /// ends the walk on that branch. A cell pushed below the threshold is cleared with its
        /// subtree instead of updated. Updated cells are recorded in changedTerritories.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddToCount(int source, int dest, int delta)
        {
            Belmebex.Game.Influence.Attack.Influence influence = Influences[source, dest];


            if (source != dest)
            {
                // Check if there was already an influence
                if (influence.Count == int.MinValue)
                    return;


                // Check if count is smaller now then min armies
                if (influence.Count + delta < GetCountMin(territoryPlayers[source]))
                {
                    ClearInfluence(source, dest);
                    return;
                }

                influence.Count += delta;

                if (!changedTerritories.Contains(dest))
                    changedTerritories.Add(dest);
            }


            // A recursive call may clear a child and shrink this Next list, so the index advances
            // only when the length is unchanged.
            int index = 0;
            while (index < influence.Next.Count)
            {
                int countBefore = influence.Next.Count;
                AddToCount(source, influence.Next[index], delta);

                if (countBefore == influence.Next.Count)
                    index++;
            }
        }


        /// <summary>
        /// Removes dest and its whole subtree depth-first. Children are cleared from the end of
        /// Next, each unlinking itself from this list, until the list is empty; then dest is marked
        /// unreached and detached from its predecessor. Every cleared cell is added to
        /// changedTerritories.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearInfluence(int source, int dest)
        {
            Belmebex.Game.Influence.Attack.Influence influence = Influences[source, dest];
            if (!changedTerritories.Contains(dest))
                changedTerritories.Add(dest);

            while (influence.Next.Count > 0)
                ClearInfluence(source, influence.Next[influence.Next.Count - 1]);

            influence.Count = int.MinValue;

            if (influence.Previous != int.MinValue)
            {
                Influences[source, influence.Previous].Next.Remove(dest);
                influence.Previous = int.MinValue;
            }
        }


        /// <summary>
        /// Two territories are enemies only when both are owned and by different players, so a
        /// territory is never its own enemy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool AreEnemies(int territoryA, int territoryB)
        {
            int playerA = territoryPlayers[territoryA];
            int playerB = territoryPlayers[territoryB];
            return ArePlayersHostile(playerA, playerB);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ArePlayersHostile(int playerA, int playerB)
        {
            if (playerA == playerB)
                return false;

            if (playerA == int.MinValue || playerB == int.MinValue)
                return false;

            return true;
        }

        #endregion



        #region InfluenceCalculator

        /// <summary>
        /// Refreshes cached state and rule objects when GameStateChangeChecker reports a change,
        /// and reallocates the per-territory arrays only when the structure changed. On a changed
        /// state or a forced rebuild, it reloads armies and owners, recomputes thresholds and
        /// rebuilds every tree from scratch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override void InitAtStartCalculateBestMove(Belmebex.Game.GameStateVolatileBase state, bool forceRebuild)
        {
            bool structureChanged = false, stateChanged = false;
            Utilities.GameStateChangeChecker.Check(gameState, gameStateHashCode, gameStateInstanceCounter, state, out structureChanged, out stateChanged);

            base.InitAtStartCalculateBestMove(state, forceRebuild);
            if(stateChanged)
            {
                gameState = state;
                gameStateHashCode = gameState.HashCode;
                gameStateInstanceCounter = gameState.InstanceCounter;

                ruleProfile = gameState.GameStateConstant.RuleProfile;
                cardChanceCalculator = ruleProfile.CardChanceCalculator;

                if (structureChanged)
                {
                    comparer.Influences = Influences;

                    territoryArmies = new int[territoryCount];
                    territoryPlayers = new int[territoryCount];

                    armiesLookup.Armies = territoryArmies;
                }
            }


            if(stateChanged || forceRebuild)
            {
                for (int i = 0; i < territoryCount; i++)
                    territoryArmies[i] = territories[i].Armies;

                for (int i = 0; i < territoryCount; i++)
                    territoryPlayers[i] = territories[i].Player;

                // The three per-player types start every threshold at zero and lower it without
                // rebuilding territories, since Reset and Rebuild follow anyway.
                switch (countMinType)
                {
                    case Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType.MaxMax_1Player_EndTurn:
                    case Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType.CardsContPlayer:
                    case Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType.CardsCardsMaxPerTurnContPlayer:
                        countMinPerPlayer = new int[playerCount];

                        for (int i = 0; i < playerCount; i++)
                            UpdatePlayerCountMin(i, false);


                        break;

                    // One shared threshold for all players: minus the card estimate for the rule
                    // profile's maximum card count, minus the theoretical maximum continent
                    // armies.
                    case Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType.CardsMaxContMax:
                        countMinPerPlayer = null;
                        countMin = (-cardChanceCalculator.EstimateMaxResourceCount(Belmebex.Game.ResourceType.ArmiesToAdd, ruleProfile.CardsMax) - gameState.CalcTheoreticalMaxArmiesToAddContinents());
                        break;

                    case Belmebex.AI_Shared.Influence.Calculators.Attack.InfluenceCountMinType.Zero:
                        


                        // Paths are kept only while their count stays at zero or above.
                        countMinPerPlayer = null;
                        countMin = 0;
                        break;
                }

                // Reset must come before Rebuild so that old counts and links do not survive into
                // the new trees.
                Reset();
                Rebuild();
            }
        }


        /// <summary>
        /// Patches all trees after a territory's armies change by armiesDelta. The territory's own
        /// tree grows through forced propagation on a gain and shrinks through DecreaseInfluence on
        /// a loss. Paths of enemy sources through it get the opposite effect, because its armies
        /// are subtracted when leaving it. On a loss they are re-expanded from the stored count; on
        /// a gain the cells beyond it drop by armiesDelta. A delta of zero changes no tree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UpdateInfluenceModifyTerritory(int territory, int armiesDelta)
        {
            // Updated first because the propagation below reads the new army count.
            territoryArmies[territory] += armiesDelta;


            if(armiesDelta > 0)
            {
                Propagate(territory, territory);
            }
            else if(armiesDelta < 0)
            {
                DecreaseInfluence(territory, territory, armiesDelta);
            }




            for (int i = 0; i < territoryCount; i++)
            {
                if (AreEnemies(i, territory))
                {
                    if (armiesDelta < 0)
                    {
                        Propagate(i, territory);                        
                    }
                    else if(armiesDelta > 0)
                    {
                        DecreaseFollowingInfluence(i, territory, armiesDelta * -1);
                    }
                }
            }
        }


        /// <summary>
        /// Handles a change of owner: the territory's own tree is cleared and rebuilt for the new
        /// owner and armies. Each other territory i is then classed by whether it is hostile to the
        /// territory now (isConnected) and was hostile to the previous owner
        /// (newOccupiedOtherThanBefore).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UpdateInfluenceOccupyTerritory(int territory, int previousArmies, int previousPlayer, int fromTerritory)
        {
            territoryArmies[territory] = territories[territory].Armies;
            territoryPlayers[territory] = territories[territory].Player;

            // Example: 6 armies before and 3 after give -3, so enemy paths through the territory
            // lose less on leaving it and are re-expanded.
            int armiesDelta = territoryArmies[territory] - previousArmies;
            RemoveInfluence(territory, territory);
            Propagate(territory, territory);



            for (int i = 0; i < territoryCount; i++)
            {
                // Bypass self occupying
                if (i == territory)
                    continue;

                // Check if there is a connection
                bool isConnected = AreEnemies(i, territory), newOccupiedOtherThanBefore =
                    ArePlayersHostile(territoryPlayers[i], previousPlayer);

                // Hostile both before and after: only the army change matters, handled as in
                // UpdateInfluenceModifyTerritory.
                if (isConnected && newOccupiedOtherThanBefore != false)
                {
                    if (armiesDelta < 0)
                        Propagate(i, territory);
                    else if (armiesDelta > 0)
                        DecreaseFollowingInfluence(i, territory, armiesDelta * -1);

                    continue;
                }

                if (!isConnected && !newOccupiedOtherThanBefore)
                    continue;


                // Hostility flipped: clearing marks the territory as changed, so its reached
                // neighbours re-propagate. If it became hostile they can now enter it; if not,
                // Propagate refuses it and its old subtree stays cleared.
                if (isConnected && !newOccupiedOtherThanBefore)
                    RemoveInfluence(i, territory);
                else if (!isConnected && newOccupiedOtherThanBefore)
                    RemoveInfluence(i, territory);
            }

            // Update continent
            int player = gameState.PlayerTurn.Player;
            // The current player's threshold is recomputed only when the territory's continent now
            // belongs to them.
            if (continents[territories[territory].Continent].Player == player)
                UpdatePlayerCountMin(player, true);
        }


        /// <summary>
        /// Recomputes the player's threshold from the cards now held and, if it dropped, extends
        /// that player's trees.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UpdateInfluenceReceiveCards(int player, int[] cards)
        {
            UpdatePlayerCountMin(player, true);
        }


        /// <summary>
        /// Thresholds are left as they are; only UpdatePlayerCountMin changes them, and it never
        /// raises one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UpdateInfluenceRemoveCards(int player, int[] cards)
        {
        }


        /// <summary>
        /// Works on the territories that FillConnectingTerritories writes into reusableList; when
        /// deactivating, the territory itself is passed in the array argument. On activation every
        /// source re-expands from each listed territory's stored count. On deactivation each source
        /// drops paths that run from one listed territory into another and refills them from the
        /// borders.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void UpdateInfluenceChangeRoadIsActivated(int territory, bool isActivated)
        {
            gameState.FillConnectingTerritories(territory, (!isActivated ? new int[] { territory } : null), null, 0, reusableList);
            if (isActivated)
            {
                int[] connected = reusableList.Array;
                int connectedCount = reusableList.Count;
                for (int i = 0; i < territoryCount; i++)
                {
                    for (int j = 0; j < connectedCount; j++)
                    {
                        int dest = connected[j];
                        Propagate(i, dest);
                    }
                }
                return;
            }
            for (int i = 0; i < territoryCount; i++)
            {
                RemoveInfluenceWithin(i, reusableList);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ExecuteMove_Ended(Belmebex.Game.MoveBase move, Belmebex.Game.MoveDirectionType direction)
        {
        }


        /// <summary>
        /// Returns at once when no verifier exists. Otherwise rebuilds the verifier from the same
        /// state and thresholds, then compares every cell field by field. Next lists count as equal
        /// when they have the same length and each element of this list appears in the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void VerifyAgainstFullRebuild()
        {
            if (verificationCalculator == null)
                return;

            verificationCalculator.InitFrom(gameState, countMin, countMinPerPlayer);
            gameState.InfluenceAttackCalculator = this;



            // Compare
            bool hasDifference = false;
            for (int i = 0; i < territoryCount; i++)
            {
                for (int j = 0; j < territoryCount; j++)
                {
                    Belmebex.Game.Influence.Attack.Influence influence = Influences[i, j],
                                                             expected = verificationCalculator.Influences[i, j];

                    if (influence.Count != expected.Count)
                        hasDifference = true;

                    if (influence.DestTerritory != expected.DestTerritory)
                        hasDifference = true;

                    if (influence.SourceTerritory != expected.SourceTerritory)
                        hasDifference = true;

                    if (influence.Previous != expected.Previous)
                        hasDifference = true;

                    if (influence.Next.Count != expected.Next.Count)
                    {
                        hasDifference = true;
                    }
                    else if (influence.Next.Count == expected.Next.Count)
                    {
                        for (int a = 0; a < influence.Next.Count; a++)
                        {
                            if (!expected.Next.Contains(influence.Next[a]))
                            {
                                hasDifference = true;
                                break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Full rebuild used by the verification instance. It takes territories, continents and
        /// players from the state itself and copies the thresholds it is given instead of computing
        /// them, so both calculators use the same limits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitFrom(Belmebex.Game.GameStateVolatileBase state, int minCount, int[] minCountPerPlayer)
        {
            bool structureChanged = false, stateChanged = false;
            Utilities.GameStateChangeChecker.Check(gameState, gameStateHashCode, gameStateInstanceCounter, state, out structureChanged, out stateChanged);

            base.InitAtStartCalculateBestMove(state, true);
            if (stateChanged)
            {
                gameState = state;
                gameStateHashCode = gameState.HashCode;
                gameStateInstanceCounter = gameState.InstanceCounter;


                gameState.GetAllObjects(out territories, out continents, out players);
                ruleProfile = gameState.GameStateConstant.RuleProfile;
                cardChanceCalculator = ruleProfile.CardChanceCalculator;
                if (structureChanged)
                {
                    territoryCount = territories.Length;
                    continentCount = continents.Length;
                    playerCount = players.Length;
                }

                comparer.Influences = Influences;


                territoryArmies = new int[territoryCount];
                territoryPlayers = new int[territoryCount];


                armiesLookup.Armies = territoryArmies;
            }


            for (int i = 0; i < territoryCount; i++)
                territoryArmies[i] = territories[i].Armies;

            for (int i = 0; i < territoryCount; i++)
                territoryPlayers[i] = territories[i].Player;


            countMin = minCount;
            // The array is cloned so later lowering in either calculator does not affect the
            // other; with a null argument the existing per-player array is kept.
            if (minCountPerPlayer != null)
                countMinPerPlayer = (int[])minCountPerPlayer.Clone();


            Reset();
            Rebuild();
        }


        #endregion
    }
}
