using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;


namespace Belmebex.AI_Shared.Engines.TurnPlanner
{
	/// <summary>
	/// Plans the rest of the own turn: scores every move the player can make now, then searches the best ones
	/// deeper (a beam of settings.biases.Length children per level) while the time or evaluation budget lasts,
	/// and leaves the move that leads to the best reachable state in root.BestNode.
	/// </summary>
	internal class Engine : Base
	{
		#region --- Members ---

		private readonly EngineOptions.Settings settings;
		private readonly int depthMin;
		private readonly MoveSorting.MoveScoreComparer comparer;
		private int player;

		#endregion --- Members ---

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Engine(EngineOptions.Settings settings, int depthMin)
			: base(new EngineControl.Controller(settings))
		{
			this.settings = settings;
			this.depthMin = depthMin;
			comparer = new MoveSorting.MoveScoreComparer();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void CalculateBestMove_Implementation()
		{
			var gameState = engineControl.gameState;
			player = gameState.PlayerTurn.Player;
			// When no move is generated, the root gets an end-turn child instead, so it still has
			// a child to score and pick.
			engineControl.GenerateMoves(root, true);
			if (root.Count == 0)
				engineControl.GenerateEndTurn(root);
			EvaluateChildren(root, true);
			// Each pass walks the existing tree again and adds one level. Nodes that are already
			// scored or expanded are reused.
			for (int depth = 1; depth <= depthMin + 2 && !BudgetTimeIsCompleted(millisecondsRemaining); depth++)
				SearchDeeper(root, depth);
			SetBestNodes(root);
		}

		/// <summary>Scores each child of list (at least the first one, whatever the budget); returns false when the budget ran out.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool EvaluateChildren(SearchTree.NodeList list, bool atLeastOne)
		{
			var gameState = engineControl.gameState;
			for (int i = 0; i < list.Count; i++)
			{
				var node = list[i];
				// float.MinValue marks a node that has not been scored yet, so repeated passes
				// skip scored nodes.
				if (node.Score > float.MinValue)
					continue;
				// The first child of the root is scored even with no budget left, so SetBestNodes
				// has a move to choose.
				if (!(atLeastOne && i == 0) && BudgetTimeIsCompleted(millisecondsRemaining))
					return false;
				gameState.ExecuteMove(node.Move, MoveDirectionType.TakeForward);
				engineControl.Evaluate(node, player);
				gameState.ExecuteMove(node.Move, MoveDirectionType.TakeBack);
				// Each evaluation also uses up one unit of the budget.
				millisecondsRemaining--;
			}
			return true;
		}

		/// <summary>Searches the best children of list one level deeper than they are now, up to depth levels below list.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SearchDeeper(SearchTree.NodeList list, int depth)
		{
			var gameState = engineControl.gameState;
			list.Sort(comparer);
			float best = float.MinValue;
			int searched = 0;
			for (int i = 0; i < list.Count && searched < settings.biases.Length; i++)
			{
				var node = list[i];
				if (node.Score <= float.MinValue)
					continue;
				// The scan follows comparer order and stops at the first node too far below the
				// best. With best 100 and pruneThreshold 0.2, a score under 80 ends it. Math.Abs
				// keeps the margin below a negative best: -100 gives -120.
				if (best == float.MinValue)
					best = node.Score;
				else if (node.Score < best - settings.pruneThreshold * Math.Abs(best))
					break;
				// End and resign moves are not expanded and take no place in the beam.
				if (node.Move.Type == MoveType.EndTurn || node.Move.Type == MoveType.Resign)
					continue;
				if (BudgetTimeIsCompleted(millisecondsRemaining))
					return;
				searched++;
				gameState.ExecuteMove(node.Move, MoveDirectionType.TakeForward);
				if (node.Children == null)
				{
					node.Children = SearchTree.NodeList.GetFromCache(20, node);
					// Children are generated only while the game goes on and the player is still
					// to move. Otherwise the list stays empty and the node is a leaf.
					if (gameState.GameStatus != GameStatusType.Ended && gameState.PlayerTurn.Player == player)
						engineControl.GenerateMoves(node.Children, node.Move.Type != MoveType.HandInCards);
				}
				EvaluateChildren(node.Children, false);
				if (depth > 1)
					SearchDeeper(node.Children, depth - 1);
				// Take back only after the subtree is done, so each sibling starts from this
				// level's state.
				gameState.ExecuteMove(node.Move, MoveDirectionType.TakeBack);
				BackUp(node);
			}
		}

		/// <summary>A node is worth its own score, raised by a share of the best state its children reach.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BackUp(SearchTree.Node node)
		{
			float bestChild = float.MinValue;
			for (int i = 0; i < node.Children.Count; i++)
				if (node.Children[i].ScoreBest > bestChild)
					bestChild = node.Children[i].ScoreBest;
			node.ScoreBest = node.Score;
			if (bestChild > node.Score)
				node.ScoreBest = node.Score + settings.lookAheadDiscount * (bestChild - node.Score);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetBestNodes(SearchTree.NodeList list)
		{
			list.BestNode = null;
			for (int i = 0; i < list.Count; i++)
			{
				var node = list[i];
				if (node.Score <= float.MinValue)
					continue;
				// Ties keep the earlier node. BestNode stays null when no child was scored.
				if (list.BestNode == null || node.ScoreBest > list.BestNode.ScoreBest)
					list.BestNode = node;
				if (node.Children != null)
					SetBestNodes(node.Children);
			}
		}
	}
}
