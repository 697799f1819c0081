/*
 * Generates and scores candidate child nodes for one level of a move-search tree over a territory
 * game state. Callers choose move kinds with the Set methods, which OR bits into GenMoveTypes and
 * merge territory or card lists, then call the Generate methods; each sizes army amounts and fills
 * MoveParameters before calling AddNode. AddNode builds the move on the shared gameState, executes
 * it, drops it when the resulting state hash was already reached, otherwise adds, analyzes and
 * scores it, and always undoes it. InitAtStartCalculateBestMove must run before InitAtStartLevel,
 * and both before any generation. Scores flow to parents through UpdateScore and SetBestNode.
 */
#pragma warning disable 0675
using System;
using System.Collections;
using System.Collections.Generic;
using Belmebex.AI_Shared.Evaluation;
using Belmebex.AI_Shared.NodeTree;
using Belmebex.AI_Shared.Results.Analysis;
using Belmebex.AI_Shared.Results.Nodes;
using Belmebex.AI_Shared.Util;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using AttackInfluence = Belmebex.AI_Shared.Calculators.AttackInfluence;
using MoveInfluence = Belmebex.AI_Shared.Calculators.MoveInfluence;
using CardChance = Belmebex.AI_Shared.Calculators.CardChance;
using Combined = Belmebex.AI_Shared.Calculators.Combined;
using AttackInfluenceEntry = Belmebex.Game.Influence.Attack.Influence;
using MoveInfluenceEntry = Belmebex.Game.Influence.Move.Influence;

namespace Belmebex.AI_Shared.NodeGeneration
{
    /// <summary>
    /// Abstract base holding all generation state; subclasses change behaviour by overriding the
    /// virtual hooks (CalcAttack, SetNodeDepth, AnalyzeResults, SetBestNode, the Init, Execute and
    /// Undo methods and the two On callbacks). Many helpers write into shared instance lists such
    /// as MoveParameters and chainTerritories, so a value read from one of them holds only until
    /// the next helper call.
    /// </summary>
    internal abstract class NodeGeneratorBase
    {
        #region Members

        /// <summary>
        /// Keys are gameState.HashCode values seen right after executing each kept node; AddNode
        /// drops any new move whose resulting state is already a key, so two move orders reaching
        /// the same position yield one node. Values are always null. The set is cleared only at the
        /// end of InitAtStartCalculateBestMove, so it spans every level of one search.
        /// </summary>
        internal Dictionary<uint, object> ExecutedStateHashes = new Dictionary<uint, object>();
        /// <summary>
        /// Bits marking lazily computed members as current. InitAtStartLevel resets membersUpToDate
        /// to None whenever the game state's ModificationCounter differs from
        /// lastModificationCounter; GetEmptyTerritories sets _terr_Empty after rebuilding its list.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType
        {
            None = 0,
            _terr_Empty = 1
        }

        /// <summary>
        /// Filled once by the static constructor with every enum value except None and All, in the
        /// order Enum.GetValues returns them (ascending underlying value). The per-pair generators
        /// walk these arrays and emit one candidate for each value whose bit is set in the
        /// requested mask.
        /// </summary>
        private static Node.GenerateNodesAddArmiesType[] allAddArmiesTypes;
        private static Node.GenerateNodesAttackType[] allAttackTypes;
        private static Node.GenerateNodesMoveType[] allMoveTypes;

        internal Combined.Calculator CombinedCalc;
        internal MoveInfluence.Calculator MoveInfluenceCalc;
        internal AttackInfluence.Calculator AttackInfluenceCalc;
        internal CardChance.Calculator CardChanceCalc;
        internal ResultsAnalyzer Analyzer;

        /// <summary>
        /// Scale for expected defender strength in GenerateAttackWithBiases; applied only to the
        /// road or battle part whose rule is not DefMinOneRemains.
        /// </summary>
        private float battleBiasFactor;
        /// <summary>
        /// One entry per bias run. Null turns off the biased generators, because sett_KD1vKD1OnWin
        /// then stays false; when set, biasEvaluations is created with the same length and reused
        /// as per-bias scratch.
        /// </summary>
        internal float[] Biases;
        private BiasEvaluation[] biasEvaluations;

        private MembersUpToDateType membersUpToDate;
        internal FastArrayList_Int32 AuxTerritories = new FastArrayList_Int32(false);
        internal FastArrayList_Int32_NoBitIndex MoveParameters = new FastArrayList_Int32_NoBitIndex(true);
        private FastArrayList_Int32_NoBitIndex auxParameters = new FastArrayList_Int32_NoBitIndex(false);
        private FastArrayList_Int32 auxList = new FastArrayList_Int32(true);
        /// <summary>
        /// Visited set for the chain and card estimates: each estimate clears it, seeds it with the
        /// destination and path territories, and IsValidChainTerritory and the greedy loop consult
        /// it so no territory is costed twice.
        /// </summary>
        private FastArrayList_Int32 chainTerritories = new FastArrayList_Int32(false);
        internal SourceDestCombiList SourceDestCombis = SourceDestCombiList.CreateOrGetFromCache(1);
        private FastArrayList_Int32 commonNeighbors = new FastArrayList_Int32(false);
        private FastArrayList_Int32 connectedTerritories = new FastArrayList_Int32(false);
        private FastArrayList_Int32 attackPath = new FastArrayList_Int32(false);
        private FastArrayList_Int32 connectingTerritories = new FastArrayList_Int32(false);
        /// <summary>
        /// Stack of nodes currently applied to gameState: ExecuteNodeMove pushes and UndoNodeMove
        /// pops the last entry, so undos must come in exact reverse order of executes.
        /// </summary>
        private List<TechniqNode> executedNodes = new List<TechniqNode>();
        /// <summary>
        /// The adopted game state plus the HashCode and InstanceCounter captured when it was
        /// adopted; GameStateChangeDetector compares these with the next state passed in to decide
        /// what must be recopied.
        /// </summary>
        private GameStateVolatileAI gameState;
        private int gameStateInstanceCounter;
        private uint gameStateHashCode;
        private ProcessorTimeRemaining timeRemaining;
        internal RuleProfile Rules;
        internal bool BattleDefMinOneRemains;
        internal bool RoadDefMinOneRemains;
        internal CardChanceCalculator RulesCardChanceCalculator;
        internal int CardsMaxPerTurn;
        internal TerritoryStateBase[] Territories;
        internal int TerritoriesCount;
        internal FastArrayList_Int32_ReadOnly AllTerritories;
        internal PlayerStateBase[] Players;
        internal int PlayersCount;
        internal ContinentStateBase[] Continents;
        internal int ContinentsCount;
        internal RoadBase[] Roads;
        internal int RoadsCount;
        /// <summary>
        /// Armies lost travelling from the first index territory to the second, taken from
        /// gameState.Terr_SourceDest_ArmiesLost. Conquest costs and attack sizes add this loss so
        /// that enough armies still arrive.
        /// </summary>
        private int[,] armiesLostOnRoad;
        private Scratchpad scratchpad = new Scratchpad();

        internal TechniqNodeList CurrentNodes;
        internal int CurrentPlayer;
        internal FastArrayList_Int32 CurrentPlayerTerritories;
        internal int Depth;
        /// <summary>
        /// Copied from eP in InitAtStartLevel and decremented once for each node AddNode keeps;
        /// moves dropped as duplicates do not consume it.
        /// </summary>
        internal int NodesBudget;
        /// <summary>
        /// Per player and territory army figures from CombinedCalc, fetched on first use by
        /// CalcEnemyArmiesSurplus or CalcMaxEnemyArmies and reset to null at the start of each
        /// level so a level never reads the previous level's figures.
        /// </summary>
        internal int[,] PlayerTerritoryArmies;
        internal int[] CachedThreats;
        internal int[] CachedSupports;
        private FastArrayList_Int32 emptyTerritories = new FastArrayList_Int32(false);

        /// <summary>
        /// Attack settings filled by SetAttack. AttackRoadRequired of Int32.MinValue disables the
        /// road filter in GenerateAttacks; any other value keeps only paths that use that road id.
        /// </summary>
        internal FastArrayList_Int32 AttackSources;
        internal FastArrayList_Int32 AttackDestinations;
        internal int AttackRoadRequired;
        /// <summary>
        /// Move settings filled by SetMoveArmies. MoveRoadRequired of Int32.MinValue disables the
        /// road filter; otherwise moveRoadCondition 1 filters by connectingTerritories, 2 by the
        /// roads on the source-destination pair, and any other value rejects every pair.
        /// </summary>
        internal FastArrayList_Int32 MoveSources;
        internal FastArrayList_Int32 MoveDestinations;
        internal int MoveRoadRequired;
        private int moveRoadCondition;
        /// <summary>
        /// Per territory count of forward MoveArmies moves that left it, from this turn's history
        /// plus the moves applied along the current tree path. GenerateMoves refuses any
        /// destination whose count is above zero.
        /// </summary>
        private int[] movedFromCount;
        /// <summary>
        /// Source-destination pairs GenerateMoves must not produce. Filled from history in
        /// InitAtStartCalculateBestMove and kept in step with the tree path by ExecuteNodeMove and
        /// UndoNodeMove, which add and remove the same pairs.
        /// </summary>
        private SourceDestCombiCache blockedMoves;
        /// <summary>
        /// Per move-type counters indexed by UtilMathematics.FlagEnumValToSequentialVal: History
        /// counts this turn's played moves and is rebuilt on each state copy; Tree counts moves
        /// applied along the current path and rises and falls with execute and undo.
        /// </summary>
        internal int[] MoveTypeCountsHistory;
        internal int[] MoveTypeCountsTree;

        private FastArrayList_Int32 endTurnTerritories;
        private FastArrayList_Int32 endTurnCards;
        internal FastArrayList_Int32 AddArmiesTerritories;
        private FastArrayList_Int32 exchangeCards;

        internal Node.GenerateNodesAddArmiesType GenAddArmiesType;
        internal Node.GenerateNodesAttackType GenAttackType;
        internal Node.GenerateNodes_Props_AttackType GenAttackProps;

        internal Node.GenerateNodesMoveType GenMoveType;
        internal ResourceType GenResourceType;
        private EndTurnSpecialType endTurnSpecialType;
        private Node.GenerateNodesEndTurnSpecialType genEndTurnSpecialType;
        private ResourceType exchangeResourceType;
        private int endTurnCardsToAdd;

        /// <summary>
        /// Bitmask of move kinds requested for this level; each Generate method that checks it
        /// returns at once when its bit is clear. Set methods OR bits in and
        /// ClearGenerationSettings removes them.
        /// </summary>
        internal MoveType GenMoveTypes;
        /// <summary>
        /// Set to Int32.MinValue on each state copy; InitAtStartLevel clears the cached-member
        /// flags whenever the current ModificationCounter differs from it.
        /// </summary>
        private int lastModificationCounter = Int32.MinValue;

        /// <summary>
        /// When false, nodes tagged ContinuationAutomaticEnd are still kept and scored, but
        /// FindBestNode and UpdateScore never let them become their list's best node.
        /// </summary>
        internal bool IncludeAutoEndInSequence = true;

        #endregion

