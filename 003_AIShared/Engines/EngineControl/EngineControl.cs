/*
 * Turns the game state into search nodes and scores it for the turn planner.
 * InitAtStartCalculateBestMove has to run first: it binds the game state and prepares the three
 * board calculators against it. GenerateMoves then walks the phases the player to move may act in,
 * writing each move's parameters into the one shared moveParameters list and handing them to
 * AddNode, which lets the game state build the move and keeps only legal ones. Evaluate runs the
 * influence analyzer on the current state and folds the per-player scores into one value for the
 * given player.
 */
using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;


namespace Belmebex.AI_Shared.Engines.EngineControl
{
	/// <summary>
	/// Knows the state the engine thinks about: makes the moves that GameStateVolatileAI allows now
	/// (cards, reinforce, add armies, road activation, attacks, moves, end turn) as search nodes,
	/// and scores a state for the player to move with the analyzers of the settings.
	/// </summary>
	internal class Controller
	{
		#region --- Members ---

		/// <summary>
		/// Supplies the calculators, the biases and the weights used by both move generation and
		/// evaluation.
		/// </summary>
		internal EngineOptions.Settings settings;
		/// <summary>
		/// Set per search; every move is created against this state and every evaluation reads it.
		/// </summary>
		internal GameStateVolatileAI gameState;
		internal ProcessorTimeRemaining processorTimeRemaining;
		/// <summary>
		/// Scratch list shared by all generators: each one clears it, adds its parameters and calls
		/// AddNode, which reads it, so these steps must not interleave.
		/// </summary>
		private FastArrayList_Int32_NoBitIndex moveParameters;
		/// <summary>
		/// Taken from the cache on the first hand-in generation, then kept and cleared on each use.
		/// </summary>
		private CardCollectionResourceList cardCollections;

