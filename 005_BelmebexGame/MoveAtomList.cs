using System;

using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    /// <summary>
    /// CAn hold atomic moves. One of the members of a Move.
    /// </summary>
    [Serializable]
    public class MoveAtomList : FastArrayList<FastArrayList_Int32_NoBitIndex>
    {
        #region Constructors & destructor


        /// <summary>
        /// Default constructor.
        /// </summary>
        internal MoveAtomList()
            : base(5, true)
        {
        }

        /// <summary>
        /// Clone constructor.
        /// </summary>
        /// <param name="other"></param>
        MoveAtomList(MoveAtomList other)
        {
            // Deep copy: each atom list is cloned, so clearing or reusing atoms of the copy leaves
            // the original intact. The array is sized to the exact count.
            _count = other.Count;

            // Make copy
            _array = new FastArrayList_Int32_NoBitIndex[_count];
            _preserveOrder = other.PreserveOrder;
            int i;
            for (i = 0; i < _array.Length; i++)
            {
                FastArrayList_Int32_NoBitIndex localFslCoordinateStack = other._array[i];
                _array[i] = localFslCoordinateStack.Clone();
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Reuses or creates an empty item and adds it to the list.
        /// </summary>
        /// <returns></returns>
        internal FastArrayList_Int32_NoBitIndex NextItem()
        {
            // A null result means no spare item is available and a new one is allocated. A reused
            // item is cleared so earlier atom values do not carry over.
            FastArrayList_Int32_NoBitIndex res = ReUseNextItem();
            if (res == null)
            {
                res = new FastArrayList_Int32_NoBitIndex(true);
            }
            else
            {
                res.Clear();
            }
            Add(res);
            return (res);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns></returns>
        public MoveAtomList Clone()
        {
            return (new MoveAtomList(this));
        }

        #endregion
    }
}
