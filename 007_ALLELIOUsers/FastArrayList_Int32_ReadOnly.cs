using System;
using System.Text;

namespace Belmebex.GlobalUtil
{
    /// <summary>
    /// Very fast and lightweight ArrayList for integers.
    /// </summary>
    [Serializable()]
    public class FastArrayList_Int32_ReadOnly : FastArrayList_Base
    {
        #region Members Static

        /// <summary>
        /// The bit index always covers at least the values 0..63, which is one ulong.
        /// </summary>
        protected static readonly int _defaultInitialMaxIndex = 63;

        #endregion

        #region Members Instance

        protected internal int[] _array;

        /// <summary>
        /// Instance member begins with NULL index 0!!!.
        /// </summary>
        protected internal int _maxIndex;

        /// <summary>
        /// Instance member begins with NULL index 0!!!.
        /// </summary>
        protected internal ulong[] _bitIndex;

        #endregion

        #region Properties

        public int[] Array
        {
            get
            {
                return _array;
            }
        }

        public virtual int this[int index]
        {
            get
            {
                return _array[index];
            }
            set
            {
                throw new Exception("FastArrayList_Int32_ReadOnly indexer error");
            }
        }

        #endregion

        #region Constructors

        // do not use "this()"
        protected FastArrayList_Int32_ReadOnly(int initialCapacity, int initialMaxIndex, bool preserveOrder)
            : base()
        {
            _count = 0;

            if (initialCapacity == 0) initialCapacity++;
            if (initialMaxIndex == 0) initialMaxIndex++;

            _array = new int[initialCapacity];
            _maxIndex = initialMaxIndex;

            // Raising the max index to at least 63 guarantees the bit index has at least one word.
            _maxIndex = _maxIndex < 63 ? 63 : _maxIndex;
            // Allocates one ulong per 64 values in 0.._maxIndex. For example, maxIndex 63 gives 1
            // word, 64 gives 2, and 127 gives 2.
            _bitIndex = new ulong[(int) Math.Ceiling((_maxIndex + 1) / 64f)];

            _preserveOrder = preserveOrder;
        }

        /// <summary>
        /// The array is trimmed to Count, but the bit index is copied at full size, so membership
        /// in the copy matches the source.
        /// </summary>
        protected FastArrayList_Int32_ReadOnly(FastArrayList_Int32_ReadOnly fa)
            : base()
        {
            _count = fa.Count;
            _array = new int[_count];

            System.Array.Copy(fa._array, 0, _array, 0, _count);

            _maxIndex = fa._maxIndex;
            _bitIndex = (ulong[])fa._bitIndex.Clone();

            _preserveOrder = fa.PreserveOrder;
        }
        #endregion

        #region Methods Instance

        public bool Contains(int val)
        {
            // Values above the indexed range are never members. Otherwise it reads bit val%64 of
            // word val/64; for example, 70 checks bit 6 of word 1.
            if (val > _maxIndex) return false;

            return (_bitIndex[(int)(val / 64f)] & FastArrayList_Base._lookupPow2[val % 64]) != 0;
        }

        /// <summary>
        /// Ali so VSI elementi podanega seznama v tem seznamu.
        /// </summary>
        /// <param name="fa">seznam, katerega elemente mora ta seznam vsebovati</param>
        /// <returns></returns>
        public bool Contains(FastArrayList_Int32_ReadOnly fa)
        {
            // Returns true for an empty fa.
            for (int i = 0; i < fa._count; i++)
                if (!this.Contains(fa._array[i])) return false;

            return true;
        }

        #endregion

        #region ICloneable Members

        public virtual FastArrayList_Int32_ReadOnly Clone()
        {
            return new FastArrayList_Int32_ReadOnly(this);
        }

        /// <summary>
        /// With originalArray true, the result is the live backing array, which can be longer than
        /// Count.
        /// </summary>
        public int[] ToArray(bool originalArray)
        {
            if (originalArray) return _array;

            int[] val = new int[_count];
            System.Array.Copy(_array, 0, val, 0, _count);

            return val;
        }

        /// <summary>
        /// Vraca vse elemente seznama v obliki "10, 23, 35, 61, ..."
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The builder capacity is only a starting size; the builder grows as needed.
            StringBuilder sb = new StringBuilder(_count);
            for (int i = 0; i < _count; i++)
                sb.Append((i > 0 ? ", " : "") + _array[i]);

            return sb.ToString();
        }

        /// <summary>
        /// Dve instance NadFAL sta enaki, ce praznata enake elemente.
        /// </summary>
        /// <param name="obj">obj mora biti fal-instanca</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // For any other object, obj is cast and so must be of this type.
            if (Object.ReferenceEquals(this, obj)) return true;

            FastArrayList_Int32_ReadOnly fa = (FastArrayList_Int32_ReadOnly)obj;
            // Compares the lists as sets: equal counts, and every item of this is found in the
            // other, in any order.
            if (_count == fa.Count)
            {
                for (int i = 0; i < _count; i++)
                {
                    if (!fa.Contains(_array[i])) return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Vrne stevilo skupnih item med to instanco in podano instanco.
        /// Primer1: fal_this=(2,5,6,8,11) fal_other=(5,7,8,10,11) => return=3
        /// </summary>
        public int CountCommonItems(FastArrayList_Int32_ReadOnly fal)
        {
            // Always iterates the smaller list and probes the larger one's bit index.
            if (this._count < fal._count)
            {
                return fal.CountCommonItems(this);
            }

            int ret = 0;
            for (int i = 0; i < fal._count; i++)
            {
                if (this.Contains(fal._array[i])) ret++;
            }

            return ret;
        }

        /// <summary>
        /// Vrne sumarno stevilo neskupnih item med to instanco in podano instanco.
        /// Primer1: fal_this=(2,5,6,8,11) fal_other=(5,7,8,10,11) => return=4
        /// </summary>
        /// <returns></returns>
        public int CountSumDifferentItems(FastArrayList_Int32_ReadOnly fal)
        {
            // Counts the items on each side that are missing from the other. For (2,5,6,8,11) and
            // (5,7,8,10,11) that is 7 and 10 plus 2 and 6, giving 4.
            int ret = 0;
            for (int i = 0; i < fal._count; i++)
            {
                if (!this.Contains(fal._array[i])) ret++;
            }

            for (int i = 0; i < this._count; i++)
            {
                if (!fal.Contains(this._array[i])) ret++;
            }

            return ret;
        }
        #endregion
    }
}