		#endregion --- Members ---

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Controller(EngineOptions.Settings settings)
		{
			this.settings = settings;
			moveParameters = new FastArrayList_Int32_NoBitIndex(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void InitAtStartCalculateBestMove(GameStateVolatileAI gameState, ProcessorTimeRemaining processorTimeRemaining)
		{
			this.gameState = gameState;
			this.processorTimeRemaining = processorTimeRemaining;
			// The calculators are brought up to date with this state before any move is generated
			// or scored.
			settings.territoryAttackCost.InitAtStartCalculateBestMove(gameState, false);
			settings.territoryBonus.InitAtStartCalculateBestMove(gameState, false);
			settings.territoryAttacksMovement.InitAtStartCalculateBestMove(gameState, false);
		}

		#region --- Moves ---

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddNode(SearchTree.NodeList list, MoveType type)
		{
			// The node comes from the cache; a rejected node goes back with ReturnToCache, so only
			// accepted nodes enter the list.
			var node = SearchTree.Node.Create(list);
			gameState.Create_Move(type, moveParameters, node.Move, MoveAI.CalcHashCode(type, moveParameters));
			// The game state may change the type or tag the move Illegal_HIC; such a move is
			// dropped.
			if (node.Move.Type != type || (node.Move.Tags & MoveTagsType.Illegal_HIC) != 0)
			{
				node.ReturnToCache();
				return;
			}
			var parent = list.ParentNode;
			// Depth counts from the list's parent, and Turn rises only below an EndTurn: a parent
			// at depth 2, turn 0 whose move is EndTurn gives depth 3, turn 1.
			node.Depth = parent == null ? 0 : parent.Depth + 1;
			node.Turn = parent == null ? 0 : parent.Move.Type == MoveType.EndTurn ? parent.Turn + 1 : parent.Turn;
			list.Add(node);
		}

		/// <summary>Fills list with a node for each move the player to move can make now.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void GenerateMoves(SearchTree.NodeList list, bool allowCards)
		{
			var gs = gameState;
			var pt = gs.PlayerTurn;
			if (gs.GameStatus == GameStatusType.Ended)
				return;
			int player = pt.Player;

			if (allowCards && pt.CanHandInCards())
				GenerateHandInCards(list, pt);
			// When cards must be handed in and the list already holds nodes, nothing else is
			// offered; if no hand-in node was made, generation goes on.
			if (pt.MustHandInCards() && list.Count > 0)
				return;

			if (pt.CanReinforce())
			{
				moveParameters.Clear();
				AddNode(list, MoveType.Reinforce);
			}

			var territories = gs.GetPlayerState(player).Territories;
			if (pt.ArmiesToAdd > 0)
			{
				for (int i = 0; i < territories.Count; i++)
				{
					int t = territories[i];
					// Two options per territory, all allowed armies and a single one: max 5 gives
					// nodes for 5 and 1; max 1 gives one node.
					int max = gs.CalcArmiesMaxToAdd(t, pt.ArmiesToAdd);
					if (max <= 0 || !gs.IsAddArmiesAllowed(t, max).Succes)
						continue;
					moveParameters.Clear();
					moveParameters.Add(t, max);
					AddNode(list, MoveType.AddArmies);
					if (max > 1)
					{
						moveParameters.Clear();
						moveParameters.Add(t, 1);
						AddNode(list, MoveType.AddArmies);
					}
				}
			}

			if (pt.CanChangeActivationRoad())
			{
				for (int r = 0; r < gs.RoadsCount; r++)
				{
					if (!gs.IsChangeActivationRoadAllowed(r).Succes)
						continue;
					moveParameters.Clear();
					moveParameters.Add(r);
					AddNode(list, MoveType.ChangeActivationRoad);
				}
			}

			if (pt.CanAttack())
			{
				for (int i = 0; i < territories.Count; i++)
				{
					int source = territories[i];
					if (!gs.IsAttackAllowed(source).Succes)
						continue;
					var neighbors = gs.GetTerritoryState(source).Neighbors;
					for (int k = 0; k < neighbors.Count; k++)
					{
						int dest = neighbors[k];
						if (!gs.IsAttackAllowed(source, dest).Succes)
							continue;
						// All armies but one attack; with the half option, 7 also gives an attack
						// with 3.
						int armies = gs.GetTerritoryState(source).Armies - 1;
						GenerateAttack(list, source, dest, armies);
						if (settings.attackHalfArmies && armies > 3)
							GenerateAttack(list, source, dest, armies / 2);
					}
				}
			}

			if (pt.CanMove())
			{
				for (int i = 0; i < territories.Count; i++)
				{
					int source = territories[i];
					if (!gs.IsMoveArmiesAllowed(source).Succes)
						continue;
					var neighbors = gs.GetTerritoryState(source).Neighbors;
					for (int k = 0; k < neighbors.Count; k++)
					{
						int dest = neighbors[k];
						if (!gs.IsMoveArmiesAllowed(source, dest).Succes)
							continue;
						int armies = gs.CalcMovementsMax(source, dest, gs.GetTerritoryState(source).Armies, pt.ArmiesToMove);
						GenerateMove(list, source, dest, armies);
						if (settings.moveHalfArmies && armies > 3)
							GenerateMove(list, source, dest, armies / 2);
					}
				}
			}

			if (pt.CanEndTurn())
			{
				moveParameters.Clear();
				AddNode(list, MoveType.EndTurn);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenerateHandInCards(SearchTree.NodeList list, PlayerTurnAI pt)
		{
			if (cardCollections == null)
				cardCollections = CardCollectionResourceList.CreateOrGetFromCache();
			cardCollections.Clear(false, false);
			// Caps the armies a card collection may be worth, so collections are only looked for
			// up to that bound.
			int maxArmies = pt.PlayerState.CalcArmiesToAddPotential(UtilConstants.ResourceCount_ArmiesToAddCards_Max);
			gameState.GameStateConstant.RuleProfile.GetPossibleCardCollections_HIC_AI(cardCollections, ResourceType.All, pt.PlayerState.Cards,
				maxArmies, 0, int.MaxValue, int.MinValue);
			for (int i = 0; i < cardCollections.Count; i++)
			{
				var ccr = cardCollections[i];
				// Collections worth no resource become no move.
				if (ccr.ResourceCount <= 0)
					continue;
				moveParameters.Clear();
				moveParameters.Add(ccr.CardsToInt);
				moveParameters.Add(ccr.ResourceCount, (int)ccr.ResourceType);
				AddNode(list, MoveType.HandInCards);
			}
		}

		/// <summary>One attack node per outcome that the biases of the settings estimate (expected, pessimistic, optimistic dice).</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenerateAttack(SearchTree.NodeList list, int source, int dest, int armies)
		{
			// Only the outcome of the previous bias is remembered, so neighbouring biases with the
			// same armies left and the same conquered flag add one node, not several.
			int lastLeft = int.MinValue;
			bool lastConquered = false;
			for (int i = 0; i < settings.biases.Length; i++)
			{
				int arrived, armiesLeft;
				bool conquered = settings.territoryAttackCost.CalcAttack(gameState, source, dest, armies, settings.biases[i], out arrived, out armiesLeft);
				// No node when no armies arrive, as when the road loses them all or CalcArrived
				// returns 0.
				if (arrived <= 0 || (armiesLeft == lastLeft && conquered == lastConquered))
					continue;
				lastLeft = armiesLeft;
				lastConquered = conquered;
				moveParameters.Clear();
				moveParameters.Add(source, dest, armies, arrived, armiesLeft);
				if (conquered)
				{
					// A conquest becomes AttackSucces, anything else AttackFailure, each only if
					// the game state allows it with these numbers.
					if (gameState.IsAttack_SuccesAllowed(source, dest, armies, arrived, armiesLeft).Succes)
						AddNode(list, MoveType.AttackSucces);
				}
				else if (gameState.IsAttack_FailureAllowed(source, dest, armies, arrived, armiesLeft).Succes)
					AddNode(list, MoveType.AttackFailure);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenerateMove(SearchTree.NodeList list, int source, int dest, int armies)
		{
			if (armies <= 0)
				return;
			// The arrived armies are clamped to 0..CalcArmiesMaxToAdd(dest): 8 arriving where 5
			// fit counts as 5.
			int arrived = settings.territoryAttackCost.CalcArrived(gameState, source, dest, armies);
			int max = gameState.CalcArmiesMaxToAdd(dest);
			if (arrived > max)
				arrived = max;
			if (arrived < 0)
				arrived = 0;
			if (!gameState.IsMoveArmiesAllowed(source, dest, armies, arrived).Succes)
				return;
			moveParameters.Clear();
			moveParameters.Add(source, dest, armies, arrived);
			AddNode(list, MoveType.Move);
		}

		/// <summary>The way out when nothing else is found: end the turn.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void GenerateEndTurn(SearchTree.NodeList list)
		{
			// Lets the planner give the root at least one node when GenerateMoves added none.
			moveParameters.Clear();
			AddNode(list, MoveType.EndTurn);
		}

		#endregion --- Moves ---

		/// <summary>
		/// Scores the current state into node.Evaluation and returns its value for player:
		/// the own score against the opponents' mean and their strongest, less the lead of the opponents' leader.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal float Evaluate(SearchTree.Node node, int player)
		{
			// The analyzer writes one score per player into node.Evaluation, which is also what
			// the cooperation analyzer reads below.
			settings.influenceAnalyzer.CalculateScores(gameState, node.Evaluation);
			var scores = node.Evaluation.PlayerScores;
			float best = 0, sum = 0;
			int count = 0;
			for (int p = 0; p < scores.Length; p++)
			{
				// Players without territories count neither in the mean nor as the strongest.
				if (p == player || gameState.GetPlayerState(p).Territories.Count == 0)
					continue;
				sum += scores[p];
				count++;
				if (scores[p] > best)
					best = scores[p];
			}
			// With influenceWeight 0.5, own 10, strongest 12 and mean 8: 0.5 × (10 − 12) + 10 − 8
			// = 1. Since best starts at 0, it never drops below 0.
			float value = settings.influenceWeight * (scores[player] - best) + scores[player] - (count == 0 ? 0 : sum / count);
			// An ended game the player still holds land in is given a fixed large value, from
			// which the cooperation term is still subtracted.
			if (gameState.GameStatus == GameStatusType.Ended && gameState.GetPlayerState(player).Territories.Count > 0)
				value = float.MaxValue / 2;
			value -= settings.cooperationWeight * settings.cooperationAnalyzer.CalculateLeaderLead(gameState, node.Evaluation, player);
			// ScoreBest starts equal to Score; the planner raises it later from the children.
			node.Score = value;
			node.ScoreBest = value;
			return value;
		}
	}
}
