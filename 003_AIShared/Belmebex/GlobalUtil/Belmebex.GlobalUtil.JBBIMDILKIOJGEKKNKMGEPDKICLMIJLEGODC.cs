/*
 * Holds one float per player, reusable through IReUsable, with helpers that copy, add, add with a
 * weight and subtract such arrays element by element.
 */
using System;
using Belmebex.GlobalUtil;
using MoveCandidate = Belmebex.AI_Shared.Engines.SearchTree.Node;

namespace Belmebex.GlobalUtil
{
	internal class PlayerValueArray : IReUsable
	{
		internal float[] _maxValues;
		internal MoveCandidate MoveCandidate;
		internal float[] PlayerScores { get { return _maxValues; } }

		internal PlayerValueArray(MoveCandidate parent)
		{
			MoveCandidate = parent;
		}

		/// <summary>
		/// Keeps the existing array when the length matches and allocates a new one otherwise. The
		/// array is zeroed in both cases.
		/// </summary>
		internal void ReUse_And_InitEmpty(int maxPlayers)
		{
			if (_maxValues == null || _maxValues.Length != maxPlayers)
			{
				_maxValues = new float[maxPlayers];
			}

			System.Array.Clear(_maxValues, 0, _maxValues.Length);
		}

		internal void CopyFrom(PlayerValueArray values )
		{
			ReUse_And_InitEmpty(values._maxValues.Length);

            for (int i = 0; i < values._maxValues.Length; i++)
			{
				_maxValues[i] = values._maxValues[i];
			}
		}

		/// <summary>
		/// Loops over the argument's length, so this array must be at least as long.
		/// </summary>
		internal void Sum(PlayerValueArray values)
		{
			for (int i = 0; i < values._maxValues.Length; i++)
			{
				_maxValues[i] += values._maxValues[i];
			}
		}

		internal void Sum(PlayerValueArray values, float factor)
		{
			for (int i = 0; i < values._maxValues.Length; i++)
			{
				_maxValues[i] += values._maxValues[i] * factor;
			}
		}

		/// <summary>
		/// Stores values2 minus values1 and loops over this array's length. For example, values1
		/// {1,2} and values2 {4,3} give {3,1}.
		/// </summary>
		internal void SubtractFrom(PlayerValueArray values1, PlayerValueArray values2)
		{
			for (int i = 0; i < _maxValues.Length; i++)
			{
				_maxValues[i] = values2._maxValues[i] - values1._maxValues[i];
			}
		}

		/// <summary>
		/// Zeroes the array without resizing it; a null array stays null.
		/// </summary>
		public void ReUse()
		{
			if (_maxValues != null)
				System.Array.Clear(_maxValues, 0, _maxValues.Length);
		}
	}
}
