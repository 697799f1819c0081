using System;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// Alternative to ICacheable interface.
	/// </summary>
	/// <remarks>
	/// I had to make this class because compiler cannot cast FastArrayList&lt;object&gt; to FastArrayList&lt;ICacheable&gt;.
	/// </remarks>
    public class FastArrayList_Cacheable<T> : FastArrayList<T>, ICacheable
        where T : ICacheable
	{
		/// <summary>
		/// There is one pool per closed generic type T, shared by all instances. The pool itself
		/// does not keep order.
		/// </summary>
		private static FastArrayList<FastArrayList_Cacheable<T>> _cache = new FastArrayList<FastArrayList_Cacheable<T>>(false);

		/// <summary>
		/// Cacheable lists always preserve order.
		/// </summary>
		public FastArrayList_Cacheable(int initialCapacity) : base (initialCapacity, true)
		{
		}

		#region ICacheable Members

		public static FastArrayList_Cacheable<T> CreateOrGetFromCache(int initialCapacity)
		{
			FastArrayList_Cacheable<T> ret = FastArrayList_Cacheable<T>.GetFromCache();
			if(ret == null)
				ret = new FastArrayList_Cacheable<T>(initialCapacity);

			return ret;
		}

		// NdbEnumerator object also implements ICacheable, so do not use this scheme.
		public static FastArrayList_Cacheable<T> GetFromCache()
		{
			if(_cache.Count == 0)
				return null;

			// Takes the most recently returned list. Removing the last item needs no shifting.
			FastArrayList_Cacheable<T> obj = _cache[_cache.Count-1];
			_cache.RemoveAt(_cache.Count-1, false, false);

			obj.OnGetFromCache();

			return obj;
		}

		public override void Clear(bool reUseItems_InThisFAL, bool returnItems_ToCache)
		{
			// Items cannot both stay for reuse and be returned to their cache.
			if(reUseItems_InThisFAL)
				if(returnItems_ToCache)
					throw new Exception("FastArrayList_Cacheable.Clear error");

			if(returnItems_ToCache)
			{
				for(int i=0; i<_count; i++)
				{
					ICacheable obj = (ICacheable) _array[i];
					obj.ReturnToCache();
				}
			}

			// The items were already returned above, so the base call is told not to return them;
			// it would throw if asked.
			base.Clear(reUseItems_InThisFAL, false);
		}

		public override void RemoveAt(int index, bool reUseRemovedItem_InThisFAL, bool returnRemovedItem_ToCache)
		{
			if(reUseRemovedItem_InThisFAL)
				if(returnRemovedItem_ToCache)
					throw new Exception("FastArrayList_Cacheable.RemoveAt error");

			if(returnRemovedItem_ToCache)
			{
				ICacheable obj = (ICacheable) _array[index];
				obj.ReturnToCache();
			}

			base.RemoveAt(index, reUseRemovedItem_InThisFAL, false);
		}

		public virtual void OnGetFromCache()
		{
		}

		public void ReturnToCache()
		{
			this.OnReturnToCache();
			// OnReturnToCache runs first, so the list is emptied before it enters the pool.
			_cache.Add(this);
		}

		/// <summary>
		/// Clear(false, true) returns each item to its own cache and clears the slots, so a pooled
		/// list holds no items.
		/// </summary>
		public virtual void OnReturnToCache()
		{
			// don't release items from this cache
			// bacause it will lose its purpose.
			this.Clear(false, true);
		}
		#endregion
	}
}
