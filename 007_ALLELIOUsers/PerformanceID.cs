using System;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// Counts the instances created per type, for performance measurements.
	/// </summary>
	public static class PerformanceID
	{
		private static readonly Dictionary<Type, int> _counts = new Dictionary<Type, int>();

		/// <summary>
		/// Dictionary is not thread-safe, so updates are serialized with a lock.
		/// </summary>
		public static void IncrementCount(Type type)
		{
			lock (_counts)
			{
				int count;
				// A missing key leaves count at 0, so the first call stores 1.
				_counts.TryGetValue(type, out count);
				_counts[type] = count + 1;
			}
		}
	}
}
