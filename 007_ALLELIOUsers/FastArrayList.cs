/*
 * Growable array lists that expose their backing array directly. A shared base holds the item
 * count, the order flag and a static table of powers of two. A read-only generic layer adds the
 * array, lookup and copying, and FastArrayList<T> adds growth, insertion, removal, sorting and
 * reuse of slots past Count. Only the first _count slots are live; later slots may still hold
 * earlier items, which Clear, RemoveAt and ReUseNextItem keep or reset on request. Indexes are not
 * checked against Count, so reading just past it returns a stale slot instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// Very fast and lightweight ArrayList.
	/// </summary>
	[Serializable()]
    public abstract class FastArrayList_Base
	{
		#region Members Static

		/// <summary>
		/// Entry i holds 2^i as a 64-bit mask for i from 0 to 63; the integer list uses it to test
		/// bits in its bit index.
		/// </summary>
		[NonSerialized]
		protected static ulong[] _lookupPow2;

		[NonSerialized]
		protected static readonly int _defaultInitialCapacity = 4;

		#endregion

		#region Members Instance

		/// <summary>
		/// Number of live items; positions 0 to _count-1 of the backing array are in use.
		/// </summary>
		protected internal int _count;
		/// <summary>
		/// When false, RemoveAt fills the hole with the last item instead of shifting, so item
		/// order can change.
		/// </summary>
		protected internal bool _preserveOrder;

		#endregion

		#region Properties

        public int Count   {	get {	return _count;	}	}
		public bool PreserveOrder {	get {	return _preserveOrder;	}	}

		#endregion

		static FastArrayList_Base()
		{
			_lookupPow2 = new ulong[64];
			for (int i = 0; i < 64; i++)
			    _lookupPow2[i] = (ulong)System.Math.Pow(2.0, i);
		}

		protected FastArrayList_Base()
		{
		}
	}

    /// <summary>
    /// Very fast and lightweight ArrayList.
    /// </summary>
    [Serializable()]
    public class FastArrayList_ReadOnly<T> : FastArrayList_Base
    {
        #region Members Instance

        protected T[] _array;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the whole backing array, whose Length is the capacity and may exceed Count;
        /// entries past Count are stale or default.
        /// </summary>
        public T[] Array    {   get	{	return _array;	}   }
        public virtual T this[int index]
        {
            get
            {
                return _array[index];
            }
            set
            {
                // Writing through this type always throws; FastArrayList<T> overrides the setter.
                throw new Exception("FastArrayList_ReadOnly indexer error");
            }
        }

        #endregion

        #region Constructors

        protected FastArrayList_ReadOnly()
        {
        }

        protected FastArrayList_ReadOnly(int initialCapacity, bool preserveOrder)
        {
            _count = 0;
            _array = new T[initialCapacity];
            _preserveOrder = preserveOrder;
        }

        protected FastArrayList_ReadOnly(FastArrayList_ReadOnly<T> fa)
            : this()
        {
            _count = fa.Count;

            // The copy's capacity equals the source's Count, so a copy of an empty list has a
            // zero-length array until the first Add grows it to 1.
            _array = new T[_count];
            System.Array.Copy(fa.Array, 0, _array, 0, _count);
            _preserveOrder = fa.PreserveOrder;
        }

        #endregion

        public virtual bool Contains(T obj)
        {
            // Searches only the live range with default equality, so stale slots past Count never
            // match.
            int index = System.Array.IndexOf(_array, obj, 0, _count);
            return index >= 0;
        }

        #region ICloneable Members

        public virtual FastArrayList_ReadOnly<T> Clone()
        {
            return new FastArrayList_ReadOnly<T>(this);
        }

        #endregion
    }


    /// <summary>
    /// Very fast and lightweight ArrayList.
    /// </summary>
    [Serializable()]
    public class FastArrayList<T> : FastArrayList_ReadOnly<T>
    {
        #region Properties

        public override T this[int index]
		{
			get
			{
				return _array[index];
			}
			set
			{
				_array[index] = value;
			}
		}

		#endregion

		#region Constructors

		public FastArrayList(int initialCapacity, bool preserveOrder)
            : base(initialCapacity, preserveOrder)
        {
		}

		public FastArrayList(bool preserveOrder)
            : this(FastArrayList_Base._defaultInitialCapacity, preserveOrder)
        {
		}

		public FastArrayList(FastArrayList<T> fa)
            : base(fa)
        {
		}

		// do not use "this()"
		protected FastArrayList()
		{
		}

		#endregion

		#region Private

        private void EnsureCapacity(int minNewLength)
        {
            // Doubles the length, or uses minNewLength if that is larger: length 4 needing 5
            // becomes 8, length 4 needing 9 becomes 9, length 0 needing 1 becomes 1.
            int newLength = _array.Length*2;

            if (minNewLength > newLength) newLength = minNewLength;

            // ciljni array nove dolzine
            T[] newArray = new T[newLength];

            // kopiramo stare podatke
            if (_count > 0)
            {
                System.Array.Copy(_array, 0, newArray, 0, _count);
            }

            _array = newArray;
        }

		#endregion

		#region Public

		// it is: "new" Clear method for use with generics array of object
		public virtual void Clear(bool reUseItems_InThisFAL, bool returnItems_ToCache)
		{
            if (returnItems_ToCache) throw new Exception("FastArrayList<T>.Clear error");

			// With reUse true the references stay in place for ReUseNextItem; otherwise they are
			// reset so the list keeps no old items alive.
			if (!reUseItems_InThisFAL)
				for (int i = 0; i < _count; i++)
                    _array[i] = default(T);

			_count = 0;
		}

		public virtual void Add(T obj)
		{
            if (_count == _array.Length)
            {
                EnsureCapacity(_count + 1);
            }

            _array[_count] = obj;

            _count++;
		}

		public void Add(FastArrayList<T> fa)
        {
            // Grows at most once for the whole appended block; the items of fa are copied as
            // references.
            if (_count + fa.Count > _array.Length)
            {
                EnsureCapacity(_count + fa.Count);
            }

            // kopiraj podobjekte
            System.Array.Copy(fa.Array, 0, _array, _count, fa.Count);
            _count += fa.Count;
        }

        public void Add(ICollection coll)
        {
            if (_count + coll.Count > _array.Length)
            {
                EnsureCapacity(_count + coll.Count);
            }

            // The collection is first copied into a temporary array of exact size, then that block
            // is placed after the current items.
            T[] array = new T[coll.Count];
            coll.CopyTo(array, 0);

            // kopiraj podobjekte
            System.Array.Copy(array, 0, _array, _count, coll.Count);
            _count += coll.Count;
        }

		#region InsertAt

		public void InsertAt(int index, T obj)
		{
            if (_count == _array.Length)
            {
                EnsureCapacity(_count + 1);
            }

			// premakni zacetek
			if (index < _count)
            {
                // Shifts items index..Count-1 one place right, so [a,b,c] with x inserted at 1
                // becomes [a,x,b,c]; at index == Count nothing moves and the item is appended.
                System.Array.Copy(_array, index, _array, index + 1, _count - index);
            }

            _array[index] = obj;

            _count++;
        }

        #endregion

        #region RemoveAt, Relocate

        /// <summary>
        /// Removes item from the specified position in this cache.
        /// </summary>
        /// <param name="index">Position where to remove the item.</param>
        public virtual void RemoveAt(int index, bool reUseRemovedItem_InThisFAL, bool returnRemovedItem_ToCache)
        {
            if (returnRemovedItem_ToCache) throw new Exception("FastArrayList<T>.RemoveAt error");

            T obj = _array[index];

            _count--;
            // Ordered removal shifts the tail left: [a,b,c,d] removing index 1 gives [a,c,d].
            if (_preserveOrder)
            {
                // premakni v levo
                if (index < _count) System.Array.Copy(_array, index + 1, _array, index, _count - index);
            }
            else
            {
                // Unordered removal moves the last item into the hole: [a,b,c,d] removing index 1
                // gives [a,d,c]; removing the last index assigns it to itself.
                _array[index] = _array[_count];
            }

            if (reUseRemovedItem_InThisFAL)
            {
                // za kasnejso moznost ponovne uporabe
                _array[_count] = obj;
            }
            else
            {
                _array[_count] = default(T);
            }
        }

        /// <summary>
        /// Relocates item from indexOld to indexNew.
        /// </summary>
        /// <param name="indexOld">Current position of the object.</param>
        /// <param name="indexNew">A new position of the object.</param>
        public void Relocate(int indexOld, int indexNew)
        {
            // kopiraj element
            T obj = _array[indexOld];

            // in ga izbrisi
            RemoveAt(indexOld, false, false);

            // na novem mestu
            InsertAt(indexNew, obj);
        }

        #endregion

        #region Sort

        public void Sort()
		{
            // These two overloads sort only the live range in place; the ranged overloads use the
            // caller's start and count as given.
            System.Array.Sort(_array, 0, _count);
		}

        public void Sort(IComparer<T> comparer)
		{
            System.Array.Sort(_array, 0, _count, comparer);
		}

        public void Sort(int indexStart, int countItems, IComparer<T> comparer)
        {
            System.Array.Sort(_array, indexStart, countItems, comparer);
        }

        public void Sort(int indexStart, int length)
		{
            System.Array.Sort(_array, indexStart, length);
		}

		#endregion

		#region ReUseNextItem

		/// <summary>
		/// Sets the first NULL item to the length of array for re-use, if any.
		/// </summary>
		/// <returns>NULL if no re-usable item has been found.</returns>
		public T ReUseNextItem()
		{
			// Looks only at the first slot past Count and returns its leftover item without
			// changing Count, so the item is not live until it is added again; default comes back
			// when the list is full or the slot is empty.
			if(_count < _array.Length)
			{
				T obj = _array[_count];
			    if (obj != null) return obj;
			}

			return default(T);
		}

		#endregion

		#region ICloneable Members

        /// <summary>
        /// Hides the base Clone so it returns FastArrayList&lt;T&gt;; the copy shares item
        /// references with this list.
        /// </summary>
        public new FastArrayList<T> Clone()
        {
            return new FastArrayList<T>(this);
        }

		#endregion

        #endregion
    }
}
