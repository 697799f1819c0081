/*
 * Represents a candidate outcome for one player. It starts from that player's current territories
 * and collects the territories where barriers were created along a chain of move nodes. It then
 * registers itself with the owning evaluator so that territory events reach it.
 * UpdateTerritoryCount gives it the value used for sorting.
 */
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.Map;
namespace TerritoryEvaluation
{
	internal class TerritoryNode : MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM
	{
		internal int EndValue;

		internal FastArrayList_Int32 Territories;
		/// <summary>
		/// Distinct territory indices taken from BarrierCreate moves on the chain; each one keys a
		/// list in the evaluator's per-territory index.
		/// </summary>
		internal FastArrayList_Int32 BarrierTerritories;

		internal int PlayerIndex;

		internal int TerritoryCount;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static TerritoryNode()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TerritoryNode()
		{
			// The lists are created once and only cleared on reuse, so pooled nodes keep their
			// storage.
			Territories = new FastArrayList_Int32(false);
			BarrierTerritories = new FastArrayList_Int32(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Initialize(TerritoryEvaluator evaluator, PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE moveNode, int playerIndex, BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC first, BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC second, int endValue)
		{
			base.BBADKPKEOFKDCIAMIPONAHBJKGMDNJJEMGGA(evaluator);
			PlayerIndex = playerIndex;
			EndValue = endValue;
			// Clearing is needed because a pooled node still holds data from its previous use.
			Territories.Clear();
			BarrierTerritories.Clear();
			Territories.Add(DMKDOBAKHGDPKMAGDKEKMHANIINDHMGENOND.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[PlayerIndex].Territories);
			if (moveNode != null)
			{
				CollectBarriers(moveNode);
			}
			FJHOOODIDBDFPMHMONJHAOGDMNKIMJPLEAHK(first, second);
			// Reads the backing array directly; only the first Count entries are valid.
			int[] barriers = BarrierTerritories.Array;
			for (int count = BarrierTerritories.Count, i = 0; i < count; i++)
			{
				int territory = barriers[i];
				// This registration is what lets the evaluator route events for this territory to
				// this node.
				DMKDOBAKHGDPKMAGDKEKMHANIINDHMGENOND.MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[territory].Add(this);
			}
			DMKDOBAKHGDPKMAGDKEKMHANIINDHMGENOND.CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Add(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectBarriers(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE moveNode)
		{
			// Follows GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF
			// from node to node and stops when either that link or the next node is null.
			for (; moveNode != null; moveNode = moveNode.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF)
			{
				CollectBarrier(moveNode);
				if (moveNode.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null)
				{
					break;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CollectBarrier(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE moveNode)
		{
			// Only BarrierCreate moves count; the first original parameter is used as the
			// territory, and a territory already listed is skipped.
			if (moveNode.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == MoveType.BarrierCreate && !BarrierTerritories.Contains(moveNode.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ParametersOriginal[0]))
			{
				BarrierTerritories.Add(moveNode.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ParametersOriginal[0]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override bool AGPPKEHKNMMPFDCGIGGJAOGDOCGJJBNCDAPC()
		{
			return DDBACBBONAHCDPBOIDGAKBDPPLIDDOANOIBI == 0u;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateTerritoryCount()
		{
			// Must be refreshed before sorting, and GetSortedNodes does this for every node.
			TerritoryCount = Territories.CountSumDifferentItems(DMKDOBAKHGDPKMAGDKEKMHANIINDHMGENOND.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[PlayerIndex].Territories);
		}
	}
}
