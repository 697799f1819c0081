/*
 * Generates the add-armies nodes of a node-tree search, limited to the player's territories that
 * have at least one neighbor owned by someone else. On the first placement of a turn it collects
 * those border territories and narrows them with SelectTargetTerritories. It then generates nodes,
 * sorts them by score and keeps up to two distinct best territories, and later placements in the
 * same turn reuse only those. The border list is cached and rebuilt whenever the game state's
 * modification counter changes. InitAtStartCalculateBestMove assigns _gameState, so it has to run
 * before GenerateNodes reads it.
 */
using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Node;
using Belmebex.AI_Shared.NodeTree;
using Belmebex.AI_Shared.NodeTree.Comparers;
using Belmebex.AI_Shared.Core;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;

namespace Belmebex.AI_Shared.AI
{
  /// <summary>
  /// AI that places its armies on the territories bordering on other players.
  /// </summary>
  class FirstLineAddArmiesAI : NodeTreeAIBase
  {
    /// <summary>
    /// Upper bound on how many distinct territories the first placement of a turn keeps in
    /// _bestTerritories.
    /// </summary>
    private const int MaxBestTerritories = 2;

    /// <summary>
    /// Bit flags for the cached members that are still valid; CheckModificationCounter clears them
    /// when the game state changes.
    /// </summary>
    private MembersUpToDateType _membersUpToDate;
    private NodeScoreComparer _nodeComparer;
    private GameStateVolatileAI _gameState;
    private int _gameStateInstanceCounter;
    private uint _gameStateHashCode;
    /// <summary>
    /// Starts at Int32.MinValue, so the first check resets the cache unless the state's counter
    /// happens to equal that value.
    /// </summary>
    private int _modificationCounter;
    private FastArrayList_Int32 _terr_PT_HostileEmptyNeighbors;
    private FastArrayList_Int32 _targetTerritories;
    /// <summary>
    /// Kept between calls so that later placements in the same turn reuse the choice made by the
    /// first placement.
    /// </summary>
    private FastArrayList_Int32 _bestTerritories;

    internal FirstLineAddArmiesAI(AIInitData initData,
      Belmebex.AI_Shared.Node.AddArmies.GenerateNodesSettings addArmiesSettings,
      Belmebex.AI_Shared.Node.Attack.GenerateNodesSettings attackSettings,
      Belmebex.AI_Shared.Node.Move.GenerateNodesSettings moveSettings,
      float factor)
      : base(initData, addArmiesSettings, attackSettings, moveSettings, factor, null)
    {
      AIRuntime.Initialize();
      _nodeComparer = new NodeScoreComparer();
      _modificationCounter = Int32.MinValue;
      _terr_PT_HostileEmptyNeighbors = new FastArrayList_Int32(false);
      _targetTerritories = new FastArrayList_Int32(false);
      _bestTerritories = new FastArrayList_Int32(false);
    }

    /// <summary>
    /// Territories of the player with at least one neighbor owned by another player or empty.
    /// </summary>
    internal FastArrayList_Int32 Terr_PT_HostileEmptyNeighbors
    {
      get
      {
        // Runs before the flag test so a list built from an older game state is never returned.
        CheckModificationCounter();
        if ((_membersUpToDate & MembersUpToDateType._terr_PT_HostileEmptyNeighbors) != MembersUpToDateType._terr_PT_HostileEmptyNeighbors)
        {
          // The calculation fills and returns the same instance, so this assignment keeps the
          // field's identity.
          _terr_PT_HostileEmptyNeighbors = CalculateTerr_PT_HostileEmptyNeighbors();
          _membersUpToDate |= MembersUpToDateType._terr_PT_HostileEmptyNeighbors;
        }
        return _terr_PT_HostileEmptyNeighbors;
      }
    }

    private FastArrayList_Int32 CalculateTerr_PT_HostileEmptyNeighbors()
    {
      _terr_PT_HostileEmptyNeighbors.Clear();
      FastArrayList_Int32_ReadOnly playerTerritories = Players[Player].Territories;
      int[] territories = playerTerritories.Array;
      for (int i = 0, count = playerTerritories.Count; i < count; i++)
      {
        int territory = territories[i];
        FastArrayList_Int32_ReadOnly neighbors = Territories[territory].Neighbors;
        int[] neighborsArray = neighbors.Array;
        for (int j = 0, countNeighbors = neighbors.Count; j < countNeighbors; j++)
        {
          // Any neighbor whose owner is not Player qualifies, whether hostile or empty.
          if (Territories[neighborsArray[j]].Player != Player)
          {
            _terr_PT_HostileEmptyNeighbors.Add(territory);
            // Stops at the first qualifying neighbor, so each territory is added at most once.
            break;
          }
        }
      }
      return _terr_PT_HostileEmptyNeighbors;
    }

    private void CheckModificationCounter()
    {
      if (_modificationCounter != _gameState.ModificationCounter)
      {
        _modificationCounter = _gameState.ModificationCounter;
        _membersUpToDate = MembersUpToDateType.None;
      }
    }

