using System;
using Belmebex.Game;
using Belmebex.AI_Shared.Determinism.HashTree;
using Belmebex.AI_Shared.Determinism.Settings;
using Belmebex.AI_Shared.Determinism.Instrumentation;

using Belmebex.AI_Shared.Engines;

namespace Belmebex.AI_Shared.Determinism {
	/// <summary>
	/// Evaluates the tree of HashNodes recursively. Instead of a queue the usual recursive calling stack serves
	/// for storing not evaluated nodes.
	/// 
	/// For each level first the HashNodes of all rules are calculated. Each node that is not evaluated yet is applied,
	/// its children are evaluated recursively and the node is undone again. When all children are evaluated the values
	/// of the level are propagated.
	/// 
	/// When the computing time has run out, no further levels are entered unless the stop condition is ignored.
	/// </summary>
	internal class AIE_Determinism_BreadthFirst : Base {
		private bool ignoreStopCondition;
		private GameStateVolatileAI lastGameState;

		internal AIE_Determinism_BreadthFirst(EngineSettings settings, bool ignoreStopCondition) : base(settings) {
			EngineTracker.Register();
			this.ignoreStopCondition = ignoreStopCondition;
		}

		/// <summary>
		/// Each level is calculated, its unevaluated nodes are expanded depth-first, and only then
		/// are its values propagated, so propagation always sees the values of all children.
		/// </summary>
		private void CalculateTree(HashNodeList nodes, int level) {
			// The stop check comes before the hash nodes of the level are calculated, so a stopped
			// level adds no nodes and propagates nothing.
			if (!ignoreStopCondition && MustStop(level)) {
				return;
			}
			Evaluator.CalculateHashNodes(level, nodes, ref nodeCounter);
			for (int count = nodes.Count, i = 0; i < count; i++) {
				HashNode node = nodes[i];
				if (!IsSkipped(node, level)) {
					Evaluator.ApplyMove(node);
					// Children lists are created only when missing, so lists from earlier calls
					// are reused.
					if (node.Children == null) {
						node.Children = HashNodeList.Create(5, node);
					}
					CalculateTree(node.Children, level + 1);
					// Each ApplyMove must be paired with UndoMove so the next sibling starts from
					// this level's position.
					Evaluator.UndoMove(node);
				}
			}
			Evaluator.PropagateValues(level, nodes);
		}

		private bool IsSkipped(HashNode node, int level) {
			return node.IsEvaluated;
		}

		internal override void InitAtStartCalculateBestMove(GameStateVolatileAI gameState) {
			base.InitAtStartCalculateBestMove(gameState);
			if (lastGameState != gameState) {
				lastGameState = gameState;
			}
		}

		internal override void CalculateTree() {
			CalculateTree(RootNodes, StartLevel);
			Evaluator.DetermineBestMove(RootNodes);
		}
	}
}
