/*
 * Holds one float weight per move type, indexed by converting the MoveType flag value through
 * FlagEnumValToSequentialVal, so GetWeight and SetWeight share the same slot for each type.
 */
using System;
using Belmebex.Game;

namespace Utilities
{
	internal class MoveTypeWeights
	{
		internal float[] Weights;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal MoveTypeWeights()
		{
			// The array has one slot fewer than the number of MoveType values, and every slot
			// starts at 1 so that unset types do not change a product.
			this.Weights = new float[Enum.GetValues(typeof(Belmebex.Game.MoveType)).Length - 1];
			for (int i = 0; i < this.Weights.Length; i++)
			{
				this.Weights[i] = 1f;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal float GetWeight(Belmebex.Game.MoveType moveType)
		{
			return this.Weights[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)moveType)];
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void SetWeight(Belmebex.Game.MoveType moveType, float weight)
		{
			this.Weights[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)moveType)] = weight;
		}
	}
}
