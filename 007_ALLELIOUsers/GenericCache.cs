/*
 * Object pools built on FastArrayList. GetNextItem hands out the item in the first slot past
 * Count, creating one through CreateNewInstance only when that slot is empty or the array is full.
 * ReleaseAllItems makes every item available again by resetting Count. HashTableCache clears its
 * tables on release and sizes new tables by their average fill.
 */
using System;
using System.Collections;

namespace Belmebex.GlobalUtil
{
    public abstract class GenericCache<T> : FastArrayList<T>
    {
        protected abstract T CreateNewInstance();

        public GenericCache()
            : base(10, true)
        {
        }

        /// <summary>
        /// Returns a new, or used instance of a HashTable from a cache.
        /// </summary>
        /// <returns>A HashTable object.</returns>
        public T GetNextItem()
        {
            // retIndex is captured first because both Add and the increment advance Count to
            // retIndex + 1.
            int retIndex = _count;

            if (_count == _array.Length || _array[_count] == null)
            {
                // create new hashtable ...
                Add(CreateNewInstance());
            }
            else
            {
                _count++;
            }

            return _array[retIndex];
        }

        public virtual void ReleaseAllItems()
        {
            // Items stay in the array, so later GetNextItem calls reuse them; nothing is cleared
            // here.
            _count = 0;
        }
    }

    public class HashTableCache : GenericCache<Hashtable>
    {
        private int _capacityNewInstance = 5;

        public HashTableCache()
        {
        }

        protected override Hashtable CreateNewInstance()
        {
            return new Hashtable(_capacityNewInstance);
        }

        /// <summary>
        /// Clears all hashtables in cache.
        /// </summary>
        public override void ReleaseAllItems()
        {
            if (_count > 0)
            {
                // calculate new capacity for hashtable instances...
                int sumHashtableCountAllInstance = 0;
                for (int i = 0; i < _count; i++)
                {
                    sumHashtableCountAllInstance += _array[i].Count;
                    _array[i].Clear();
                }

                // New tables start at the rounded average entry count: tables holding 2, 4 and 7
                // entries give 13/3, rounded to 4.
                _capacityNewInstance = (int)Math.Round((float)sumHashtableCountAllInstance / (float)_count);
            }

            base.ReleaseAllItems();
        }


    }
}
