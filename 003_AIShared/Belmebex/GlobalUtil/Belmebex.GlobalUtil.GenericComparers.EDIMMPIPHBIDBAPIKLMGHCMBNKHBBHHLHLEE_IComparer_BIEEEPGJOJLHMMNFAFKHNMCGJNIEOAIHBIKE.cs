/*
 * Orders move candidates by ascending Priority and puts any candidate whose priority is at or
 * below float.MinValue last.
 */
using Belmebex.Game;
using Belmebex.GlobalUtil;
using System.Collections;
using System.Collections.Generic;
using Belmebex.Game.Influence.Move;
using Belmebex.AI_Shared.MoveEvaluation;

namespace Belmebex.GlobalUtil
{
	internal class MoveCandidatePriorityComparer : IComparer<MoveCandidate>
	{
		public MoveCandidatePriorityComparer()
		{
		}

		int IComparer<MoveCandidate>.Compare(MoveCandidate interimValue_k, MoveCandidate interimValue_l)
		{
			if (interimValue_k == interimValue_l)
				return 0;

			float prio_k = interimValue_k.Priority;
			float prio_l = interimValue_l.Priority;

			if (prio_k <= float.MinValue)
			{
				return 1;
			}

			if (prio_l <= float.MinValue)
			{
				return -1;
			}

			if (prio_l > prio_k)
				return -1;

			if (prio_k > prio_l)
				return 1;

			// Distinct candidates with equal priority return 1 rather than 0, so the result
			// depends on argument order.
			return 1;
		}
	}
}
