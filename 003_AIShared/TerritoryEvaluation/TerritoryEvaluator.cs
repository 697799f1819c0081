/*
 * Keeps a set of territory nodes for the AI and reuses them across searches through a static pool.
 * Each node registers itself in one list of all nodes and in per-territory lists for the
 * territories where its move chain created barriers. Territory events are forwarded only to the
 * nodes in that territory's list. At the start of each best-move calculation the cached state is
 * compared with the new one to decide whether to keep the nodes, drop them, rebuild the index or
 * apply only the latest move. GetSortedNodes refreshes each node's count and sorts the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.Map;
namespace TerritoryEvaluation
{
	internal class TerritoryEvaluator : MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.JKDAKKPKLOPNFGKPAICCBIJJMJFHODGAIMHG
	{
		/// <summary>
		/// Shared by every evaluator instance: ReleaseNodes returns nodes here and CreateNode takes
		/// them back out, last in first out.
		/// </summary>
		private static List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM> nodePool;

		private static TerritoryNodeComparer nodeComparer;

		/// <summary>
		/// Snapshot of the state from the previous call, used together with the hash and instance
		/// counter to detect changes.
		/// </summary>
		private GameStateVolatileAI lastGameState;

		private int lastInstanceCounter;

		private uint lastHashCode;

		/// <summary>
		/// One list per player, refilled from that player's current Territories by
		/// ResetPlayerTerritories.
		/// </summary>
		internal FastArrayList_Int32[] PlayerTerritories;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static TerritoryEvaluator()
		{
			nodePool = new List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
			nodeComparer = new TerritoryNodeComparer();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TerritoryEvaluator(OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP owner)
			: base(owner)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetPlayerTerritories(bool create)
		{
			if (create)
			{
				PlayerTerritories = new FastArrayList_Int32[ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH];
				for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				{
					PlayerTerritories[player] = new FastArrayList_Int32(false);
				}
			}
			// Runs whether or not the lists were just created, so reused lists drop their old
			// contents before being refilled.
			for (int player_ = 0; player_ < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player_++)
			{
				PlayerTerritories[player_].Clear();
				PlayerTerritories[player_].Add(KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[player_].Territories);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReleaseNodes(bool create)
		{
			// Every node in both lists goes back to the pool before the lists are cleared, so no
			// node object is lost.
			for (int i = 0; i < CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Count; i++)
			{
				nodePool.Add(CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH[i]);
			}
			CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Clear();
			for (int i_ = 0; i_ < JPCDJAEGDPAHBMJHKPIBHLIIJMPFKOPEBCAA.Count; i_++)
			{
				nodePool.Add(JPCDJAEGDPAHBMJHKPIBHLIIJMPFKOPEBCAA[i_]);
			}
			JPCDJAEGDPAHBMJHKPIBHLIIJMPFKOPEBCAA.Clear();
			// The per-territory index is null until the first call with create set, hence the
			// check.
			if (MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF != null)
			{
				for (int territory = 0; territory < MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF.Length; territory++)
				{
					MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory].Clear();
				}
			}
			// Only a full reset allocates a fresh index, with one empty list per territory slot.
			if (create)
			{
				MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF = new List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>[KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ];
				for (int territory_ = 0; territory_ < MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF.Length; territory_++)
				{
					MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory_] = new List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void JBAICFJNFLJAKGEMLBNPGEAKOCOMGDKBOPFL(int territory, int player, MoveDirectionType direction)
		{
			// The count is read once, so nodes added to this list during dispatch are not visited
			// in the same call.
			for (int count = MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory].Count, i = 0; i < count; i++)
			{
				MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory][i].JBAICFJNFLJAKGEMLBNPGEAKOCOMGDKBOPFL(territory, player, direction);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void HCHINJLLKEBBNKDLAOHCHOHACHGEEANJJFGP(int territory, int player, int first, int second, int third, MoveDirectionType direction)
		{
			// Same routing as the single-territory event: only nodes registered under this
			// territory receive it.
			for (int count = MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory].Count, i = 0; i < count; i++)
			{
				MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory][i].HCHINJLLKEBBNKDLAOHCHOHACHGEEANJJFGP(territory, player, first, second, third, direction);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void MLCPLBANODMFEBFEFLDHACJFNIKAAKKAHKEN(int territory, int player, int first, int second, MoveDirectionType direction)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(GameStateVolatileAI gameState)
		{
			bool fullReset = false;
			bool changed = false;
			// Reports whether the state differs from the cached snapshot and whether the cached
			// nodes must be discarded together with the index.
			HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(lastGameState, lastHashCode, lastInstanceCounter, gameState, out fullReset, out changed);
			base.InitAtStartCalculateBestMove(gameState);
			if (changed)
			{
				// The old state is kept so its player, turn and move counters can be compared
				// after the cache fields move on.
				GameStateVolatileAI previousState = lastGameState;
				lastGameState = gameState;
				lastHashCode = lastGameState.HashCode;
				lastInstanceCounter = lastGameState.InstanceCounter;
				if (fullReset)
				{
					ReleaseNodes(true);
				}
				else if (lastGameState.PlayerTurn.Player != previousState.PlayerTurn.Player || lastGameState.TurnCount != previousState.TurnCount)
				{
					ReleaseNodes(false);
				}
				else if (lastGameState.LastMove != previousState.LastMove + 1)
				{
					ReleaseNodes(false);
				}
				else if (lastGameState.MovesHistoryThisTurn.Length > 0)
				{
					MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(lastGameState.MovesHistoryThisTurn[lastGameState.MovesHistoryThisTurn.Length - 1]);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TerritoryNode CreateNode(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE moveNode, int playerIndex, BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC first, BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC second, int endValue)
		{
			TerritoryNode node = null;
			// Removing from the end of the pool avoids shifting the list; a new node is built only
			// when the pool is empty.
			if (nodePool.Count > 0)
			{
				node = (TerritoryNode)nodePool[nodePool.Count - 1];
				nodePool.RemoveAt(nodePool.Count - 1);
			}
			else
			{
				node = new TerritoryNode();
			}
			// Initialize registers the node in the evaluator's lists, so callers must not add it
			// again.
			node.Initialize(this, moveNode, playerIndex, first, second, endValue);
			return node;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM> GetSortedNodes()
		{
			// Counts are refreshed first because the comparer reads TerritoryCount.
			for (int i = 0; i < CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Count; i++)
			{
				((TerritoryNode)CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH[i]).UpdateTerritoryCount();
			}
			CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Sort(nodeComparer);
			// Returns the evaluator's own list, sorted in place.
			return CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH;
		}
	}
}