        #region Init and Clear

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static NodeGeneratorBase()
        {
            var temp = (Node.GenerateNodesAddArmiesType[])Enum.GetValues(typeof(Node.GenerateNodesAddArmiesType));
            allAddArmiesTypes = new Node.GenerateNodesAddArmiesType[temp.Length - 2];
            int index = 0;
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] != Node.GenerateNodesAddArmiesType.None && temp[i] != Node.GenerateNodesAddArmiesType.All)
                {
                    allAddArmiesTypes[index] = temp[i];
                    index++;
                }
            }

            var temp4 = (Node.GenerateNodesAttackType[])Enum.GetValues(typeof(Node.GenerateNodesAttackType));
            allAttackTypes = new Node.GenerateNodesAttackType[temp4.Length - 2];
            index = 0;
            for (int i4 = 0; i4 < temp4.Length; i4++)
            {
                if (temp4[i4] != Node.GenerateNodesAttackType.None && temp4[i4] != Node.GenerateNodesAttackType.All)
                {
                    allAttackTypes[index] = temp4[i4];
                    index++;
                }
            }

            var temp5 = (Node.GenerateNodesMoveType[])Enum.GetValues(typeof(Node.GenerateNodesMoveType));
            allMoveTypes = new Node.GenerateNodesMoveType[temp5.Length - 2];
            index = 0;
            for (int i5 = 0; i5 < temp5.Length; i5++)
                if (temp5[i5] != Node.GenerateNodesMoveType.None && temp5[i5] != Node.GenerateNodesMoveType.All)
                {
                    allMoveTypes[index] = temp5[i5];
                    index++;
                }
        }

        /// <summary>
        /// Stores the calculators and builds CombinedCalc over the same three instances. Biases may
        /// be null; biasEvaluations exists only when it is not. The per-type counters get one slot
        /// per declared MoveType name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal NodeGeneratorBase(ResultsAnalyzer analyzer, AttackInfluence.Calculator attackInfluenceCalc, MoveInfluence.Calculator moveInfluenceCalc, CardChance.Calculator cardChanceCalc, float battleBiasFactor, float[] biases)
        {
            this.Analyzer = analyzer;
            this.CombinedCalc = new Combined.DefaultCalculator(attackInfluenceCalc, moveInfluenceCalc, cardChanceCalc);
            this.MoveInfluenceCalc = moveInfluenceCalc;
            this.AttackInfluenceCalc = attackInfluenceCalc;
            this.CardChanceCalc = cardChanceCalc;
            this.battleBiasFactor = battleBiasFactor;
            this.Biases = biases;
            if (this.Biases != null)
            {
                this.biasEvaluations = new BiasEvaluation[this.Biases.Length];
                for (int i = 0; i < this.Biases.Length; i++)
                    this.biasEvaluations[i] = new BiasEvaluation();
            }

            // AllTerritories is declared read-only but built as a FastArrayList_Int32;
            // InitAtStartCalculateBestMove casts it back to refill it, so it must keep this
            // concrete type.
            this.AllTerritories = new FastArrayList_Int32(50, 63, false);
            this.CurrentPlayerTerritories = new FastArrayList_Int32(50, 63, false);
            this.AttackSources = new FastArrayList_Int32(50, 63, false);
            this.AttackDestinations = new FastArrayList_Int32(50, 63, false);
            this.MoveSources = new FastArrayList_Int32(50, 63, false);
            this.MoveDestinations = new FastArrayList_Int32(50, 63, false);
            this.blockedMoves = new SourceDestCombiCache();
            this.endTurnTerritories = new FastArrayList_Int32(10, 63, false);
            this.endTurnCards = new FastArrayList_Int32(10, 63, false);
            this.AddArmiesTerritories = new FastArrayList_Int32(50, 63, false);
            this.exchangeCards = new FastArrayList_Int32(50, 63, false);
            this.MoveTypeCountsHistory = new int[Enum.GetValues(typeof(MoveType)).Length];
            this.MoveTypeCountsTree = new int[Enum.GetValues(typeof(MoveType)).Length];
        }

        /// <summary>
        /// Returns the cached list of territories whose Player is Int32.MinValue, rebuilding it
        /// only when _terr_Empty is not set. The returned instance is the shared field, so callers
        /// see it refilled after the flags are reset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal FastArrayList_Int32 GetEmptyTerritories()
        {
            if ((this.membersUpToDate & MembersUpToDateType._terr_Empty) != MembersUpToDateType._terr_Empty)
            {
                this.emptyTerritories = this.CalcEmptyTerritories();
                this.membersUpToDate |= MembersUpToDateType._terr_Empty;
            }
            return emptyTerritories;
        }

        /// <summary>
        /// Walks from the given node to the root through OwnerList.ParentNode, so the list runs
        /// from the given move back to the first move. Example: B sits in a list whose ParentNode
        /// is A, and A in a list whose ParentNode is null; passing B gives [B.Move, A.Move]. A null
        /// node gives an empty list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ArrayList GetMoveSequence(TechniqNode nodeTechniqBase)
        {
            ArrayList returnValue = new ArrayList();
            while (nodeTechniqBase != null)
            {
                returnValue.Add(nodeTechniqBase.Move);
                nodeTechniqBase = nodeTechniqBase.OwnerList.ParentNode;
            }
            return returnValue;
        }

        /// <summary>
        /// Refills emptyTerritories in place and returns that same instance, so the assignment in
        /// GetEmptyTerritories keeps the same list object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FastArrayList_Int32 CalcEmptyTerritories()
        {
            this.emptyTerritories.Clear();
            for (int i = 0; i < this.TerritoriesCount; i++)
                if (this.Territories[i].Player == Int32.MinValue) this.emptyTerritories.Add(i);
            return emptyTerritories;
        }

        /// <summary>
        /// Greedy estimate of the armies needed to take up to cardsMaxToConq territories around
        /// dest. With inclDest it starts with the cost of dest itself from srcOrigin. For attack
        /// types the territories on the influence path back to src are marked taken. Each round
        /// then picks the cheapest unmarked neighbour of dest whose cost fits the armies left, adds
        /// it and spends one card. Example: neighbour costs 3, 5, 9, two cards, maxArmies 10: pick
        /// 3 (7 left), then 5 (2 left), total 8; the 9 is marked too dear in round two.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcArmiesReqForConqCards_ExclStart(int src, int srcOrigin, int dest, bool inclDest, int cardsMaxToConq, int maxArmies, MoveType moveType)
        {
            int returnValue = 0;
            int attacker = this.Territories[src].Player;
            int defender = this.Territories[dest].Player;
            this.chainTerritories.Clear();
            if (inclDest)
            {
                returnValue += this.CalcArmiesReqToConquer(srcOrigin, dest, attacker);
                this.chainTerritories.Add(dest);
            }
            switch (moveType)
            {
                case MoveType.StartOneAttack:
                case MoveType.AttackCont:
                {
                    // Follows Previous links from dest toward src; the loop ends only when a link
                    // equals src, so the influence table must hold a path from src to dest. Only
                    // intermediate territories are marked, not src itself.
                    AttackInfluenceEntry influence2 = this.AttackInfluenceCalc.
                        Influences[src, dest];
                    int parent = influence2.Previous;
                    while (parent != src)
                    {
                        this.chainTerritories.Add(parent);
                        parent = this.AttackInfluenceCalc.
                            Influences[src, parent].Previous;
                    }
                    break;
                }
                case MoveType.MoveArmies:
                case MoveType.AddArmies_Conquer1Cons1Inv:
                    break;
                default:
                    throw new Exception("CalcArmiesReqForConqCards_ExclStart error");
            }
            // Only direct neighbours of dest are considered; this estimate does not extend the
            // chain past them.
            FastArrayList_Int32_ReadOnly destNeighbors = this.Territories[dest].Neighbors; int[] destNeighborsArray = destNeighbors.Array; int destNeighborsCount = destNeighbors.Count;

            int cardsLeft = cardsMaxToConq; int maxArmiesLeft = maxArmies;
            bool finished = false;
            while (!finished && cardsLeft > 0)
            {
                int minNeighbor = Int32.MinValue;
                int minNeighborValue = Int32.MaxValue;
                for (int i = 0; i < destNeighborsCount; i++)
                {
                    int neighbor = destNeighborsArray[i];
                    if (!this.chainTerritories.Contains(neighbor))
                    {
                        // Costs are measured from dest, so road losses on the dest-to-neighbour
                        // link are included.
                        int d = this.CalcArmiesReqToConquer(dest, neighbor, attacker);
                        // Neighbours dearer than the armies left are marked so later rounds skip
                        // them; since maxArmiesLeft only shrinks, they could never fit again.
                        if (d > maxArmiesLeft)
                        {
                            this.chainTerritories.Add(neighbor);
                        }
                        else if (d < minNeighborValue)
                        {
                            minNeighbor = neighbor;
                            minNeighborValue = d;
                        }
                    }
                }
                // No affordable neighbour remains, so the loop ends before the cards run out.
                if (minNeighbor == Int32.MinValue) finished = true;
                else
                {
                    this.chainTerritories.Add(minNeighbor);
                    returnValue += minNeighborValue;
                    cardsLeft--; maxArmiesLeft -= minNeighborValue;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Estimates the armies needed to take dest (when inclDest) and then the connected chain
        /// beyond it. dest is always marked first so the walk never returns to it. exclAllNotUs on
        /// an attack marks the attack path, and exclAllNotAttacked on a move marks the move path,
        /// so the walk does not cost territories already passed. The depth-first walk then starts
        /// at dest with maxArmies as its stopping threshold.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcArmiesReqForChain_ExclStart(int src, int srcOrigin, int dest, bool inclDest, int maxArmies, int onlyContinent, bool exclAllNotAttacked, bool exclAllNotUs, MoveType moveType)
        {
            this.chainTerritories.Clear();
            int attacker = this.Territories[src].Player;
            int returnValue = 0;
            if (inclDest)
            {
                returnValue += this.CalcArmiesReqToConquer(srcOrigin, dest, attacker);
                this.chainTerritories.Add(dest);
            }
            else this.chainTerritories.Add(dest);
            switch (moveType)
            {
                case MoveType.StartOneAttack:
                case MoveType.AttackCont:
                    if (exclAllNotUs)
                    {
                        AttackInfluenceEntry influence2 = this.AttackInfluenceCalc.Influences[src, dest]; int parent2 = influence2.Previous;
                        while (parent2 != src)
                        {
                            this.chainTerritories.Add(parent2);
                            parent2 = this.AttackInfluenceCalc.Influences[src, parent2].Previous;
                        }
                    }
                    break;
                case MoveType.MoveArmies:
                    if (exclAllNotAttacked)
                    {
                        MoveInfluenceEntry move = this.MoveInfluenceCalc.
                            Influences[src, dest];
                        int parent = move.Previous;
                        while (parent != src)
                        {
                            chainTerritories.Add(parent);
                            parent = this.MoveInfluenceCalc.
                                Influences[src, parent].Previous;
                        }
                    }
                    break;
                case MoveType.AddArmies_Conquer1Cons1Inv:
                    break;
                default:
                    throw new Exception("CalcArmiesReqForChain_ExclStart error");
            }
            this.CalcArmiesReqForChain(dest, attacker, ref returnValue, maxArmies, onlyContinent, exclAllNotAttacked, exclAllNotUs);
            return returnValue;
        }

        /// <summary>
        /// Depth-first walk from src. Each valid neighbour has its conquest cost added and is
        /// marked, and the walk goes deeper from it only while the running total is below
        /// criticalArmies. The check gates only recursion, so later siblings are still added once
        /// the total passes the limit. Example: criticalArmies 10, total 8, next neighbour costs 4:
        /// total becomes 12, no descent from it, yet the remaining neighbours of src are still
        /// costed. Callers cap the result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcArmiesReqForChain(int src, int attacker, ref int armies, int criticalArmies, int onlyContinent, bool exclAllNotAttacked, bool exclAllNotUs)
        {
            FastArrayList_Int32_ReadOnly srcNeighbors = this.Territories[src].Neighbors; int[] srcNeighborsArray = srcNeighbors.Array; int srcNeighborsCount = srcNeighbors.Count;
            for (int i = 0; i < srcNeighborsCount; i++)
            {
                int neightbor = srcNeighborsArray[i];
                bool validTerr = this.IsValidChainTerritory(src, neightbor, attacker, onlyContinent, exclAllNotAttacked, exclAllNotUs);
                if (validTerr)
                {
                    armies = armies + this.CalcArmiesReqToConquer(src, neightbor, attacker);
                    this.chainTerritories.Add(neightbor);
                    if (armies < criticalArmies)
                        this.CalcArmiesReqForChain(neightbor, attacker, ref armies, criticalArmies, onlyContinent, exclAllNotAttacked, exclAllNotUs);
                }
            }
        }

        /// <summary>
        /// A territory joins the chain only once and, when onlyContinent is not Int32.MinValue,
        /// only inside that continent. Unowned territories (Player Int32.MinValue) qualify only
        /// with exclAllNotAttacked, territories of another player only with exclAllNotUs, and the
        /// attacker's own territories never.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsValidChainTerritory(int src, int terr, int attacker, int onlyContinent, bool exclAllNotAttacked, bool exclAllNotUs)
        {
            if (this.chainTerritories.Contains(terr)) return false;
            if (onlyContinent != Int32.MinValue && this.Territories[terr].Continent != onlyContinent) return false;
            int owner = this.Territories[terr].Player;
            if (exclAllNotAttacked && owner == Int32.MinValue) return true;
            if (exclAllNotUs && owner != Int32.MinValue && owner != attacker) return true;
            return false;
        }

        /// <summary>
        /// Cost is 1 for an unowned territory, 0 for one the attacker owns, and 1 plus its armies
        /// for an enemy one; road losses from srcOrigin are added unless srcOrigin is dest or
        /// Int32.MinValue. Example: enemy territory with 3 armies behind a road loss of 2 costs 6;
        /// an own territory behind the same road costs 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcArmiesReqToConquer(int srcOrigin, int dest, int attacker)
        {
            int returnValue = 0;
            int defenderArmies = 0; int srcArmiesLost = 0;

            int defender = this.Territories[dest].Player;
            if (srcOrigin != dest && srcOrigin != Int32.MinValue) srcArmiesLost = this.armiesLostOnRoad[srcOrigin, dest];

            if (defender == Int32.MinValue) returnValue = 1;
            else if (defender == attacker) returnValue = 0;
            else
            {
                returnValue = 1;
                defenderArmies = this.Territories[dest].Armies;
            }

            int d = returnValue + defenderArmies + srcArmiesLost;
            return d;
        }
        #endregion

        #region General_Info
        /// <summary>
        /// Seeds connectedTerritories with every territory of each continent the attacker holds,
        /// then floods outward through neighbours owned by the attacker. The loop count is taken
        /// before the flood, so only seeds start it; the recursion covers everything reached from
        /// them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillConnectedTerritories(int attacker)
        {
            this.connectedTerritories.Clear();
            FastArrayList_Int32_ReadOnly atckrContinents = this.Players[attacker].Continents; int[] atckrContinentsArray = atckrContinents.Array; int atckrContinentsCount = atckrContinents.Count;
            for (int i = 0; i < atckrContinentsCount; i++)
            {
                int continent = atckrContinentsArray[i];
                this.connectedTerritories.Add(this.Continents[continent].Territories);

            }
            FastArrayList_Int32_ReadOnly atckTerrs = this.connectedTerritories; int[] atckTerrsArray = atckTerrs.Array; int atckTerrsCount = atckTerrs.Count;
            for (int i = 0; i < atckTerrsCount; i++)
            {
                int atckTerr = atckTerrsArray[i];
                this.FillConnectedTerritories(attacker, atckTerr);
            }
        }

        /// <summary>
        /// Recursive flood step: adds each not-yet-listed neighbour owned by attacker and continues
        /// from it. Recursion depth can reach the number of attacker territories.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillConnectedTerritories(int attacker, int atckTerr)
        {
            FastArrayList_Int32_ReadOnly neighbors = this.Territories[atckTerr].Neighbors; int[] neighborsArray = neighbors.Array; int neighborsCount = neighbors.Count;
            for (int i = 0; i < neighborsCount; i++)
            {
                int neighbor = neighborsArray[i];
                if (!this.connectedTerritories.Contains(neighbor) && this.Territories[neighbor].Player == attacker)
                {
                    this.connectedTerritories.Add(neighbor);
                    this.FillConnectedTerritories(attacker, neighbor);
                }
            }
        }
        #endregion

        #region NodesGeneration_General
        /// <summary>
        /// A move counts as backward when tagged Reverted, or when it carries both
        /// AttackerOrContAttWasDefeatedInTurn and MoveEnded_AttackerWon; everything else is
        /// forward. Execute, undo and history replay all use this to choose which pair to block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsForwardMove(MoveBase mb)
        {
            if (((int)mb.Tags & (int)MoveTagsType.Reverted) == (int)MoveTagsType.Reverted) return false;
            if (((int)mb.Tags & (int)MoveTagsType.AttackerOrContAttWasDefeatedInTurn) == (int)MoveTagsType.AttackerOrContAttWasDefeatedInTurn && ((int)mb.Tags & (int)MoveTagsType.MoveEnded_AttackerWon) == (int)MoveTagsType.MoveEnded_AttackerWon) return false;
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillCommonNeighbors(int src, int dest)
        {
            this.commonNeighbors.Clear();
            this.commonNeighbors.Add_Common(this.Territories[src].Neighbors, this.Territories[dest].Neighbors);
        }
        /// <summary>
        /// For every territory adjacent to both src and dest, adds or removes the pair (dest, that
        /// territory) in blockedMoves. After a move from A to B, armies in B are thus barred from
        /// continuing to territories A also touches. Execute calls this with isAdd true and undo
        /// with false for the same pair, so the two stay balanced.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateBlockedMoves(int src, int dest, bool isAdd)
        {
            this.FillCommonNeighbors(src, dest);
            int[] temp = this.commonNeighbors.Array; int tempC = this.commonNeighbors.Count;
            if (isAdd)
            {
                for (int i = 0; i < tempC; i++)
                    this.blockedMoves.Add(dest, temp[i]);
            }
            else
            {
                for (int i = 0; i < tempC; i++)
                    this.blockedMoves.Remove(dest, temp[i]);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateMovedFromCount(int terr, bool isAdd)
        {
            if (isAdd) movedFromCount[terr]++;
            else movedFromCount[terr]--;
        }

        /// <summary>
        /// Counts ancestors of the given move type, starting at the parent of the current list and
        /// stopping at the first other type or at the root. Example: a path of one attack then two
        /// MoveArmies moves down to the current level gives 2 for MoveArmies and 0 for the attack
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int CountConsecutiveMoves(MoveType moveType)
        {
            int returnValue = 0;
            TechniqNode temp = this.CurrentNodes.ParentNode;
            while (temp != null && temp.Move.Type == moveType)
            {
                returnValue++;
                temp = temp.OwnerList.ParentNode;
            }
            return returnValue;
        }

        /// <summary>
        /// Adds each territory's free capacity, the per-territory limit minus its armies floored at
        /// 0, stopping as soon as the target is met, so the result may be below the list's full
        /// capacity. The limit is PlacingArmiesMaxPerTerritory while placing armies, else
        /// ArmiesMaxPerTerritory. Example: limit 10, armies 4, 12 and 7, target 8: 6, then 0, then
        /// 3, returns 9.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int CalcArmiesPlaceable(FastArrayList_Int32_ReadOnly terrs, int targetArmiesToPlace)
        {
            int maxArmiesToPlaceOnTerr = this.gameState.GameStatus == GameStatusType.PlacingArmies ? this.gameState.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory : this.gameState.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory;
            int returnValue = 0;
            int terrsCount = terrs.Count;
            for (int i = 0; i < terrsCount; i++)
            {
                int temp = maxArmiesToPlaceOnTerr - this.Territories[terrs[i]].Armies;
                if (temp < 0) temp = 0;
                returnValue += temp;
                if (returnValue >= targetArmiesToPlace) break;
            }
            return returnValue;
        }

        /// <summary>
        /// Grows terrs with neighbours in the same territory cluster until their free capacity
        /// reaches the target, returning true once it does and false when a whole pass adds no
        /// capacity. Each pass takes the list count at its start, so territories added during a
        /// pass are expanded in the next one. terrs is changed in place in both outcomes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool ExtendTerritoriesForPlacing(FastArrayList_Int32 terrs, int targetArmiesToPlace)
        {
            int[] cP = this.CombinedCalc.GetTerritoryClusters();
            int maxArmiesToPlaceOnTerr = this.gameState.GameStatus == GameStatusType.PlacingArmies ? this.gameState.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory : this.gameState.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory;
            int armiesLeft = Int32.MinValue;
            int armiesPlaceable = this.CalcArmiesPlaceable(terrs, targetArmiesToPlace);
            if (armiesPlaceable >= targetArmiesToPlace) return true;

            while (true)
            {
                armiesLeft = armiesPlaceable;
                int[] terrsArray = terrs.Array; int terrsCount = terrs.Count;
                for (int i = 0; i < terrsCount; i++)
                {
                    int src = terrsArray[i];
                    FastArrayList_Int32_ReadOnly neighbors = this.Territories[src].Neighbors; int[] neighborsArray = neighbors.Array; int neighborsCount = neighbors.Count;
                    for (int j = 0; j < neighborsCount; j++)
                    {
                        int dest = neighborsArray[j];
                        // Only neighbours whose entry in the GetTerritoryClusters array equals the
                        // source's entry, and that are not already listed, are taken.
                        if (cP[src] == cP[dest] && !terrs.Contains(dest))
                        {
                            terrs.Add(dest);
                            int temp = maxArmiesToPlaceOnTerr - this.Territories[dest].Armies;
                            armiesPlaceable += temp;
                            if (armiesPlaceable >= targetArmiesToPlace) return true;
                        }
                    }
                }
                // armiesLeft holds the capacity at the pass start; an unchanged total means the
                // pass added nothing, so the loop stops.
                if (armiesLeft == armiesPlaceable) break;
            }
            return false;
        }

        /// <summary>
        /// Reports true once the timer passed to InitAtStartCalculateBestMove shows negative
        /// milliseconds remaining; without a timer, time never runs out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsTimeUp()
        {
            if (this.timeRemaining != null)
            {
                bool r = this.timeRemaining.MilliSecondsRemaining < 0;
                return r;
            }
            return false;
        }

        /// <summary>
        /// Resets every generation request to its neutral value: lists emptied, type masks None,
        /// road filters Int32.MinValue and moveRoadCondition Int32.MaxValue, which matches neither
        /// filter case. Needed before a fresh set of requests because the Set methods only
        /// accumulate.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ClearGenerationSettings()
        {
            this.AttackSources.Clear(); this.AttackDestinations.Clear(); this.AttackRoadRequired = Int32.MinValue;
            this.MoveRoadRequired = Int32.MinValue; this.moveRoadCondition = Int32.MaxValue; this.MoveDestinations.Clear(); this.MoveSources.Clear();
            this.endTurnTerritories.Clear(); this.endTurnCards.Clear(); this.AddArmiesTerritories.Clear(); this.exchangeCards.Clear();
            this.GenAddArmiesType = Node.GenerateNodesAddArmiesType.None; this.GenAttackType = Node.GenerateNodesAttackType.None; this.GenAttackProps = Node.GenerateNodes_Props_AttackType.None;
            this.GenMoveType = Node.GenerateNodesMoveType.None;
            this.GenResourceType = ResourceType.None;
            this.endTurnSpecialType = EndTurnSpecialType.None; this.genEndTurnSpecialType = Node.GenerateNodesEndTurnSpecialType.None; this.exchangeResourceType = ResourceType.None;
            this.GenMoveTypes = MoveType.None;
        }

        /// <summary>
        /// Clears the bit and the stored settings of one move kind. StartOneAttack and AttackCont
        /// share the attack settings, which SetAttack files under AttackCont; Pass and
        /// ChangeRouteToAtcked store only their bit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ClearGenerationSettings(MoveType mt)
        {
            this.GenMoveTypes &= ~mt;
            switch (mt)
            {
                case MoveType.StartOneAttack:
                case MoveType.AttackCont:
                    this.AttackSources.Clear(); this.AttackDestinations.Clear(); this.AttackRoadRequired = Int32.MinValue;
                    this.GenAttackType = Node.GenerateNodesAttackType.None; this.GenAttackProps = Node.GenerateNodes_Props_AttackType.None;
                    break;
                case MoveType.MoveArmies:
                    this.MoveSources.Clear(); this.MoveDestinations.Clear(); this.MoveRoadRequired = Int32.MinValue; this.moveRoadCondition = Int32.MaxValue;
                    this.GenMoveType = Node.GenerateNodesMoveType.None;
                    break;
                case MoveType.AddArmies_Conquer1Cons1Inv:
                    this.AddArmiesTerritories.Clear(); this.GenAddArmiesType = Node.GenerateNodesAddArmiesType.None;
                    break;
                case MoveType.AddResources:
                    this.GenResourceType = ResourceType.None;
                    break;
                case MoveType.ExchangeCards:
                    this.exchangeCards.Clear();
                    this.exchangeResourceType = ResourceType.None;
                    break;
                case MoveType.Pass:
                    break;
                case MoveType.EndTurn:
                    this.endTurnTerritories.Clear(); this.endTurnCards.Clear();
                    this.endTurnSpecialType = EndTurnSpecialType.None; this.genEndTurnSpecialType = Node.GenerateNodesEndTurnSpecialType.None;
                    break;
                case MoveType.ChangeRouteToAtcked:
                    break;
            }
        }
        #endregion

        #region NodesGeneration_Move

        /// <summary>
        /// Requests add-armies nodes. Territories are merged and type flags ORed into what is
        /// already set, so repeated calls widen the request.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetAddArmies(Node.GenerateNodesAddArmiesType bonusArmies, FastArrayList_Int32_ReadOnly terrs)
        {
            this.GenMoveTypes |= MoveType.AddArmies_Conquer1Cons1Inv;
            this.AddArmiesTerritories.Merge(terrs);
            this.GenAddArmiesType |= bonusArmies;
        }

        /// <summary>
        /// Requests attack nodes under the AttackCont bit. Sources and destinations accumulate, but
        /// the value passed as cardsMaxPerTurn overwrites AttackRoadRequired, which GenerateAttacks
        /// matches against road ids on each path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetAttack(Node.GenerateNodesAttackType attackType, Node.GenerateNodes_Props_AttackType props, FastArrayList_Int32_ReadOnly srcs, FastArrayList_Int32_ReadOnly dests, int cardsMaxPerTurn)
        {
            this.GenMoveTypes |= MoveType.AttackCont;
            this.AttackSources.Merge(srcs);
            this.AttackDestinations.Merge(dests);
            this.AttackRoadRequired = cardsMaxPerTurn;
            this.GenAttackType |= attackType;
            this.GenAttackProps |= props;
        }

        /// <summary>
        /// Requests army moves. Lists accumulate, while the road id and moveUntilDefNo, stored as
        /// moveRoadCondition, are replaced; GenerateMoves reads condition 1 as the
        /// connecting-territories filter and 2 as the per-pair road filter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetMoveArmies(Node.GenerateNodesMoveType moveArmiesType, FastArrayList_Int32_ReadOnly bounceSrcs, FastArrayList_Int32_ReadOnly bounceDests, int cardsMaxPerTurn, int moveUntilDefNo)
        {
            this.GenMoveTypes |= MoveType.MoveArmies;
            this.MoveSources.Merge(bounceSrcs);
            this.MoveDestinations.Merge(bounceDests);
            this.MoveRoadRequired = cardsMaxPerTurn;
            this.moveRoadCondition = moveUntilDefNo;
            this.GenMoveType |= moveArmiesType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetChangeRoute()
        {
            this.GenMoveTypes |= MoveType.ChangeRouteToAtcked;
        }

        /// <summary>
        /// Requests end-turn nodes: territories and cards accumulate, both special types are ORed
        /// in, and cardsToAdd replaces the previous value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetEndTurn(FastArrayList_Int32_ReadOnly terrs, FastArrayList_Int32_ReadOnly cards, EndTurnSpecialType specialType, Node.GenerateNodesEndTurnSpecialType genNodesSpecialType, int cardsToAdd)
        {
            this.GenMoveTypes |= MoveType.EndTurn;
            this.endTurnTerritories.Merge(terrs);
            this.endTurnCards.Merge(cards);
            this.endTurnSpecialType |= specialType;
            this.genEndTurnSpecialType |= genNodesSpecialType;
            this.endTurnCardsToAdd = cardsToAdd;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetAddResources(ResourceType resourceType)
        {
            this.GenMoveTypes |= MoveType.AddResources;
            this.GenResourceType |= resourceType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetPass()
        {
            this.GenMoveTypes |= MoveType.Pass;
        }

        /// <summary>
        /// Requests card exchange nodes; cards accumulate and the resource type is replaced.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetExchangeCards(ResourceType resourceType, FastArrayList_Int32_ReadOnly cards)
        {
            this.GenMoveTypes |= MoveType.ExchangeCards;
            this.exchangeResourceType = resourceType;
            this.exchangeCards.Merge(cards);
        }

        /// <summary>
        /// Sums the positive army figures of every other player at dest and subtracts the armies on
        /// dest. Example: opponents at 5 and 3 with dest holding 4 gives 4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcEnemyArmiesSurplus(int dest)
        {
            if (this.PlayerTerritoryArmies == null) this.PlayerTerritoryArmies = this.CombinedCalc.GetPlayerTerritoryArmies();
            int returnValue = 0;
            for (int i = 0; i < this.PlayersCount; i++)
                if (i != this.CurrentPlayer && this.PlayerTerritoryArmies[i, dest] > 0) returnValue += this.PlayerTerritoryArmies[i, dest];
            return returnValue - this.Territories[dest].Armies;
        }

        /// <summary>
        /// Largest army figure any other player has at dest, with dest's current armies taken off
        /// the owner's figure; never below 0 because the maximum starts at 0. Example: owner figure
        /// 7 with 4 armies on dest counts 3, so another player at 5 wins with 5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CalcMaxEnemyArmies(int dest)
        {
            if (this.PlayerTerritoryArmies == null) this.PlayerTerritoryArmies = this.CombinedCalc.GetPlayerTerritoryArmies();
            int returnValue = 0;
            int owner = this.Territories[dest].Player;
            for (int i = 0; i < this.PlayersCount; i++)
            {
                if (i != this.CurrentPlayer)
                {
                    int arms = this.PlayerTerritoryArmies[i, dest];
                    if (i == owner) arms -= this.Territories[dest].Armies;
                    if (arms > returnValue) returnValue = arms;
                }
            }
            return returnValue;
        }
        #endregion

        #region MoveExecution

        /// <summary>
        /// Unbiased road and battle outcome for attackerArmies sent from the attacker territory to
        /// the defender territory; virtual so a subclass can replace it. The two flags are false
        /// and the bias inputs zero, unlike the biased calls in GenerateAttackWithBiases.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void CalcAttack(int attacker, int attackerArmies, out int attackerArmiesLeft, out int defenderArmiesLeft, int defender, out int _attackerArmiesLost, out int _defenderArmiesLost)
        {
            this.gameState.AttackCalculation_Road_Battle(attacker, attackerArmies, out attackerArmiesLeft, out defenderArmiesLeft, defender, out _attackerArmiesLost, out _defenderArmiesLost, false, false, 0, 0, 0);
        }

        /// <summary>
        /// Turns the current MoveParameters into a child node. A move whose hash is already in this
        /// list's GeneratedMoves is skipped before any work. Otherwise the move is created, applied
        /// to gameState, kept only when the resulting state hash is new, then analyzed and scored
        /// while still applied, and finally undone. Undo runs for discarded nodes too, so gameState
        /// ends as it began.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddNode(MoveType moveType)
        {
            bool DEBUG = true;
            int hashCode = MoveAI.CalcHashCode(moveType, this.MoveParameters);
            if (DEBUG && this.CurrentNodes.GeneratedMoves.ContainsKey(hashCode)) return;
            TechniqNode newTechniqNode = TechniqNode.Create(this.CurrentNodes);
            this.gameState.Create_Move(moveType, this.MoveParameters, newTechniqNode.Move, hashCode);

            // Continent count before the move; compared after execution to tag moves that raise
            // the moving player's number of continents.
            int continentsOccupiedBeforeMove = this.Players[newTechniqNode.Move.Player].Continents.Count;

            this.SetNodeDepth(newTechniqNode); this.ExecuteNodeMove(newTechniqNode);

            // Same position already reached by another move: remember this move hash in the list
            // so it is rejected early next time, and return the node to its cache. The node budget
            // is not spent.
            if (DEBUG && this.ExecutedStateHashes.ContainsKey(this.gameState.HashCode))
            {
                this.CurrentNodes.GeneratedMoves.Add(hashCode, null);
                newTechniqNode.ReturnToCache();
            }
            else
            {
                if (DEBUG) this.ExecutedStateHashes.Add(this.gameState.HashCode, null);
                this.CurrentNodes.Add(newTechniqNode);
                if (!DEBUG) this.CurrentNodes.GeneratedMoves.Remove(hashCode);
                this.NodesBudget--;
                // Nodes made while territories are being chosen are kept but invalidated.
                if (this.gameState.GameStatus == GameStatusType.ChoosingTerritories)
                    newTechniqNode.Invalidate();

                if (continentsOccupiedBeforeMove < this.Players[newTechniqNode.Move.Player].Continents.Count) newTechniqNode.Move.Tags = newTechniqNode.Move.Tags | MoveTagsType.ContinentsOccupiedIncreased;
                // AnalyzeResults must precede UpdateScore, which reads the player scores held in
                // Results.
                this.AnalyzeResults(newTechniqNode);
                this.UpdateScore(newTechniqNode);
            }
            this.UndoNodeMove(newTechniqNode);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void SetNodeDepth(TechniqNode nodeTechniqBase)
        {
            nodeTechniqBase.CreationDepth = this.Depth;
            nodeTechniqBase.EvaluationDepth = this.Depth;
        }

        /// <summary>
        /// Returns the highest scoring node, or null if none qualifies. A later node must exceed
        /// the current best by more than Single.Epsilon, so ties keep the earliest. Nodes tagged
        /// ContinuationAutomaticEnd are skipped unless IncludeAutoEndInSequence is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal TechniqNode FindBestNode(TechniqNodeList nodeTechniqBase)
        {
            int count = nodeTechniqBase.Count; TechniqNode returnValue = null;
            for (int i = 0; i < count; i++)
            {
                TechniqNode temp = nodeTechniqBase[i];
                if (this.IncludeAutoEndInSequence || (((int)temp.Move.Tags & (int)MoveTagsType.ContinuationAutomaticEnd) != (int)MoveTagsType.ContinuationAutomaticEnd))
                {
                    if (returnValue == null || temp.Score > returnValue.Score + Single.Epsilon)
                        returnValue = temp;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Makes the node its list's best and hands its results, PropagatedResults when present,
        /// else Results, to the parent node. The parent is re-scored only when that reference
        /// changes, which may make the parent the best of its own list and so carry the results
        /// further up; an unchanged reference stops the climb.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void SetBestNode(TechniqNode newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual)
        {
            newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.OwnerList.BestNode = newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual;

            if (newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.OwnerList.ParentNode != null)
            {
                NodeResults aux = (newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.PropagatedResults == null) ? newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.Results : newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.PropagatedResults;
                if (!ReferenceEquals(newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.OwnerList.ParentNode.PropagatedResults, aux))
                {
                    newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.OwnerList.ParentNode.PropagatedResults = aux;
                    this.UpdateScore(newTechniqsNode_BestCompleteSequence_Parent_ExcludeCurr_ThenInvalidateAllIfEqual.OwnerList.ParentNode);
                }
            }
        }

        /// <summary>
        /// Recomputes the score from PropagatedResults if present, else Results, for the moving
        /// player, plus ScoreBonus unless it is Single.MinValue. If the node is already its list's
        /// best, a rise re-propagates it and a drop or no change rescans the list. If not, it
        /// becomes best when the list has none or it beats the best by more than Single.Epsilon.
        /// Nodes excluded by IncludeAutoEndInSequence never become best this way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateScore(TechniqNode newTechniqNode)
        {
            float before = newTechniqNode.Score;
            if (newTechniqNode.PropagatedResults != null) newTechniqNode.Score = newTechniqNode.PropagatedResults.PlayerScores[newTechniqNode.Move.Player];
            else newTechniqNode.Score = newTechniqNode.Results.PlayerScores[newTechniqNode.Move.Player];
            if (newTechniqNode.ScoreBonus > Single.MinValue) newTechniqNode.Score += newTechniqNode.ScoreBonus;

            bool includeCurrInSeqAnal = this.IncludeAutoEndInSequence || (!(((int)newTechniqNode.Move.Tags & (int)MoveTagsType.ContinuationAutomaticEnd) == (int)MoveTagsType.ContinuationAutomaticEnd));
            if (ReferenceEquals(newTechniqNode.OwnerList.BestNode, newTechniqNode))
            {
                // Example: score moves from 2.0 to 2.5, so the node stays best and its new results
                // are pushed up; from 2.0 to 1.5, the list is searched again and a sibling may
                // take over.
                bool wasBetter = newTechniqNode.Score - before > Single.Epsilon;
                if (!includeCurrInSeqAnal) this.SetBestNode(this.FindBestNode(newTechniqNode.OwnerList));
                else
                {
                    if (wasBetter) this.SetBestNode(newTechniqNode);
                    else this.SetBestNode(this.FindBestNode(newTechniqNode.OwnerList));
                }
            }
            else
            {
                if (newTechniqNode.OwnerList.BestNode == null)
                {
                    if (!includeCurrInSeqAnal) return;
                    this.SetBestNode(newTechniqNode);
                }
                else
                {
                    if (newTechniqNode.Score > newTechniqNode.OwnerList.BestNode.Score + Single.Epsilon)
                    {
                        if (!includeCurrInSeqAnal) return;
                        this.SetBestNode(newTechniqNode);
                    }
                }
            }
        }

        /// <summary>
        /// Virtual hook; the default fills the node's Results using the NodeTree_PT_D0 score type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void AnalyzeResults(TechniqNode curTechniqNode)
        {
            this.Analyzer.Analyze(curTechniqNode.Results, Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.CalcScoreType.NodeTree_PT_D0);
        }
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateAll()
        {
            throw new Exception("All_Generate not implemented");
        }

        /// <summary>
        /// Runs the add-armies generator for each requested territory, in list order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateAddArmies()
        {
            if (((int)this.GenMoveTypes & (int)MoveType.AddArmies_Conquer1Cons1Inv) != (int)MoveType.AddArmies_Conquer1Cons1Inv) return;
            int numTerrs = this.AddArmiesTerritories.Count;
            for (int iTerrs = 0; iTerrs < numTerrs; iTerrs++)
            {
                int dest = this.AddArmiesTerritories[iTerrs];
                this.GenerateAddArmies(dest);
            }
        }

        /// <summary>
        /// Builds add-armies nodes for dest, one per requested sizing type. Fixed fractions use
        /// integer division: with 7 addable, Max 7, MaxDiv2 3, MaxDiv3 2, MaxDiv4 1 and MaxDiv8 0,
        /// which adds no node. Conquest types add dest's armies less one to the budget and subtract
        /// them from the need. Example: dest holds 4 (3 spare), 10 addable, chain cost 8: amount 5.
        /// Amounts are capped at the addable maximum and only positive ones become nodes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GenerateAddArmies(int dest)
        {
            int amount = 0;
            int maxArmiesToAdd = this.gameState.CalcArmiesMaxToAdd(dest, this.gameState.PlayerTurn.ArmiesToAdd);

            // Nothing can be added to dest, so no sizing type applies.
            if (maxArmiesToAdd == 0) return;

            for (int i = 0; i < allAddArmiesTypes.Length; i++)
            {
                Node.GenerateNodesAddArmiesType how = allAddArmiesTypes[i];
                if ((this.GenAddArmiesType & how) == how)
                {
                    int armiesAddedLeft;
                    switch (how)
                    {
                        case Node.GenerateNodesAddArmiesType.Max:
                            amount = maxArmiesToAdd; break;
                        case Node.GenerateNodesAddArmiesType.MaxDiv2:
                            amount = maxArmiesToAdd / 2; break;
                        case Node.GenerateNodesAddArmiesType.MaxDiv3:
                            amount = maxArmiesToAdd / 3; break;
                        case Node.GenerateNodesAddArmiesType.MaxDiv4:
                            amount = maxArmiesToAdd / 4; break;
                        case Node.GenerateNodesAddArmiesType.MaxDiv8:
                            amount = maxArmiesToAdd / 8; break;
                        case Node.GenerateNodesAddArmiesType.ConquerMaxCardsPerTurn:
                            armiesAddedLeft = this.Territories[dest].Armies - 1;
                            // dest serves as src, srcOrigin and dest, and inclDest is false, so
                            // only the territories around dest are costed.
                            amount = this.CalcArmiesReqForConqCards_ExclStart(dest, dest, dest, false, this.Rules.CardsMaxPerTurn, maxArmiesToAdd + armiesAddedLeft, MoveType.AddArmies_Conquer1Cons1Inv) - armiesAddedLeft;
                            break;
                        case Node.GenerateNodesAddArmiesType.ConquerEntireChain:
                            armiesAddedLeft = this.Territories[dest].Armies - 1;
                            amount = this.CalcArmiesReqForChain_ExclStart(dest, dest, dest, false, maxArmiesToAdd + armiesAddedLeft, Int32.MinValue, false, true, MoveType.AddArmies_Conquer1Cons1Inv) - armiesAddedLeft;
                            break;
                        case Node.GenerateNodesAddArmiesType.ConquerOccupyEntireChain:
                            armiesAddedLeft = this.Territories[dest].Armies - 1;
                            amount = this.CalcArmiesReqForChain_ExclStart(dest, dest, dest, false, maxArmiesToAdd + armiesAddedLeft, Int32.MinValue, true, true, MoveType.AddArmies_Conquer1Cons1Inv) - armiesAddedLeft;
                            break;
                        case Node.GenerateNodesAddArmiesType.ConquerOccupyEntireChain_LimitContinent:
                            armiesAddedLeft = this.Territories[dest].Armies - 1;
                            amount = this.CalcArmiesReqForChain_ExclStart(dest, dest, dest, false, maxArmiesToAdd + armiesAddedLeft, this.Territories[dest].Continent, true, true, MoveType.AddArmies_Conquer1Cons1Inv) - armiesAddedLeft;
                            break;
                    }
                    if (amount > maxArmiesToAdd) amount = maxArmiesToAdd;
                    if (amount > 0)
                    {
                        // Add-armies parameters are the territory and the amount.
                        this.MoveParameters.Clear(); this.MoveParameters.Add(dest, amount);
                        this.AddNode(MoveType.AddArmies_Conquer1Cons1Inv);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs every requested source with every requested destination. Sources holding one army,
        /// destinations that are unowned or the current player's, and pairs whose
        /// GetAttackArmiesMax entry is below 1 are skipped. Biased generation applies only at depth
        /// 0, with biases given, and when the battle or road rule is not DefMinOneRemains.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateAttacks()
        {
            if (((int)this.GenMoveTypes & (int)MoveType.AttackCont) != (int)MoveType.AttackCont) return;
            int[,] cP = this.CombinedCalc.GetAttackArmiesMax();
            bool sett_KD1vKD1OnWin = this.Depth == 0 && this.Biases != null && (!this.BattleDefMinOneRemains || !this.RoadDefMinOneRemains);

            int numSrcs = this.AttackSources.Count;
            int numDests = this.AttackDestinations.Count;
            for (int iSrcs = 0; iSrcs < numSrcs; iSrcs++)
            {
                int src = this.AttackSources[iSrcs];
                if (this.Territories[src].Armies == 1) continue;

                for (int iDests = 0; iDests < numDests; iDests++)
                {
                    int dest = this.AttackDestinations[iDests];
                    if (this.Territories[dest].Player == Int32.MinValue || this.Territories[dest].Player == this.CurrentPlayer) continue;
                    int movementCost = cP[src, dest]; if (movementCost < 1) continue;
                    AttackInfluenceEntry step = this.AttackInfluenceCalc.Influences[src, dest];

                    // Road filter: collect the influence path from dest back to the entry whose
                    // Previous is Int32.MinValue, then keep the pair only if some consecutive pair
                    // on that path lists the required road among its roads used.
                    if (this.AttackRoadRequired != Int32.MinValue)
                    {
                        this.attackPath.Clear();
                        int parent = dest;
                        while (parent != Int32.MinValue)
                        {
                            this.attackPath.Add(parent);
                            parent = this.AttackInfluenceCalc.Influences[src, parent].Previous;
                        }

                        bool hasFoundPath = false;
                        for (int i = 0; i < this.attackPath.Count - 1 && !hasFoundPath; i++)
                        {
                            int src2 = this.attackPath[i];
                            int dest2 = this.attackPath[i + 1];
                            int[] roadsUsed = this.gameState.Terr_SourceDest_RoadsUsed[src2, dest2];
                            int numCostsForPath = roadsUsed.Length;
                            for (int j = 0; j < numCostsForPath; j++)
                                if (roadsUsed[j] == this.AttackRoadRequired) { hasFoundPath = true; break; }
                        }
                        if (!hasFoundPath) continue;
                    }

                    // step.Previous, the territory just before dest on the path, is the origin for
                    // road-loss lookups and for the battle calculation.
                    this.GenerateAttacks(src, step.Previous, dest, movementCost, sett_KD1vKD1OnWin);
                }
            }
        }

        /// <summary>
        /// Sizes one attack per requested type. The ceiling adds the road loss into dest to
        /// armiesMaxToMove. Example with dest at 3 armies and a road loss of 2: SofteningUp asks 4,
        /// Conquer1 asks 6. Each size is capped at the ceiling and, unless biased, must exceed the
        /// road loss so something arrives. Unbiased sizes are resolved with CalcAttack; a defender
        /// loss yields AttackCont_Conquer1Cons carrying that loss, otherwise AttackCont carrying
        /// the defender's remaining armies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GenerateAttacks(int src, int srcOriginal, int dest, int armiesMaxToMove, bool usingKD1vKD1)
        {
            int armiesAddedLeft = this.Territories[src].Armies - 1;
            int maxArmiesMaxToMove = armiesMaxToMove + this.armiesLostOnRoad[srcOriginal, dest];
            int armiesMaxToMoveSuggestion = 0;
            for (int i = 0; i < allAttackTypes.Length; i++)
            {
                Node.GenerateNodesAttackType how = allAttackTypes[i];
                if ((this.GenAttackType & how) == how)
                {
                    switch (how)
                    {
                        case Node.GenerateNodesAttackType.Max:
                            armiesMaxToMoveSuggestion = maxArmiesMaxToMove; break;
                        case Node.GenerateNodesAttackType.MaxDiv2:
                            armiesMaxToMoveSuggestion = maxArmiesMaxToMove / 2; break;
                        case Node.GenerateNodesAttackType.MaxDiv4:
                            armiesMaxToMoveSuggestion = maxArmiesMaxToMove / 4; break;
                        case Node.GenerateNodesAttackType.SofteningUp:
                            armiesMaxToMoveSuggestion = this.Territories[dest].Armies - 1 + this.armiesLostOnRoad[srcOriginal, dest];
                            break;
                        case Node.GenerateNodesAttackType.ConquerEntireChain:
                            armiesMaxToMoveSuggestion = this.CalcArmiesReqForChain_ExclStart(src, srcOriginal, dest, true, maxArmiesMaxToMove, Int32.MinValue, false, true, MoveType.AttackCont);
                            break;
                        case Node.GenerateNodesAttackType.ConquerMaxCardsPerTurn:
                            armiesMaxToMoveSuggestion = this.CalcArmiesReqForConqCards_ExclStart(src, srcOriginal, dest, true, this.Rules.CardsMaxPerTurn, maxArmiesMaxToMove, MoveType.AttackCont);
                            break;
                        case Node.GenerateNodesAttackType.ConquerOccupyEntireChain:
                            armiesMaxToMoveSuggestion = this.CalcArmiesReqForChain_ExclStart(src, srcOriginal, dest, true, maxArmiesMaxToMove, Int32.MinValue, true, true, MoveType.AttackCont);
                            break;
                        case Node.GenerateNodesAttackType.ConquerOccupyEntireChain_LimitContinent:
                            armiesMaxToMoveSuggestion = this.CalcArmiesReqForChain_ExclStart(src, srcOriginal, dest, true, maxArmiesMaxToMove, this.Territories[dest].Continent, true, true, MoveType.AttackCont);
                            break;
                        case Node.GenerateNodesAttackType.Conquer1:
                            armiesMaxToMoveSuggestion = this.Territories[dest].Armies + 1 + this.armiesLostOnRoad[srcOriginal, dest];
                            break;
                    }
                    if (armiesMaxToMoveSuggestion > maxArmiesMaxToMove) armiesMaxToMoveSuggestion = maxArmiesMaxToMove;
                    if (armiesMaxToMoveSuggestion > 0)
                    {
                        if (usingKD1vKD1 || armiesMaxToMoveSuggestion > this.armiesLostOnRoad[srcOriginal, dest])
                        {
                            if (usingKD1vKD1) this.GenerateAttackWithBiases(src, srcOriginal, dest, armiesMaxToMove, armiesMaxToMoveSuggestion);
                            else
                            {
                                this.CalcAttack(srcOriginal, armiesMaxToMoveSuggestion, out int attackerArmiesLeft, out int defenderArmiesLeft, dest, out _, out int defenderArmiesLost);

                                // Armies held back from the ceiling are subtracted from the
                                // source's spare armies. Example: 8 armies (7 spare), ceiling 9,
                                // attack with 6: 3 held back, 4 passed as armiesAddedSuggestion.
                                int attackerArmiesSuggestion = maxArmiesMaxToMove - armiesMaxToMoveSuggestion;
                                int armiesAddedSuggestion = armiesAddedLeft - attackerArmiesSuggestion;

                                bool isConq1CCMutationAllowed = (this.GenAttackProps & Node.GenerateNodes_Props_AttackType.AllowCardMutations) == Node.GenerateNodes_Props_AttackType.AllowCardMutations;
                                if (defenderArmiesLost > 0)
                                {
                                    // Parameters: source, destination, armies added, attacker
                                    // armies left, defender figure, and the card-mutation flag as
                                    // 0 or 1.
                                    this.MoveParameters.Clear(); this.MoveParameters.Add(src, dest, armiesAddedSuggestion, attackerArmiesLeft, defenderArmiesLost, Convert.ToInt32(isConq1CCMutationAllowed));
                                    this.AddNode(MoveType.AttackCont_Conquer1Cons);
                                }
                                else
                                {
                                    this.MoveParameters.Clear(); this.MoveParameters.Add(src, dest, armiesAddedSuggestion, attackerArmiesLeft, defenderArmiesLeft, Convert.ToInt32(isConq1CCMutationAllowed));
                                    this.AddNode(MoveType.AttackCont);
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sizes one attack and runs it once per bias, scoring each distinct outcome and the chance
        /// of reaching it. The size is raised to an expected-resistance floor and capped at the
        /// ceiling. The run whose chance is nearest 0.5 keeps its node; the others are zeroed and
        /// invalidated, and their chance-weighted scores are folded into the kept node. Only the
        /// first run can stop the loop early.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GenerateAttackWithBiases(int src, int srcOriginal, int dest, int armiesMaxToMove, int armiesMaxToMoveSuggestion)
        {
            this.CombinedCalc.PrepareAttackInfluences();
            this.CombinedCalc.PrepareMoveInfluences();

            int armiesAddedLeft = this.Territories[src].Armies - 1;
            int maxArmiesMaxToMove = armiesMaxToMove + this.armiesLostOnRoad[srcOriginal, dest];
            int destCurrArmies = this.Territories[dest].Armies;
            int destExpectedImprov = 0;
            // Floor example with road loss 2, dest at 3 armies, battleBiasFactor 0.5 and neither
            // rule DefMinOneRemains: Math.Round(1.5 * 2) = 3, plus 2 / 2 = 1, plus Math.Round(4.5)
            // + 1 = 5 because Math.Round rounds halves to even, giving 9.
            if (this.RoadDefMinOneRemains) destExpectedImprov += this.armiesLostOnRoad[srcOriginal, dest];
            else destExpectedImprov += (int)Math.Round((1 + this.battleBiasFactor) * this.armiesLostOnRoad[srcOriginal, dest]);
            destExpectedImprov += this.armiesLostOnRoad[srcOriginal, dest] / 2;
            if (this.BattleDefMinOneRemains) destExpectedImprov += destCurrArmies + 1;
            else destExpectedImprov += (int)Math.Round((1 + this.battleBiasFactor) * destCurrArmies) + 1;

            if (armiesMaxToMoveSuggestion < destExpectedImprov) armiesMaxToMoveSuggestion = destExpectedImprov;
            if (armiesMaxToMoveSuggestion > maxArmiesMaxToMove) armiesMaxToMoveSuggestion = maxArmiesMaxToMove;

            for (int i = 0; i < this.Biases.Length; i++)
            {
                this.biasEvaluations[i].EvaluatedNode = null;
                this.biasEvaluations[i].Chance = 0;
            }
            bool continueSpecific = true;
            for (int i = 0; i < this.Biases.Length && continueSpecific!=false; i++)
            {
                BiasEvaluation resForThisBias = this.biasEvaluations[i];

                int alreadyIn =  this.CurrentNodes.Count;
                // The same bias value is passed for road and battle, with the min-one flags
                // inverted from the rules.
                this.gameState.AttackCalculation_Road_Battle(srcOriginal, armiesMaxToMoveSuggestion, out int attackerArmiesLeft, out int defenderArmiesLeft, dest, out int attackerArmiesLost, out int defenderArmiesLost, !this.RoadDefMinOneRemains, !this.BattleDefMinOneRemains, this.Biases[i], this.Biases[i], 10);

                int attackerArmiesLostNetted = attackerArmiesLeft - defenderArmiesLeft;

                int defenderArmiesLostToMin1 = destCurrArmies - defenderArmiesLost;

                int attackerArmiesLeft2 = armiesMaxToMoveSuggestion-attackerArmiesLeft;
                int attackerArmiesLost2 = maxArmiesMaxToMove - armiesMaxToMoveSuggestion;
                int armiesAddedLeft2 = armiesAddedLeft - attackerArmiesLost2;

                // Effects compare what each side lost beyond a minimum: road effects count only
                // when the road rule is not DefMinOneRemains, battle effects only when the battle
                // rule is not.
                int effectAttacker = 0; int effectDefender = 0;
                if (!this.RoadDefMinOneRemains)
                {
                    effectAttacker += attackerArmiesLeft2;
                    effectDefender += this.armiesLostOnRoad[srcOriginal, dest] - attackerArmiesLost;
                }
                if (!this.BattleDefMinOneRemains)
                {
                    effectAttacker += attackerArmiesLostNetted;
                    effectDefender += defenderArmiesLostToMin1;
                }

                // Equal effects give 0.5; otherwise UtilDice turns the two figures into a chance,
                // adding one to the side with the smaller effect before the call.
                if (effectAttacker == effectDefender) resForThisBias.Chance = 0.5f;
                else if (effectAttacker > effectDefender) resForThisBias.Chance = Belmebex.GlobalUtil.UtilDice.CalcChanceOfDefeatNo1(effectAttacker, effectDefender + 1);
                else resForThisBias.Chance = Belmebex.GlobalUtil.UtilDice.CalcChanceOfVictoryNo1(effectAttacker + 1, effectDefender);

                // Card mutation is allowed for conquering nodes only when requested;
                // non-conquering nodes always pass 1.
                if (defenderArmiesLost > 0)
                {
                    bool isConq1CCMutationAllowed = (this.GenAttackProps & Node.GenerateNodes_Props_AttackType.AllowCardMutations) == Node.GenerateNodes_Props_AttackType.AllowCardMutations;

                    this.MoveParameters.Clear(); this.MoveParameters.Add(src, dest, armiesAddedLeft2, attackerArmiesLeft, defenderArmiesLost, Convert.ToInt32(isConq1CCMutationAllowed));
                    this.AddNode(MoveType.AttackCont_Conquer1Cons);
                }
                else
                {
                    this.MoveParameters.Clear(); this.MoveParameters.Add(src, dest, armiesAddedLeft2, attackerArmiesLeft, defenderArmiesLeft, Convert.ToInt32(true));
                    this.AddNode(MoveType.AttackCont);
                }

                // No node was added, so this outcome equals an earlier one; its chance is added to
                // the earlier bias whose node hash matches. Otherwise the new last node is
                // recorded for this bias.
                if (this.CurrentNodes.Count == alreadyIn)
                {
                    int hashCode = Int32.MinValue;
                    if (defenderArmiesLost > 0)
                    {
                        hashCode = MoveAI.CalcHashCode(MoveType.AttackCont_Conquer1Cons, this.MoveParameters);
                    }
                    else
                    {
                        hashCode = MoveAI.CalcHashCode(MoveType.AttackCont, this.MoveParameters);
                    }

                    for (int j = 0; j < i; j++)
                        if (this.biasEvaluations[j].EvaluatedNode != null && this.biasEvaluations[j].EvaluatedNode.Move.GetHashCode() == hashCode)
                        { this.biasEvaluations[j].Chance += resForThisBias.Chance; break; }
                }
                else
                    resForThisBias.EvaluatedNode = this.CurrentNodes[this.CurrentNodes.Count - 1];

                // Only the first bias can end the loop: when it produced no node, or when it
                // conquered with an attack smaller than the ceiling.
                if(i==0)
                {
                    if (resForThisBias.EvaluatedNode == null)continueSpecific = false;
                    else if(resForThisBias.EvaluatedNode.Move.Type == MoveType.AttackCont_Conquer1Cons)
                        continueSpecific = (attackerArmiesLost2 == 0);
                }
            }

            // Picks the bias whose chance is nearest 0.5, earliest on ties, and sums all recorded
            // chances for the weighted mean below.
            int bestIndex = Int32.MinValue; float minimizer = 0;
            for (int i = 0; i < this.Biases.Length; i++)
            {
                BiasEvaluation resForThisBias = this.biasEvaluations[i];
                if (resForThisBias.EvaluatedNode != null)
                {
                    if (bestIndex == Int32.MinValue) bestIndex = i;
                    else if (Math.Abs(0.5f - resForThisBias.Chance) < Math.Abs(0.5f - this.biasEvaluations[bestIndex].Chance))
                        bestIndex = i;
                    minimizer += resForThisBias.Chance;
                }
            }

            if (bestIndex != Int32.MinValue)
            {
                float condifenceDepreciation = 0;
                for (int i = 0; i < this.Biases.Length; i++)
                {
                    BiasEvaluation resForThisBias = this.biasEvaluations[i];
                    if (resForThisBias.EvaluatedNode != null && i != bestIndex)
                    {
                        condifenceDepreciation += resForThisBias.EvaluatedNode.Score * resForThisBias.Chance;
                        resForThisBias.EvaluatedNode.Score = 0;
                        resForThisBias.EvaluatedNode.Invalidate();
                    }
                }//ACCORDING TO CONFIDENCE ASSIGN AGAIN GIVE BACK THE VALUE

                // The kept node's score becomes the chance-weighted mean of all outcomes. Example:
                // kept score 10 at 0.5, other score 6 at 0.3: folded 1.8, mean (1.8 + 5) / 0.8 =
                // 8.5, ScoreBonus -1.5, so UpdateScore lands on 8.5 when the base score is still
                // 10.
                if (condifenceDepreciation > Single.Epsilon)
                {
                    BiasEvaluation resForBestBias = this.biasEvaluations[bestIndex];
                    float bonus = (condifenceDepreciation + resForBestBias.EvaluatedNode.Score * resForBestBias.Chance) / minimizer;
                    resForBestBias.EvaluatedNode.ScoreBonus = bonus - resForBestBias.EvaluatedNode.Score;
                    this.UpdateScore(resForBestBias.EvaluatedNode);
                }
            }
        }

        /// <summary>
        /// Pairs requested sources with neighbouring requested destinations. Sources with one army,
        /// blocked pairs, destinations already moved out of, and unreachable pairs (Distance
        /// Int32.MaxValue) are skipped. With a road requirement, condition 1 keeps pairs touching
        /// connectingTerritories, condition 2 keeps pairs whose roads include the required one, and
        /// any other condition drops every pair. Biased generation runs only at depth 0 with biases
        /// given and the road rule not DefMinOneRemains.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateMoves()
        {
            if (((int)this.GenMoveTypes & (int)MoveType.MoveArmies) != (int)MoveType.MoveArmies) return;

            // The connecting set depends only on the road, so it is filled once per call rather
            // than per pair.
            if (this.MoveRoadRequired != Int32.MinValue && this.moveRoadCondition == 1)
                this.gameState.FillConnectingTerritories(this.MoveRoadRequired, null, null, 0, this.connectingTerritories);

            bool sett_KD1vKD1OnWin = this.Depth == 0 && this.Biases != null && (!this.RoadDefMinOneRemains);

            int numSrcs = this.MoveSources.Count;
            int numDests = this.MoveDestinations.Count;
            for (int iSrcs = 0; iSrcs < numSrcs; iSrcs++)
            {
                int src = this.MoveSources[iSrcs];
                if (this.Territories[src].Armies == 1) continue;

                for (int iDests = 0; iDests < numDests; iDests++)
                {
                    int dest = this.MoveDestinations[iDests];
                    if (!this.Territories[src].Neighbors.Contains(dest)) continue;

                    if (this.blockedMoves.Contains(src, dest)) continue;
                    // A territory armies already moved out of, this turn or on the current path,
                    // may not receive armies.
                    if (this.movedFromCount[dest] > 0) continue;

                    MoveInfluenceEntry move = this.MoveInfluenceCalc.Influences[src, dest];
                    int movementCost = move.Distance;

                    int movementMax = this.gameState.CalcMovementsMax(src, dest, this.Territories[src].Armies, this.gameState.PlayerTurn.ArmiesToMove);
                    if (movementCost == Int32.MaxValue) continue;

                    bool skipCondSetts = true;
                    if (this.MoveRoadRequired != Int32.MinValue)
                    {
                        skipCondSetts = false;
                        switch (this.moveRoadCondition)
                        {
                            case 1:
                                if (this.connectingTerritories.Contains(src)) skipCondSetts = true;
                                if (this.connectingTerritories.Contains(dest)) skipCondSetts = true;
                                break;
                            case 2:
                            {
                                int[] temp = this.gameState.Terr_SourceDest_RoadsUsed[src, dest];
                                int numTemp = temp.Length;
                                for (int i = 0; i < numTemp; i++) { if (temp[i] == this.MoveRoadRequired) { skipCondSetts = true; break; } }
                            }
                                break;
                        }
                    }
                    if (!skipCondSetts) continue;
                    this.GenerateMoves(src, dest, movementMax, sett_KD1vKD1OnWin);
                }
            }
        }

        /// <summary>
        /// Sizes one move per requested type. Conquest types treat dest's armies less one, when
        /// dest is owned, as already available: they widen the budget and are subtracted from the
        /// need. Unbiased sizes go through MoveCalculation_Road, and a node is made only when
        /// armies are sent and some arrive; parameters are source, destination, sent and arriving.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GenerateMoves(int src, int dest, int movementMax, bool usingKD1vKD1)
        {
            if (movementMax <= 0) return;
            int armiesCanBeMoved = 0; int destArmiesLeftAfterMoving = 0;
            if (this.Territories[dest].Player != Int32.MinValue) destArmiesLeftAfterMoving = this.Territories[dest].Armies - 1;
            for (int i = 0; i < allMoveTypes.Length; i++)
            {
                Node.GenerateNodesMoveType how = allMoveTypes[i];
                if ((this.GenMoveType & how) == how)
                {
                    switch (how)
                    {
                        case Node.GenerateNodesMoveType.Max: armiesCanBeMoved = movementMax; break;
                        case Node.GenerateNodesMoveType.Move1: continue;
                        case Node.GenerateNodesMoveType.MaxDiv2: armiesCanBeMoved = movementMax / 2; break;
                        case Node.GenerateNodesMoveType.MaxDiv4: armiesCanBeMoved = movementMax / 4; break;
                        case Node.GenerateNodesMoveType.ConquerEntireChain:
                            armiesCanBeMoved = this.CalcArmiesReqForChain_ExclStart(src, src, dest, true, movementMax + destArmiesLeftAfterMoving, Int32.MinValue, false, true, MoveType.MoveArmies) - destArmiesLeftAfterMoving; break;
                        case Node.GenerateNodesMoveType.ConquerMaxCardsPerTurn:
                            armiesCanBeMoved = this.CalcArmiesReqForConqCards_ExclStart(src, src, dest, true, this.Rules.CardsMaxPerTurn, movementMax + destArmiesLeftAfterMoving, MoveType.MoveArmies) - destArmiesLeftAfterMoving; break;
                        case Node.GenerateNodesMoveType.ConquerOccupyEntireChain:
                            armiesCanBeMoved = this.CalcArmiesReqForChain_ExclStart(src, src, dest, true, movementMax + destArmiesLeftAfterMoving, Int32.MinValue, true, true, MoveType.MoveArmies) - destArmiesLeftAfterMoving; break;
                        case Node.GenerateNodesMoveType.ConquerOccupyEntireChain_LimitContinent:
                            armiesCanBeMoved = this.CalcArmiesReqForChain_ExclStart(src, src, dest, true, movementMax + destArmiesLeftAfterMoving, this.Territories[dest].Continent, true, true, MoveType.MoveArmies) - destArmiesLeftAfterMoving; break;
                    }

                    if (armiesCanBeMoved > movementMax) armiesCanBeMoved = movementMax;
                    if (usingKD1vKD1)
                    {
                        this.GenerateMoveWithBiases(src, dest, movementMax, armiesCanBeMoved);
                    }
                    else
                    {
                        this.gameState.MoveCalculation_Road(src, armiesCanBeMoved, out int arriveArmies, dest, out int armiesLost, false, 0, 0);
                        if (armiesCanBeMoved > 0 && arriveArmies > 0)
                        {
                            this.MoveParameters.Clear();
                            this.MoveParameters.Add(src, dest, armiesCanBeMoved, arriveArmies);
                            this.AddNode(MoveType.MoveArmies);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Biased counterpart of the plain move: the size grows by half the road loss with integer
        /// division (loss 5 adds 2), is capped at movementMax and is run once per bias. The first
        /// run needs arriving armies; later runs may add a node even if none arrive. Chance,
        /// deduplication, choice of the run nearest 0.5 and score folding follow
        /// GenerateAttackWithBiases, with only the first run able to stop the loop.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GenerateMoveWithBiases(int src, int dest, int movementMax, int armiesCanBeMoved)
        {
            armiesCanBeMoved += this.armiesLostOnRoad[src, dest] / 2;
            if (armiesCanBeMoved > movementMax) armiesCanBeMoved = movementMax;

            for (int i = 0; i < this.Biases.Length; i++)
            {
                this.biasEvaluations[i].EvaluatedNode = null;
                this.biasEvaluations[i].Chance = 0;
            }
            bool continueSpecific = true;
            for (int i = 0; i < this.Biases.Length && continueSpecific != false; i++)
            {
                BiasEvaluation resForThisBias = this.biasEvaluations[i];

                int alreadyIn = this.CurrentNodes.Count;

                this.gameState.MoveCalculation_Road(src, armiesCanBeMoved, out int arriveArmies, dest, out int armiesLost, !this.RoadDefMinOneRemains, this.Biases[i], 10);

                // Armies lost on the road in this run; compared with the road loss table to get
                // each side's effect.
                int defenderArmiesLostToMin1 = armiesCanBeMoved - arriveArmies;

                int effectAttacker = 0; int effectDefender = 0;
                if (!this.RoadDefMinOneRemains)
                {
                    effectAttacker += defenderArmiesLostToMin1;
                    effectDefender += this.armiesLostOnRoad[src, dest] - armiesLost;
                }
                if (effectAttacker == effectDefender) resForThisBias.Chance = 0.5f;
                else if (effectAttacker > effectDefender) resForThisBias.Chance = Belmebex.GlobalUtil.UtilDice.CalcChanceOfDefeatNo1(effectAttacker, effectDefender + 1);
                else resForThisBias.Chance = Belmebex.GlobalUtil.UtilDice.CalcChanceOfVictoryNo1(effectAttacker + 1, effectDefender);

                if (armiesCanBeMoved > 0)
                {
                    if (i > 0 || arriveArmies > 0)
                    {
                        this.MoveParameters.Clear();
                        this.MoveParameters.Add(src, dest, armiesCanBeMoved, arriveArmies);
                        this.AddNode(MoveType.MoveArmies);
                    }
                }

                if (this.CurrentNodes.Count == alreadyIn)
                {
                    int hashCode = MoveAI.CalcHashCode(MoveType.MoveArmies, this.MoveParameters);
                    for (int j = 0; j < i; j++)
                        if (this.biasEvaluations[j].EvaluatedNode != null && this.biasEvaluations[j].EvaluatedNode.Move.GetHashCode() == hashCode)
                        { this.biasEvaluations[j].Chance += resForThisBias.Chance; break; }
                }
                else
                    resForThisBias.EvaluatedNode = this.CurrentNodes[this.CurrentNodes.Count - 1];

                if (i == 0) { if (resForThisBias.EvaluatedNode == null) continueSpecific = false; }
            }

            int bestIndex = Int32.MinValue; float minimizer = 0;
            for (int i = 0; i < this.Biases.Length; i++)
            {
                BiasEvaluation resForThisBias = this.biasEvaluations[i];
                if (resForThisBias.EvaluatedNode != null)
                {
                    if (bestIndex == Int32.MinValue) bestIndex = i;
                    else if (Math.Abs(0.5f - resForThisBias.Chance) < Math.Abs(0.5f - this.biasEvaluations[bestIndex].Chance))
                        bestIndex = i;
                    minimizer += resForThisBias.Chance;
                }
            }

            if (bestIndex != Int32.MinValue)
            {
                float condifenceDepreciation = 0;
                for (int i = 0; i < this.Biases.Length; i++)
                {
                    BiasEvaluation resForThisBias = this.biasEvaluations[i];
                    if (resForThisBias.EvaluatedNode != null && i != bestIndex)
                    {
                        condifenceDepreciation += resForThisBias.EvaluatedNode.Score * resForThisBias.Chance;
                        resForThisBias.EvaluatedNode.Score = 0;
                        resForThisBias.EvaluatedNode.Invalidate();
                    }
                }//ACCORDING TO CONFIDENCE ASSIGN AGAIN GIVE BACK THE VALUE

                if (condifenceDepreciation > Single.Epsilon)
                {
                    BiasEvaluation resForBestBias = this.biasEvaluations[bestIndex];
                    float bonus = (condifenceDepreciation + resForBestBias.EvaluatedNode.Score * resForBestBias.Chance) / minimizer;
                    resForBestBias.EvaluatedNode.ScoreBonus = bonus - resForBestBias.EvaluatedNode.Score;
                    this.UpdateScore(resForBestBias.EvaluatedNode);
                }
            }
        }

        /// <summary>
        /// One parameterless pass node when requested.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GeneratePass()
        {
            if (((int)this.GenMoveTypes & (int)MoveType.Pass) != (int)MoveType.Pass) return;
            this.MoveParameters.Clear();
            this.AddNode(MoveType.Pass);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateChangeRoute()
        {
            if (((int)this.GenMoveTypes & (int)MoveType.ChangeRouteToAtcked) != (int)MoveType.ChangeRouteToAtcked) return;
            this.MoveParameters.Clear();
            this.AddNode(MoveType.ChangeRouteToAtcked);
        }


        /// <summary>
        /// Two passes: one node per end-turn territory with no cards and final marker 0, then one
        /// per end-turn card with final marker 1 and a card count. With AddCardsPot the count is
        /// the card distribution entry capped at CardsMaxPerTurn; with
        /// AddCardsPot_MaxIfArmiesToAddCont it becomes that maximum whenever the entry's armies
        /// improvement is positive. Example, maximum 3: distribution 5 gives 3; distribution 1 with
        /// improvement 2 gives 3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateEndTurn()
        {
            if (((int)this.GenMoveTypes & (int)MoveType.EndTurn) != (int)MoveType.EndTurn) return;
            int[] cardDist = this.CombinedCalc.GetCardDistribution();
            int[] armImpr = this.CombinedCalc.GetArmiesImprovement();

            int numTerrsAsSpecials = this.endTurnTerritories.Count;
            for (int i = 0; i < numTerrsAsSpecials; i++)
            {
                int terr = this.endTurnTerritories[i];
                int cardsToAdd = 0;
                // Parameters: territory, special type, stored cards-to-add value, computed card
                // count, pass marker.
                this.MoveParameters.Clear(); this.MoveParameters.Add(terr, (int)this.endTurnSpecialType, this.endTurnCardsToAdd, cardsToAdd, 0);
                this.AddNode(MoveType.EndTurn);
            }

            int numTerrsAsSpecials2 = this.endTurnCards.Count;
            for (int i = 0; i < numTerrsAsSpecials2; i++)
            {
                int terr = this.endTurnCards[i];
                int cardsToAdd = 0;
                if ((this.genEndTurnSpecialType & Node.GenerateNodesEndTurnSpecialType.AddCardsPot) == Node.GenerateNodesEndTurnSpecialType.AddCardsPot)
                {
                    cardsToAdd = cardDist[terr];
                    if (cardsToAdd > this.Rules.CardsMaxPerTurn) cardsToAdd = this.Rules.CardsMaxPerTurn;
                    if ((this.genEndTurnSpecialType & Node.GenerateNodesEndTurnSpecialType.AddCardsPot_MaxIfArmiesToAddCont) == Node.GenerateNodesEndTurnSpecialType.AddCardsPot_MaxIfArmiesToAddCont)
                        if (armImpr[terr] > 0) cardsToAdd = this.Rules.CardsMaxPerTurn;
                }
                this.MoveParameters.Clear(); this.MoveParameters.Add(terr, (int)this.endTurnSpecialType, this.endTurnCardsToAdd, cardsToAdd, 1);
                this.AddNode(MoveType.EndTurn);
            }
        }

        /// <summary>
        /// Makes one node per resource entry with the card set, resource count and type; unlike the
        /// other generators it does not check GenMoveTypes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateAddResources(CardCollectionResourceList res)
        {
            int count = res.Count;
            for (int i = 0; i < count; i++)
            {
                CardCollectionResource cur = res[i];
                this.MoveParameters.Clear();
                this.MoveParameters.Add(cur.CardsToInt);
                this.MoveParameters.Add(cur.ResourceCount);
                this.MoveParameters.Add((int)cur.ResourceType);
                this.AddNode(MoveType.AddResources);
            }
        }

        /// <summary>
        /// Each requested card is an index into the roads array. A road qualifies if it is not
        /// activated or can be deactivated, and the game state allows the current player to change
        /// it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void GenerateExchangeCards()
        {
            if (((int)GenMoveTypes & (int)MoveType.ExchangeCards) != (int)MoveType.ExchangeCards) return;
            RoadBase[] roads = null; this.gameState.GetAllObjects(out roads);
            int numCards = this.exchangeCards.Count;
            for (int i = 0; i < numCards; i++)
            {
                int currCard = this.exchangeCards[i];
                RoadBase road = roads[currCard];
                if (!road.IsActivated || road.CanBeDeactivated)
                {
                    bool allowed = this.gameState.MutationAllowed_Road(currCard, this.CurrentPlayer);
                    if (allowed)
                    {
                        this.MoveParameters.Clear();
                        this.MoveParameters.Add(currCard);
                        this.AddNode(MoveType.ExchangeCards);
                    }
                }
            }
        }

        #region Backpropagation

        /// <summary>
        /// Prepares for a new search. GameStateChangeDetector compares the stored state, hash and
        /// instance counter with gsv. The calculators and analyzer are re-initialized on every
        /// call. Only copyData refreshes the state references, rules and history-derived blocks;
        /// only checkLoG_ClearASIN also recounts map sizes and reallocates movedFromCount.
        /// ExecutedStateHashes is cleared on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void InitAtStartCalculateBestMove(GameStateVolatileAI gsv, ProcessorTimeRemaining mStsrtM)
        {
            GameStateChangeDetector.Detect(this.gameState, this.gameStateHashCode, this.gameStateInstanceCounter, gsv, out bool checkLoG_ClearASIN, out bool copyData);

            this.AttackInfluenceCalc.InitAtStartCalculateBestMove(gsv, false);
            this.MoveInfluenceCalc.InitAtStartCalculateBestMove(gsv, false);
            this.CardChanceCalc.InitAtStartCalculateBestMove(gsv, false);
            this.CombinedCalc.InitAtStartCalculateBestMove(gsv);
            this.Analyzer.InitAtStartCalculateBestMove(gsv);

            this.timeRemaining = mStsrtM;

            if (copyData)
            {
                this.gameState = gsv; this.gameStateHashCode = this.gameState.HashCode; this.gameStateInstanceCounter = this.gameState.InstanceCounter;
                this.gameState.GetAllObjects(out this.Territories, out this.Continents, out this.Players);
                this.gameState.GetAllObjects(out this.Roads);
                this.Rules = this.gameState.GameStateConstant.RuleProfile; this.RulesCardChanceCalculator = this.Rules.CardChanceCalculator; this.CardsMaxPerTurn = this.Rules.CardsMaxPerTurn;
                this.lastModificationCounter = Int32.MinValue;
                this.armiesLostOnRoad = this.gameState.Terr_SourceDest_ArmiesLost;

                if (checkLoG_ClearASIN) this.BattleDefMinOneRemains = this.gameState.GameStateConstant.BattleType == BattleType.DefMinOneRemains;
                if (checkLoG_ClearASIN) this.RoadDefMinOneRemains = this.gameState.GameStateConstant.RoadType == BattleType.DefMinOneRemains;
                if (checkLoG_ClearASIN)
                {
                    this.TerritoriesCount = this.Territories.Length;
                    this.ContinentsCount = this.Continents.Length;
                    this.PlayersCount = this.Players.Length;
                    this.RoadsCount = this.Roads.Length;
                }
                // movedFromCount is allocated only here, so the first copy must come with
                // checkLoG_ClearASIN set before the Array.Clear below can run.
                if (checkLoG_ClearASIN) this.movedFromCount = new int[this.TerritoriesCount];
                if (checkLoG_ClearASIN)
                {
                    ((FastArrayList_Int32)this.AllTerritories).Clear();
                    for (int i = 0; i < this.TerritoriesCount; i++) ((FastArrayList_Int32)this.AllTerritories).Add(i);
                }

                Array.Clear(this.MoveTypeCountsHistory, 0, this.MoveTypeCountsHistory.Length);
                Array.Clear(this.movedFromCount, 0, this.movedFromCount.Length);
                this.blockedMoves.Clear();

                // Replays this turn's history into the counters and blocks, mirroring
                // ExecuteNodeMove: a forward move counts its source and blocks source to
                // destination, a backward one blocks destination to source, and both block the
                // destination's moves into shared neighbours.
                MoveBase[] movesHistThisTurn = this.gameState.MovesHistoryThisTurn;
                for (int i = 0; i < movesHistThisTurn.Length; i++)
                {
                    this.MoveTypeCountsHistory[UtilMathematics.FlagEnumValToSequentialVal((int)movesHistThisTurn[i].Type)]++;
                    switch (movesHistThisTurn[i].Type)
                    {
                        case MoveType.MoveArmies:
                            int moveArmies_Src = movesHistThisTurn[i].ParametersOriginal[0];
                            int moveArmies_Dest = movesHistThisTurn[i].ParametersOriginal[1];

                            if (this.IsForwardMove(movesHistThisTurn[i]))
                            {
                                this.movedFromCount[moveArmies_Src]++;
                                this.blockedMoves.Add(moveArmies_Src, moveArmies_Dest); this.UpdateBlockedMoves(moveArmies_Src, moveArmies_Dest, true);
                            }
                            else { this.blockedMoves.Add(moveArmies_Dest, moveArmies_Src); this.UpdateBlockedMoves(moveArmies_Src, moveArmies_Dest, true); }
                            break;
                    }
                }
                Array.Clear(this.MoveTypeCountsTree, 0, this.MoveTypeCountsTree.Length);
            }

            this.ExecutedStateHashes.Clear();
        }

        /// <summary>
        /// Starts a level: depth, target list and budget come from the arguments, and the current
        /// player from the turn. Per-level caches are dropped, and the lazily built members are
        /// marked stale only when the game state changed since the last level.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void InitAtStartLevel(int mpm, TechniqNodeList lvlHorizMoveBaseSpd, ref int eP)
        {
            this.Depth = mpm; this.CurrentNodes = lvlHorizMoveBaseSpd; this.NodesBudget = eP;
            this.CurrentPlayer = this.gameState.PlayerTurn.Player;

            this.CurrentPlayerTerritories.Clear(); this.CurrentPlayerTerritories.Add(this.Players[this.CurrentPlayer].Territories);

            this.PlayerTerritoryArmies = null;
            this.CachedThreats = null; this.CachedSupports = null;
            if (this.lastModificationCounter != this.gameState.ModificationCounter)
            {
                this.lastModificationCounter = this.gameState.ModificationCounter; this.membersUpToDate = MembersUpToDateType.None;
            }
        }

        /// <summary>
        /// Applies the node's move upward, pushes it and counts its type. Forward MoveArmies moves
        /// block their pair, count their source and block the destination's shared-neighbour moves;
        /// backward ones block the reverse pair.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void ExecuteNodeMove(TechniqNode curTechniqNode)
        {
            this.gameState.ExecuteMove(curTechniqNode.Move, MoveDirectionType.Up);

            this.executedNodes.Add(curTechniqNode);
            this.MoveTypeCountsTree[UtilMathematics.FlagEnumValToSequentialVal((int)curTechniqNode.Move.Type)]++;
            switch (curTechniqNode.Move.Type)
            {
                case MoveType.MoveArmies:
                    int moveArmies_Src = curTechniqNode.Move.ParametersOriginal[0];
                    int moveArmies_Dest = curTechniqNode.Move.ParametersOriginal[1];
                    if (this.IsForwardMove(curTechniqNode.Move))
                    {
                        this.blockedMoves.Add(moveArmies_Src, moveArmies_Dest);
                        this.UpdateMovedFromCount(moveArmies_Src, true);
                        this.UpdateBlockedMoves(moveArmies_Src, moveArmies_Dest, true);
                    }
                    else
                    {
                        this.blockedMoves.Add(moveArmies_Dest, moveArmies_Src);
                        this.UpdateBlockedMoves(moveArmies_Src, moveArmies_Dest, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reverses ExecuteNodeMove for the most recently executed node: the move is applied
        /// downward, the stack popped and the same counters and blocks undone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void UndoNodeMove(TechniqNode curTechniqNode)
        {
            this.gameState.ExecuteMove(curTechniqNode.Move, MoveDirectionType.Down);
            this.executedNodes.RemoveAt(this.executedNodes.Count - 1);

            this.MoveTypeCountsTree[UtilMathematics.FlagEnumValToSequentialVal((int)curTechniqNode.Move.Type)]--;

            switch (curTechniqNode.Move.Type)
            {
                case MoveType.MoveArmies:
                    int moveArmies_Src = curTechniqNode.Move.ParametersOriginal[0];
                    int moveArmies_Dest = curTechniqNode.Move.ParametersOriginal[1];
                    if (this.IsForwardMove(curTechniqNode.Move))
                    {
                        this.blockedMoves.Remove(moveArmies_Src, moveArmies_Dest);
                        this.UpdateMovedFromCount(moveArmies_Src, false);
                        this.UpdateBlockedMoves(moveArmies_Src, moveArmies_Dest, false);
                    }
                    else
                    {
                        this.blockedMoves.Remove(moveArmies_Dest, moveArmies_Src);
                        this.UpdateBlockedMoves(moveArmies_Src, moveArmies_Dest, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Empty virtual hook; subclasses may override it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void OnLevelCompleted(int npm, TechniqNodeList rootNode)
        {
        }

        /// <summary>
        /// Empty virtual hook; subclasses may override it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void OnNodesGenerated(TechniqNodeList curTechniqNode)
        {
        }
        #endregion
    }
}
