/*
 * A per-type object pool: each closed Cacheable<T> has its own static list and lock. GetFromCache
 * pops the most recently returned item and ReturnToCache pushes the caller, and OnGetFromCache and
 * OnReturnToCache let the subclass reset its state on each move. SourceDestCombi hides its
 * constructor, so callers get instances through CreateOrGetFromCache, which creates a new object
 * when the pool is empty.
 */
using System;
using System.Threading;

namespace Belmebex.GlobalUtil
{
	[Serializable]
	public abstract class Cacheable<T> : ICacheable where T : Cacheable<T>
	{
		private static FastArrayList<Cacheable<T>> _cache = new FastArrayList<Cacheable<T>>(false); // smaller is faster
		private static ReaderWriterLock _lock = new ReaderWriterLock();

		public static T GetFromCache()
		{
			try
			{
				// Taking an item removes a list entry, so a writer lock is needed here as well; -1
				// waits with no time limit.
				_lock.AcquireWriterLock(-1);
				if (_cache.Count == 0)
				{
					return null;
				}

				Cacheable<T> item = _cache[_cache.Count - 1];
				_cache.RemoveAt(_cache.Count - 1, false, false);
				item.OnGetFromCache();

				return (T)item;
			}
			finally
			{
				_lock.ReleaseWriterLock();
			}
		}

		public void ReturnToCache()
		{
			try
			{
				_lock.AcquireWriterLock(-1);
				OnReturnToCache();
				_cache.Add(this);
			}
			finally 
			{
				_lock.ReleaseWriterLock();
			}
		}
		
		public abstract void OnGetFromCache();
		public abstract void OnReturnToCache();
	}

	public class SourceDestCombi : Cacheable<SourceDestCombi>
	{
		public int _source;
		public int _dest;

		private SourceDestCombi() 
		{
			_source = int.MinValue;
			_dest = int.MinValue;
		}

		/// <summary>
		/// Use CreateOrGetFromCache() only. This method will call the correct methods to create an item
		/// or reuse an existing old item.
		/// </summary>
		/// <returns>An initialized instance</returns>
		public static SourceDestCombi CreateOrGetFromCache()
		{
			SourceDestCombi pooledItem = GetFromCache();
			if (pooledItem == null)
			{
				pooledItem = new SourceDestCombi();
			}
			return pooledItem;
		}

		public override void OnGetFromCache()
		{
			_source = int.MinValue;
			_dest = int.MinValue;
		}
		public override void OnReturnToCache()
		{
			_source = int.MinValue;
			_dest = int.MinValue;
		}
	}
}
