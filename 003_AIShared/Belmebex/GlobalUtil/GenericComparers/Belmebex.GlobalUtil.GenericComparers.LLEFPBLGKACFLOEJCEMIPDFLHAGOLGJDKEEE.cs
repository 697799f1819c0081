/*
 * Comparers that order source/destination index pairs for sorting. All of them except
 * InfluenceDistanceComparer get their lookup arrays through
 * INIT_ALREADY_ESTIMATED_DISTANCES_BY_DEST, which must run before any Compare call. The arrays are
 * held by reference, so the caller's later writes affect the ordering. InfluenceDistanceComparer
 * instead reads a buffer field that the caller sets directly.
 */
using System.Collections.Generic;

using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.Game.Influence.Move;

namespace Belmebex.GlobalUtil.GenericComparers
{
    internal class DestPrioComparer : IComparer<SourceDestCombi>, IComparer<int>
    {
        /// <summary>
        /// Row of _prios used for the comparison; the caller sets it before sorting.
        /// </summary>
        internal int PrioIndex;
        private int[] _alreadyEstimatedDistancesByDest;
        private int[] _destArr;
        private float[,] _prios;

		internal void INIT_ALREADY_ESTIMATED_DISTANCES_BY_DEST(int[] alreadyEstimatedDistancesByDest, int[] destArr, float[,] prios)
		{
			_alreadyEstimatedDistancesByDest = alreadyEstimatedDistancesByDest;
			_destArr = destArr;
            _prios = prios;
		}

        /// <summary>
        /// Maps each destination through _destArr to a group. Within the same group, a larger
        /// already-estimated distance sorts first: distances 5 and 3 give 3-5 = -2, so the first
        /// pair comes first. Across different groups, the higher _prios value sorts later, and
        /// equal priorities return -1.
        /// </summary>
        public int Compare(SourceDestCombi source_Dest_Combi_1, SourceDestCombi source_Dest_Combi_2)
		{
			int temp1 = _destArr[source_Dest_Combi_1._dest];
			int temp2 = _destArr[source_Dest_Combi_2._dest];

            if (temp1 == temp2)
            {
                int temp3 = _alreadyEstimatedDistancesByDest[source_Dest_Combi_2._dest] - _alreadyEstimatedDistancesByDest[source_Dest_Combi_1._dest];

                return temp3;
            }

            if (_prios[PrioIndex, temp1] > _prios[PrioIndex, temp2])
                return 1;

            return -1;
            
		}

        /// <summary>
        /// Applies the same rule as the pair overload, but to raw destination indices.
        /// </summary>
        public int Compare(int dest_1, int dest_2)
        {
            int temp1 = _destArr[dest_1];
            int temp2 = _destArr[dest_2];

            if (temp1 == temp2)
            {
                int temp3 = _alreadyEstimatedDistancesByDest[dest_2] - _alreadyEstimatedDistancesByDest[dest_1];

                return temp3;
            }

            if (_prios[PrioIndex, temp1] > _prios[PrioIndex, temp2])
                return 1;

            return -1;
        }
    }

    internal class EstimatedDistanceComparer : IComparer<SourceDestCombi>
    {
        private int[] _alreadyEstimatedDistancesByDest;

		internal void INIT_ALREADY_ESTIMATED_DISTANCES_BY_DEST(int[] alreadyEstimatedDistancesByDest)
		{
			_alreadyEstimatedDistancesByDest = alreadyEstimatedDistancesByDest;
		}

		/// <summary>
		/// Orders by descending already-estimated distance of the destination.
		/// </summary>
		public int Compare(SourceDestCombi source_Dest_Combi_1, SourceDestCombi source_Dest_Combi_2)
		{
			int temp3 = _alreadyEstimatedDistancesByDest[source_Dest_Combi_2._dest] - _alreadyEstimatedDistancesByDest[source_Dest_Combi_1._dest];

			return temp3;
		}
    }

    internal class RemainingDistanceComparer : IComparer<SourceDestCombi>
    {
        private int[] _alreadyEstimatedDistancesByDest;
        private int[,] _allSourceToDestDistance;

		internal void INIT_ALREADY_ESTIMATED_DISTANCES_BY_DEST(int[] alreadyEstimatedDistancesByDest, int[,] allSourceToDestDistance)
		{
			_alreadyEstimatedDistancesByDest = alreadyEstimatedDistancesByDest;
            _allSourceToDestDistance = allSourceToDestDistance;
		}

