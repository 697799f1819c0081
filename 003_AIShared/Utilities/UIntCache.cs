/*
 * Caches objects under uint keys in a Hashtable, returning null for an absent key through Lookup,
 * which both Get and Contains use.
 */
using System.Collections;

namespace Utilities
{
	internal class UIntCache
	{
		private System.Collections.Hashtable table;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal UIntCache()
		{
			this.table = new System.Collections.Hashtable();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private object Lookup(uint key)
		{
			if (this.table.ContainsKey(key))
			{
				return this.table[key];
			}
			return null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void Add(uint key, object value)
		{
			// Hashtable.Add throws ArgumentException on a duplicate key, so a value can be stored
			// only once until Clear.
			this.table.Add(key, value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal object Get(uint key)
		{
			return this.Lookup(key);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal bool Contains(uint key)
		{
			object obj = this.Lookup(key);
			// Because a miss and a stored null both give null, a key whose value is null reports
			// false.
			return obj != null;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void Clear()
		{
			this.table.Clear();
		}
	}
}
