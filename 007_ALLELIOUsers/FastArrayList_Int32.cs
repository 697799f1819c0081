/*
 * Keeps a list of integers in two forms. The first _count slots of _array hold the values in list
 * order, and _bitIndex holds one bit per value, at word val/64 and bit val%64. Each mutating
 * method keeps both forms in step. Add(int) and InsertAt reject values already present, then grow
 * the array and the bit words before writing. The remove methods clear the bit, then either shift
 * the tail or move the last item into the gap, depending on _preserveOrder.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
	[Serializable]
    public class FastArrayList_Int32 : FastArrayList_Int32_ReadOnly
	{
		public override int this[int index]
		{
			get{ return _array[index]; }
			set{ _array[index] = value; }
		}

        public FastArrayList_Int32(int initialCapacity, int initialMaxIndex, bool preserveOrder): base(initialCapacity, initialMaxIndex, preserveOrder)
        {}

        public FastArrayList_Int32(int initialCapacity, bool preserveOrder) : this(initialCapacity, FastArrayList_Int32_ReadOnly._defaultInitialMaxIndex, preserveOrder)
        {}

        public FastArrayList_Int32(bool preserveOrder) : this(FastArrayList_Base._defaultInitialCapacity, FastArrayList_Int32_ReadOnly._defaultInitialMaxIndex, preserveOrder)
        {}

        /// <summary>
        /// Clone constructor
        /// </summary>
        public FastArrayList_Int32(FastArrayList_Int32 fa) : base((FastArrayList_Int32_ReadOnly)fa)
        {
        }

        /// <summary>
        /// Grows _array to hold at least length items by doubling the current size, or by jumping
        /// straight to length if doubling is not enough. For example, capacity 4 and length 5 give
        /// 8, and capacity 0 and length 1 give 1. Only the first _count items are copied.
        /// </summary>
        private void EnsureCapacity(int length)
		{
            if(length <= _array.Length)
            {
                return;
            }

            int iNewCapacity = _array.Length * 2;
            if(length > iNewCapacity)
            {
                iNewCapacity = length;
            }

            int[] array = new int[iNewCapacity];

            if(_count > 0)
            {
                System.Array.Copy(_array, 0, array, 0, _count);
            }
			_array = array;
        }

        /// <summary>
        /// Widens _bitIndex so that val has a bit. The word count becomes ceil((val+1)/64), and
        /// _maxIndex becomes the last bit those words cover. For val 100, 101/64 rounds up to 2
        /// words and _maxIndex becomes 127. The old words are copied, so bits already set survive.
        /// </summary>
        private void EnsureCapacity_BitIndex(int val)
        {
            if(val <= _maxIndex)
			{	// No need to resize bitIndex
                return;
			}

            // Resize bitIndex to set the extra bit that is required for the new item
            ulong[] bitIndex = new ulong[(int)Math.Ceiling((double)((val + 1) / 64.0f))];

            // Copy the items of the old '_bitIndex'
            System.Array.Copy(_bitIndex, 0, bitIndex, 0, _bitIndex.Length);

            // Association of 'new' '_bitIndex'
            _bitIndex = bitIndex;

            // Store new maximum index
            _maxIndex = (_bitIndex.Length * 64) - 1;
        }
        
		/// <summary>
		/// Writes without any checks, so callers must first run both EnsureCapacity methods, as Add
		/// does. Value 70 lands in word 1 at bit 6.
		/// </summary>
		private void Add_Private(int val)
		{
			_array[_count] = val;
			_count++;
			
			_bitIndex[(int)(val / 64.0f)] |= _lookupPow2[val % 64];
		}

		public void Add(int val)
		{
			if(this.Contains(val))
			{
				throw new Exception("Duplicate index in FastArrayList");
			}

            this.EnsureCapacity(_count + 1);
            this.EnsureCapacity_BitIndex(val);
            this.Add_Private(val);
		}

        public void Add(int val1, int val2)
        {
            this.Add(val1);
            this.Add(val2);
        }

        public void Add(int val1, int val2, int val3)
        {
            this.Add(val1);
            this.Add(val2);
            this.Add(val3);
        }

        public void Add(int val1, int val2, int val3, int val4)
        {
            this.Add(val1);
            this.Add(val2);
            this.Add(val3);
            this.Add(val4);
        }

        public void Add(int val1, int val2, int val3, int val4, int val5)
        {
            this.Add(val1);
            this.Add(val2);
            this.Add(val3);
            this.Add(val4);
            this.Add(val5);
        }

		public void Add(FastArrayList_Int32_ReadOnly fa)
		{
            // Copies fa's items as one block and ORs its bit words in. This skips the per-item
            // duplicate test of Add(int), so a value held by both lists is stored twice in _array.
            this.EnsureCapacity(_count + fa._count);
            System.Array.Copy(fa._array, 0, this._array, _count, fa._count);
            _count += fa._count;
            this.EnsureCapacity_BitIndex(fa._maxIndex);
			for(int i=0; i < fa._bitIndex.Length; i++)
			{   // All items of '_bitIndex' must be a superset of the intem of 'fa._bitIndex'
				_bitIndex[i] |= fa._bitIndex[i];
			}
		}

        public void Add(int[] vals)
        {
            foreach(int val in vals)
            {
                this.Add(val);
            }
        }

		public void Add_Common(FastArrayList_Int32_ReadOnly fa1, FastArrayList_Int32_ReadOnly fa2)
		{
			// Walks the shorter list and tests each item against the longer one, so common items
			// are appended in the shorter list's order. Add throws if one of them is already in
			// this list.
			if(fa1._count > fa2._count)
			{
				for(int i=0; i<fa2._count; i++)
				{
					if(fa1.Contains(fa2[i]))
					{
						Add(fa2[i]);
					}
				}
			}
			else  // or ==
			{
				for(int i=0; i<fa1._count; i++)
				{
					if(fa2.Contains(fa1[i]))
					{
						Add(fa1[i]);
					}
				}
			}
		}

        public void Merge_StackArray(int[] vals)
        {
            this.EnsureCapacity(_count + vals.Length);
            for(int i=0; i<vals.Length; i++)
            {
                // Adds the position i, not vals[i], for each positive entry. For example, {0, 2,
                // 0, 1} adds 1 and 3.
                if(vals[i] > 0 && ! this.Contains(i))
                {
                    this.EnsureCapacity_BitIndex(i);
                    this.Add_Private(i);
                }
            }
        }

		public void Merge(FastArrayList_Int32_ReadOnly fa)
		{
            if(_count == 0)
            {   // Assign if this is still empty. With empty bit-indexes (=infinite) exceptions will occur when looping through
                this.Add(fa);
                return;
            }

            // Both grows happen once up front, so the loop can call Add_Private directly and only
            // has to skip values already present.
            this.EnsureCapacity(_count + fa._count);
            this.EnsureCapacity_BitIndex(fa._maxIndex);
			for(int i=0; i<fa._count; i++)
			{
				if(! Contains(fa._array[i]))
				{
					Add_Private(fa._array[i]);
				}
			}
		}

		public void Clear()
		{
			// The array and the bit words keep their size; only the count and all bits are reset.
			_count = 0;
			for(int i=0; i<_bitIndex.Length; i++)
			{
				_bitIndex[i] = 0;
			}
		}

		public void InsertAt(int index, int val)
		{
			if(this.Contains(val))
			{
				throw new Exception("Duplicate index in FastArrayList");
			}

            this.EnsureCapacity(_count + 1);
			// index may range up to _count, and inserting at _count appends. For example, [4,7,9]
			// with InsertAt(1, 5) shifts 7 and 9 right, giving [4,5,7,9].
			if(index < _count)
			{	// Make space at index position
				System.Array.Copy(_array, index, _array, index + 1, _count - index);
			}

			_array[index] = val;
			_count++;
            this.EnsureCapacity_BitIndex(val);
			_bitIndex[(int)(val / 64.0f)] |= _lookupPow2[val % 64];
		}
		
		public void Remove(int val)
		{
			// The bit test rejects absent values before the linear IndexOf search over the used
			// slots.
			if(this.Contains(val))
			{
                this.RemoveAt(System.Array.IndexOf(_array, val, 0, _count));
			}
		}

		public void Remove(FastArrayList_Int32_ReadOnly fa)
		{
			int i=0;
			while(i < _count)
			{
				// i is not advanced after a removal, because RemoveAt has moved a different item
				// into slot i.
				if(fa.Contains(_array[i]))
				{
					RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

        public void Remove_StackArray(int[] vals)
        {
            int i=0;
            while(i < _count)
            {
                // Each stored value is used as an index into vals, so vals must be longer than the
                // largest stored value.
                if(vals[_array[i]] > 0)
                {
                    RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

		public void RemoveAt(int index)
		{
			// The bit is cleared first, while _array[index] still holds the value being removed.
			_bitIndex[(int)(_array[index] / 64.0f)] &= (ulong)(~(_lookupPow2[_array[index] % 64]));
			_count--;
			if(_preserveOrder)
			{	// Overlap items, to maintain order
				if(index < _count)
				{
					System.Array.Copy(_array, index+1, _array, index, _count - index);
				}
			}
			else
			{	// Not necessary to overlap items
				// The last item fills the gap, so the order changes. For example, [5,8,3,9] with
				// RemoveAt(1) gives [5,9,3].
				_array[index] = _array[_count];
			}
		}

		public void Reverse()
		{
			System.Array.Reverse(_array, 0, _count);
		}

        ///<summary>
        ///Sort ascendingly
        ///</summary>
		public void Sort()
		{
			System.Array.Sort(_array, 0, _count);
		}

		public void Sort(IComparer comparer)
		{
			System.Array.Sort(_array, 0, _count, comparer);
		}

		public void Sort(IComparer<int> comparer)
		{
			System.Array.Sort(_array, 0, _count, comparer);
		}

		public FastArrayList_Int32 Clone()
		{
			return new FastArrayList_Int32(this);
		}
	}
}