    private void GenerateAddArmiesNodes()
    {
      int armiesToAdd = _gameState.PlayerTurn.ArmiesToAdd;
      if (armiesToAdd == 0)
        return;

      // PrepareMove can end the game, so the status is checked right after it.
      PrepareMove(MoveType.AddArmies);
      if (_gameState.GameStatus != GameStatusType.Playing)
        return;

      // Zero means this is the first placement of the turn.
      int movesInTurn = CountMovesInTurn(MoveType.AddArmies);
      int firstNode = Nodes.Count;
      int countSelected;

      _targetTerritories.Clear();
      if (movesInTurn == 0)
      {
        AIStatistics.CountFirstLineAddArmies();
        FastArrayList_Int32 border = Terr_PT_HostileEmptyNeighbors;
        for (int i = 0; i < border.Count; i++)
          _targetTerritories.Add(border[i]);
        // Records the list size before any narrowing, for the node-count choice further down.
        countSelected = _targetTerritories.Count;
        // If narrowing fails, the full border list is restored and then checked again below.
        if (!SelectTargetTerritories(_targetTerritories, armiesToAdd))
        {
          _targetTerritories.Clear();
          _targetTerritories.Add(border);
        }
      }
      else
      {
        // Later placements are limited to the territories chosen by the first placement.
        _targetTerritories.Add(_bestTerritories);
        countSelected = _targetTerritories.Count;
      }
      if (!SelectTargetTerritories(_targetTerritories, armiesToAdd))
      {
        _targetTerritories.Clear();
        // Last fallback: every territory of the player.
        _targetTerritories.Add(PlayerTerritories);
      }

      // Example: 5 border territories narrowed to 3 gives 5 >= 3 and MaxDiv2, but falling back to
      // 12 player territories gives 5 < 12 and Max.
      if (movesInTurn == 0 && countSelected >= _targetTerritories.Count)
        GenerateNodesAddArmies(GenerateNodesAddArmiesType.MaxDiv2, _targetTerritories);
      else
        GenerateNodesAddArmies(GenerateNodesAddArmiesType.Max, _targetTerritories);
      EndGenerateNodes();

      int lastNode = Nodes.Count;
      if (movesInTurn == 0)
      {
        // Remember the best territories to limit the next placings of this turn.
        Nodes.Sort(_nodeComparer);
        _bestTerritories.Clear();
        // After sorting, the loop walks this turn's nodes and takes the target territory
        // (ParametersOriginal[0]) of each, skipping duplicates, until two are found.
        for (int i = firstNode, found = 0; i < lastNode && found < MaxBestTerritories; i++)
        {
          int territory = Nodes[i].Move.ParametersOriginal[0];
          if (!_bestTerritories.Contains(territory))
          {
            found++;
            _bestTerritories.Add(territory);
          }
        }
      }
      for (int i = firstNode; i < lastNode; i++)
      {
        TreeNode node = Nodes[i];
        // Opponent-turn nodes are always pruned; on the first placement, nodes outside the best
        // territories are pruned too.
        if ((node.Move.Tags & MoveTagsType.OpponentsTurn) == MoveTagsType.OpponentsTurn)
          node.Prune();
        else if (movesInTurn == 0 && !_bestTerritories.Contains(node.Move.ParametersOriginal[0]))
          node.Prune();
      }
    }

    internal override void InitResults(TreeNode node)
    {
      if ((node.Move.Tags & MoveTagsType.OpponentsTurn) == MoveTagsType.OpponentsTurn)
      {
        // Opponent-turn nodes are scored by the influence analyzer instead of the normal results
        // settings.
        InfluenceAnalyzer.Calculate(node.Results, CalcScoreType.NodeTree_Opponents_AddArmies);
        return;
      }
      node.Results.Init(ResultsSettings);
    }

    internal override void InitAtStartCalculateBestMove(GameStateVolatileAI gameState, ProcessorTimeRemaining timeRemaining)
    {
      bool modified = false;
      bool changed = false;
      // Reports whether the incoming state differs from the cached one; the base initialization
      // runs either way.
      GameStateCache.Check(_gameState, _gameStateHashCode, _gameStateInstanceCounter, gameState, out modified, out changed);
      base.InitAtStartCalculateBestMove(gameState, timeRemaining);
      if (changed)
      {
        _gameState = gameState;
        _gameStateHashCode = _gameState.HashCode;
        _gameStateInstanceCounter = _gameState.InstanceCounter;
      }
    }

    internal override void GenerateNodes(int depth, TreeNodeList nodes, ref int countNodes)
    {
      // Nodes already exist for this call, so nothing is regenerated.
      if (nodes.Count > 0)
        return;
      base.GenerateNodes(depth, nodes, ref countNodes);
      GenerateAddArmiesNodes();
      // Reports the total generated by the base and add-armies steps.
      countNodes = CountNodesGenerated;
    }

    [Flags]
    private enum MembersUpToDateType
    {
      None = 0,
      _terr_PT_HostileEmptyNeighbors = 1,
    }
  }
}
