/*
 * Caches objects under a 64-bit key with nested Hashtables. The low 32 bits select an inner table
 * and the high 32 bits key the entry inside it. Add creates an inner table the first time a low
 * key appears.
 */
using System.Collections;
using System.Runtime;


namespace Utilities
{
	internal class TwoLevelCache
	{
		private System.Collections.Hashtable table;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal TwoLevelCache(int capacity)
		{
			this.table = new System.Collections.Hashtable();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private object Lookup(ulong key)
		{
			// For key 0x0000000500000003, lowKey is 3 and highKey is 5.
			uint lowKey = (uint)(key << 32 >> 32);
			uint highKey = (uint)(key >> 32);
			// A miss at either level returns null, so a stored null value cannot be told apart
			// from an absent key.
			if (this.table.ContainsKey(lowKey))
			{
				System.Collections.Hashtable hashtable = (System.Collections.Hashtable)this.table[lowKey];
				if (hashtable.ContainsKey(highKey))
				{
					return hashtable[highKey];
				}
				return null;
			}
			else
			{
				return null;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void Add(ulong key, object value)
		{
			uint lowKey = (uint)(key << 32 >> 32);
			uint highKey = (uint)(key >> 32);
			if (this.table.ContainsKey(lowKey))
			{
				System.Collections.Hashtable hashtable = (System.Collections.Hashtable)this.table[lowKey];
				// Hashtable.Add throws ArgumentException when the high key already exists in this
				// inner table, so an entry cannot be overwritten.
				hashtable.Add(highKey, value);
				return;
			}
			System.Collections.Hashtable hashtable2 = new System.Collections.Hashtable();
			hashtable2.Add(highKey, value);
			this.table.Add(lowKey, hashtable2);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal object Get(ulong key)
		{
			return this.Lookup(key);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal bool Contains(ulong key)
		{
			object obj = this.Lookup(key);
			// An entry whose value is null reports false here.
			return obj != null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void Clear()
		{
			// Clearing the outer table drops every inner table with it.
			this.table.Clear();
		}
	}
}