		/// <summary>
		/// Orders by ascending remaining distance, meaning source-to-destination distance minus the
		/// already-estimated distance. For example, 7-3 = 4 against 6-1 = 5 returns -1, so the
		/// first pair comes first.
		/// </summary>
		public int Compare(SourceDestCombi source_Dest_Combi_1, SourceDestCombi source_Dest_Combi_2)
		{
            int temp1 = _allSourceToDestDistance[source_Dest_Combi_1._source, source_Dest_Combi_1._dest] - _alreadyEstimatedDistancesByDest[source_Dest_Combi_1._dest];
            int temp2 = _allSourceToDestDistance[source_Dest_Combi_2._source, source_Dest_Combi_2._dest] - _alreadyEstimatedDistancesByDest[source_Dest_Combi_2._dest];
            return temp1 - temp2;
		}
    }

    internal class InfluenceDistanceComparer : IComparer<SourceDestCombi>
    {
        internal Influence[,] _matrixCalcOutput_Buffer;

		/// <summary>
		/// Orders by ascending Distance plus ExtraMovements1stArmy taken from the buffer cell for
		/// each pair.
		/// </summary>
		public int Compare(SourceDestCombi source_Dest_Combi_1, SourceDestCombi source_Dest_Combi_2)
		{
            Influence inf1 = _matrixCalcOutput_Buffer[source_Dest_Combi_1._source, source_Dest_Combi_1._dest];
            Influence inf2 = _matrixCalcOutput_Buffer[source_Dest_Combi_2._source, source_Dest_Combi_2._dest];

            int result1 = inf1.Distance + inf1.ExtraMovements1stArmy;
            int result2 = inf2.Distance + inf2.ExtraMovements1stArmy;

            return result1 - result2;
		}
    }

    internal class TotalDistanceComparer : IComparer<SourceDestCombi>
    {
        private int[] _alreadyEstimatedDistancesByDest;
        private int[] _sourceArmies;
        private int[] _armyDoubleTo;
        private int[,] _allSourceToDestDistance;

		internal void INIT_ALREADY_ESTIMATED_DISTANCES_BY_DEST(int[] alreadyEstimatedDistancesByDest, int[] sourceArmies, int[] armyDoubleTo, int[,] allSourceToDestDistance)
		{
			_alreadyEstimatedDistancesByDest = alreadyEstimatedDistancesByDest;
            _sourceArmies = sourceArmies;
            _armyDoubleTo = armyDoubleTo;
            _allSourceToDestDistance = allSourceToDestDistance;
		}

		/// <summary>
		/// Orders by descending total distance, the already-estimated distance plus the
		/// source-to-destination distance; for example, 2+3 and 1+4 tie at 5.
		/// </summary>
		public int Compare(SourceDestCombi source_Dest_Combi_1, SourceDestCombi source_Dest_Combi_2)
		{
            if (source_Dest_Combi_1 == source_Dest_Combi_2)
                return 0;

            int temp1 = _alreadyEstimatedDistancesByDest[source_Dest_Combi_1._dest] + _allSourceToDestDistance[source_Dest_Combi_1._source, source_Dest_Combi_1._dest];
            int temp2 = _alreadyEstimatedDistancesByDest[source_Dest_Combi_2._dest] + _allSourceToDestDistance[source_Dest_Combi_2._source, source_Dest_Combi_2._dest];

            int result = temp2 - temp1;

            if (result == 0)
            {
                // On a tie, a source is flagged when its armies are no more than the total and its
                // _armyDoubleTo entry is 1.
                bool sourceTemp1 = (_sourceArmies[source_Dest_Combi_1._source] <= temp1 && _armyDoubleTo[source_Dest_Combi_1._source] == 1);
                bool sourceTemp2 = (_sourceArmies[source_Dest_Combi_2._source] <= temp2 && _armyDoubleTo[source_Dest_Combi_2._source] == 1);

                // When both sources are flagged, the pairs order by ascending destination index.
                if (sourceTemp1)
                {
                    if (sourceTemp2)
                    {
                        return source_Dest_Combi_1._dest - source_Dest_Combi_2._dest;
                    }
                }

                // When only one source is flagged, that pair sorts later.
                if (sourceTemp1)
                    return 1;

                if (sourceTemp2)
                    return -1;

                // When neither is flagged, pairs order by ascending source armies. If the armies
                // are equal, equal _armyDoubleTo values fall back to destination order, and
                // otherwise the higher _armyDoubleTo sorts first.
                int temp3 = _sourceArmies[source_Dest_Combi_1._source] - _sourceArmies[source_Dest_Combi_2._source];

                if (temp3 == 0)
                {
                    if (_armyDoubleTo[source_Dest_Combi_2._source] == _armyDoubleTo[source_Dest_Combi_1._source])
                        return source_Dest_Combi_1._dest - source_Dest_Combi_2._dest;   //Nicht schlecht
                    else
                        return _armyDoubleTo[source_Dest_Combi_2._source] - _armyDoubleTo[source_Dest_Combi_1._source];
                }

                return temp3;
            }

            return result;
		}
    }
}
