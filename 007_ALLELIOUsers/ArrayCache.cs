/*
 * Hands out reusable arrays by length: list entry i holds an array of length i, created on first
 * request, so every request for one length gets that same array back, cleared.
 */
using System;

namespace Belmebex.GlobalUtil
{
	[Serializable]
	public class ArrayCache<T> : FastArrayList<T[]>
	{
		public ArrayCache() : base(10, true)
		{
		}

		public T[] GetArray(int countItems)
		{
			if (_count <= countItems)
			{
				// Fills every missing index up to countItems, so asking for 5 on an empty cache
				// adds arrays of length 0 to 5.
				for (int i = _count; i <= countItems; i++)
				{
					T[] objs = new T[i];
					Add(objs);
				}
			}
			T[] ret = (T[]) this[countItems];
			System.Array.Clear(ret, 0, countItems);
			return ret;
		}

		public T[] GetArray(T val0, T val1, T val2)
		{
			T[] ret = GetArray(3) as T[];
			ret[0] = val0;
			ret[1] = val1;
			ret[2] = val2;
			return ret;
		}

		public T[] GetArray(T val0, T val1, T val2, T val3)
		{
			T[] ret = GetArray(4) as T[];
			ret[0] = val0;
			ret[1] = val1;
			ret[2] = val2;
			ret[3] = val3;
			return ret;
		}
	}
}
