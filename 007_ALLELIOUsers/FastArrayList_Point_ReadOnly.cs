using System;
using System.Drawing;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// This class is equal to the 'Array'class, but has no generic implementation
	/// It works faster than the generic implementation
	/// </summary>
	[Serializable]
	public class FastArrayList_Point_ReadOnly: FastArrayList_Base
	{
        /// <summary>
        /// Only the first _count slots are in use; the rest is spare capacity.
        /// </summary>
        protected internal Point[] _array;
	    protected int _maxX;
	    protected int _maxY;
		protected ulong[] _bitIndex;

        ///<summary>
        /// Array property implemented for faster access with foreach (doesn't use enumerator like IEnumerable,
        /// but simple list iteration)
        ///</summary>
		public Point[] Array
		{
			get{ return _array; }
		}
        
        public int MaxX
        {
            get{ return _maxX; }
        }
        
        public int MaxY
        {
            get{ return _maxY; }
        }

        ///<summary>
        /// For conforming maxX, maxY to each other
        /// In C# the 1-dim unsigned long array is always zero-based (so 'before(0), in order(0..N), after(N)' not
        ///   available like in C++)
        ///</summary>
        internal ulong[] BitIndex
        {
            get { return _bitIndex; }
        }
		
		public virtual Point this[int index]
		{
			get{ return _array[index]; }
			set{ throw new Exception("FastArrayList_Point_ReadOnly indexer error"); }
		}

        /// <summary>
        /// Table of single-bit masks; 2^i is exact in a double for every i below 64, so the cast
        /// loses nothing.
        /// </summary>
        static FastArrayList_Point_ReadOnly()
		{
			_lookupPow2 = new ulong[64];
			for(int i=0; i<64; i++)
				_lookupPow2[i] = (ulong) Math.Pow(2, i);
		}

        /// <summary>
        /// For FastArrayList_Point
        /// </summary>
        ///<param name="initialCapacity">Set '0' if not known yet</param>
        ///<param name="maxX">Max. value of X</param>
        ///<param name="maxY">Max. value of Y</param>
        protected FastArrayList_Point_ReadOnly(int initialCapacity, int maxX, int maxY, bool preserveOrder)
		{
		    _count = 0;
            _array = new Point[initialCapacity];
            _maxX = maxX;
            _maxY = maxY;

            // Both bounds must be positive for the index to exist; otherwise it stays null and
            // Contains scans the array.
            if(_maxX > 0 && _maxY > 0)
            {
                // One bit per grid cell: maxX 9, maxY 9 gives 100 cells, and 100/64 rounded up is
                // 2 words.
                int maxIndex = (_maxX+1) * (_maxY+1) - 1;
                _bitIndex = new ulong[(int)Math.Ceiling((double)((maxIndex+1) / 64.0f))];
            }

		    _preserveOrder = preserveOrder;
	    }

        /// <summary>
        /// Clone constructor
        /// </summary>
        protected FastArrayList_Point_ReadOnly(FastArrayList_Point_ReadOnly fa)
		{
            _count = fa._count;
            // The copy is sized exactly to the count, with no spare capacity, so the next Add
            // always grows it.
            _array = new Point[_count];
            System.Array.Copy(fa._array, 0, _array, 0, _count);
            _maxX = fa.MaxX;
            _maxY = fa.MaxY;
            if(_maxX > 0 && _maxY > 0)
            {
                // The index is cloned rather than shared, so changes to either list leave the
                // other's bits alone.
                _bitIndex = (ulong[])fa.BitIndex.Clone();
            }
            _preserveOrder = fa.PreserveOrder;
		}

        /// <summary>
        /// Get range constructor
        /// </summary>
        protected FastArrayList_Point_ReadOnly(FastArrayList_Point_ReadOnly fa, int indexStart, int indexEnd)
		{
            _count = indexEnd - indexStart + 1;
            _array = new Point[_count];
            System.Array.Copy(fa._array, indexStart, _array, 0, _count);
            _maxX = fa.MaxX;
            _maxY = fa.MaxY;
            if(_maxX > 0 && _maxY > 0)
            {
                // Same word count as the source, but only the points inside the range are marked.
                _bitIndex = new ulong[fa.BitIndex.Length];
                for(int i=0; i<_count; i++)
                {
                    int indexWritten = (_maxX+1)*_array[i].Y + _array[i].X;
                    _bitIndex[(int)(indexWritten / 64.0f)] |= _lookupPow2[indexWritten % 64];
                }
            }
            _preserveOrder = fa.PreserveOrder;
		}

		/// <summary>
		/// Without a bit index this is a linear scan over the used slots only.
		/// </summary>
		public virtual bool Contains(Point obj)
		{
            if(_bitIndex == null)
            {
                int index = System.Array.IndexOf(_array, obj, 0, _count);
                return (index >= 0);
            }
            int indexWritten = (_maxX+1)*obj.Y + obj.X;
            bool bIsSet = ((_bitIndex[(int)(indexWritten / 64.0f)] & _lookupPow2[indexWritten % 64]) != 0);
            return bIsSet;
		}

        /// <summary>
        /// The most efficient implementation for Clone()
        /// </summary>
        ///<returns></returns>
        public FastArrayList_Point_ReadOnly Clone()
		{
            return new FastArrayList_Point_ReadOnly(this);
        }

        ///<summary>
        ///</summary>
        ///<param name="index">Index of first item</param>
        ///<param name="count">Amount of items (not index)</param>
        public FastArrayList_Point_ReadOnly GetRange(int index, int count)
        {
            return new FastArrayList_Point_ReadOnly(this, index, index + count - 1);
        }

        ///<summary>
        /// Get index of point in this FastArrayList
        ///</summary>
        public int GetIndex(Point p)
        {
            return System.Array.IndexOf(_array, p, 0, _count);
        }

        /// <summary>
        /// Calculate the complete length of the FAL, considering the segments that it is drawn at
        /// </summary>
        /// <returns></returns>
        public double CalcLengthSegments()
        {
            double lengthSegments = 0;
            // Sums distances between consecutive points, with no closing segment back to the
            // first; fewer than two points gives 0.
            for(int i=0; i< _count - 1; i++)
            {
                lengthSegments += UtilGraphics.CalcDistance(_array[i], _array[i+1]);
            }
            return lengthSegments;
        }

        public Point[] ToArray()
        {
            return ToArray(false);
        }

        /// <summary>
        /// Works also if the FAL isn't full yet (so _array.Length != _count)
        /// </summary>
        public Point[] ToArray(bool originalArray)
        {
            // Returns the backing array itself, which may be longer than Count and changes as the
            // list changes.
            if(originalArray)
            {
                return _array;
            }

            Point[] rArray = new Point[_count];
            System.Array.Copy(_array, 0, rArray, 0, _count);
            return rArray;
        }

        /// <summary>
        /// Compares the array contents, regardless of order
        /// </summary>
        public override bool Equals(Object obj)
        {
            if(Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            FastArrayList_Point_ReadOnly fp = (FastArrayList_Point_ReadOnly)obj;
            // Counts must match and every point here must be in the other list; repeats are not
            // tallied, so with no index {A,A,B} equals {A,B,B}.
            if(this._count == fp.Count)
            {
                for(int i=0; i< _count; i++)
                {
                    if(! fp.Contains(this._array[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        ///<summary>
        /// Count how many items are contained
        ///</summary>
        public int CountCommonItems(FastArrayList_Point_ReadOnly fal)
        {
            // Swaps once so that the loop runs over the smaller list and Contains is called on the
            // larger one.
            if(this._count < fal._count)
            {
                return fal.CountCommonItems(this);
            }

            int countFals = 0;
            for(int i=0; i<fal._count; i++)
            {
                if(Contains(fal._array[i]))
                {
                    countFals++;
                }
            }
            return countFals;
        }
	}
}
