using System;
using Belmebex.AI_Shared.Determinism.HashTree;
using Belmebex.AI_Shared.Determinism.Sorting;
using Belmebex.AI_Shared.Determinism.Queueing;
using Belmebex.AI_Shared.Determinism.Util;
using Belmebex.AI_Shared.Determinism.Settings;
using Belmebex.AI_Shared.Determinism.Instrumentation;

using System.Collections;
using System.Collections.Generic;

using Belmebex.Game;

using Belmebex.AI_Shared.Engines;

namespace Belmebex.AI_Shared.Determinism {
	/// <summary>
	/// Evaluates the tree of HashNodes level by level. The nodes of the first level are sorted in a defined order.
	/// Nodes whose value differs from the value of their parent node are not expanded at once, but are put into a
	/// sorted queue. They are taken from the queue in rising bands of values, so that nodes with lower values are
	/// expanded first.
	/// 
	/// The search goes on as long as more than one root node is left, the computing time has not run out and the
	/// state of the root nodes allows further calculation.
	/// </summary>
	internal class AIE_SmartBreadthFirst : Base {
		private int loopCount;
		private HashNodeOrderComparer nodeOrderComparer;
		private int lowestValue;
		private int highestValue;
		private int valueStep;
		private int currentValue;
		private List<HashNode> pathNodes;
		private SortedList<HashNode, object> openNodes;
		private HashNodeQueueComparer openNodesComparer;
		private GameStateVolatileAI lastGameState;
		private int lastInstanceCounter;
		private uint lastHashCode;

		internal AIE_SmartBreadthFirst(EngineSettings settings, int valueStep) : base(settings) {
			EngineTracker.Register();
			nodeOrderComparer = new HashNodeOrderComparer();
			pathNodes = new List<HashNode>();
			this.valueStep = valueStep;
			openNodesComparer = new HashNodeQueueComparer();
			openNodes = new SortedList<HashNode, object>(openNodesComparer);
		}

		private HashNode DequeueNextNode() {
			HashNode next = null;
			IList<HashNode> keys = openNodes.Keys;
			if (keys.Count > 0) {
				while (next == null) {
					for (int i = keys.Count - 1; i >= 0; i--) {
						HashNode candidate = keys[i];
						if (candidate.Value <= currentValue) {
							next = candidate;
							openNodes.RemoveAt(i);
							break;
						}
					}
					if (next == null) {
						if (currentValue == lowestValue) {
							lowestValue++;
							highestValue++;
							currentValue++;
						} else {
							currentValue++;
							if (currentValue > highestValue) {
								highestValue += valueStep;
							}
						}
					} else if (next.Value == currentValue) {
						currentValue++;
						if (currentValue > highestValue) {
							highestValue += valueStep;
							currentValue = lowestValue;
						}
					}
				}
			}
			return next;
		}

		private void CalculateTree(HashNodeList nodes, int level) {
			if (MustStop(level)) {
				return;
			}
			Evaluator.CalculateHashNodes(level, nodes, ref nodeCounter);
			int count = nodes.Count;
			if (level == 0) {
				nodes.Sort(nodeOrderComparer);
			}
			for (int i = 0; i < count; i++) {
				HashNode node = nodes[i];
				if (IsPostponed(node, level)) {
					if (!node.IsEvaluated) {
						openNodes.Add(node, null);
					}
				} else {
					Evaluator.ApplyMove(node);
					if (node.Children == null) {
						node.Children = HashNodeList.Create(5, node);
					}
					CalculateTree(node.Children, level + 1);
					Evaluator.UndoMove(node);
				}
			}
			Evaluator.PropagateValues(level, nodes);
		}

		private bool IsPostponed(HashNode node, int level) {
			if (node.IsEvaluated) {
				return true;
			}
			if (node.ParentList.ParentNode == null) {
				return node.Value != -1;
			}
			return node.Value != node.ParentList.ParentNode.Value;
		}

		private void SwitchPath(HashNode fromNode, HashNode toNode) {
			pathNodes.Clear();
			while (toNode != null) {
				pathNodes.Add(toNode);
				toNode = toNode.ParentList.ParentNode;
			}
			while (fromNode != null) {
				int index = pathNodes.IndexOf(fromNode);
				if (index >= 0) {
					for (int i = index - 1; i >= 0; i--) {
						Evaluator.ApplyMove(pathNodes[i]);
					}
					return;
				}
				Evaluator.UndoMove(fromNode);
				fromNode = fromNode.ParentList.ParentNode;
			}
			for (int i = pathNodes.Count - 1; i >= 0; i--) {
				Evaluator.ApplyMove(pathNodes[i]);
			}
		}

		internal override void InitAtStartCalculateBestMove(GameStateVolatileAI gameState) {
			bool isSameGame = false;
			bool isNewGameState = false;
			GameStateTracker.Compare(lastGameState, lastHashCode, lastInstanceCounter, gameState, out isSameGame, out isNewGameState);
			base.InitAtStartCalculateBestMove(gameState);
			// the queue of postponed nodes is kept only while the same game state is considered
			if (isNewGameState) {
				lastGameState = gameState;
				lastHashCode = lastGameState.HashCode;
				lastInstanceCounter = lastGameState.InstanceCounter;
				loopCount = 0;
				lowestValue = 0;
				highestValue = 0;
				currentValue = 0;
				openNodes.Clear();
			}
		}

		internal override void CalculateTree() {
			HashNode previousNode = null;
			do {
				HashNode node = DequeueNextNode();
				int level = StartLevel;
				HashNodeList nodes = null;
				if (node == null) {
					if (RootNodes.Count != 0) {
						break;
					}
					nodes = RootNodes;
				} else {
					level = node.Level + 1;
					if (node.Children == null) {
						node.Children = HashNodeList.Create(5, node);
					}
					nodes = node.Children;
				}
				SwitchPath(previousNode, node);
				CalculateTree(nodes, level);
				previousNode = node;
				loopCount++;
			} while (RootNodes.Count > 1 && !MustStop(int.MaxValue) && ((int)RootNodes.State & -1089) != 0);
			SwitchPath(previousNode, null);
			Evaluator.DetermineBestMove(RootNodes);
		}
	}
}
