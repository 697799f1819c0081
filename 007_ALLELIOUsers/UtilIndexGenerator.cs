/*
 * Hands out integer indexes per Type, keeping a last-issued counter and a list of returned indexes
 * for each type in two Hashtables. RequestIndex reuses the most recently returned index before it
 * issues a new one. ResetIndex discards the returned indexes and sets the counter.
 */
using System;
using System.Collections;

namespace Belmebex.GlobalUtil
{
	[Serializable()]
	public class UtilIndexGenerator
	{
		private Hashtable _returnedIndexen;
		private Hashtable _lastIndexIssued;

		protected Object _objFutureExpansion;

		public UtilIndexGenerator()
		{
			_returnedIndexen = new Hashtable();
			_lastIndexIssued = new Hashtable();
		}

		public int RequestIndex(Type type)
		{
			if (_returnedIndexen.ContainsKey(type))
			{
				FastArrayList_Int32 fli = (FastArrayList_Int32)_returnedIndexen[type];
				if (fli.Count > 0)
				{
					int returnedIndex = fli[fli.Count - 1];
					fli.RemoveAt(fli.Count - 1);
					return returnedIndex;
				}
			}
			if (_lastIndexIssued.ContainsKey(type) == false)
			{
				// A new type starts at -1, so its first index is 0: requests give 0, 1, 2;
				// returning 1 makes the next request 1 and the one after that 3.
				_lastIndexIssued.Add(type, -1);
			}
			_lastIndexIssued[type] = (((int)_lastIndexIssued[type]) + 1);
			return (int)_lastIndexIssued[type];
		}

		public void ReturnIndex(Type type, int index)
		{
			if (_returnedIndexen.ContainsKey(type) == false)
			{
				_returnedIndexen.Add(type, new FastArrayList_Int32(4, 63, false));
			}
			FastArrayList_Int32 fli = (FastArrayList_Int32)_returnedIndexen[type];
			fli.Add(index);
		}
		public void ResetIndex(Type type, int lastIndexIssued)
		{
			if (_returnedIndexen.ContainsKey(type) == false)
			{
				_returnedIndexen.Add(type, new FastArrayList_Int32(4, 63, false));
			}
			FastArrayList_Int32 fli = (FastArrayList_Int32)_returnedIndexen[type];
			fli.Clear();
			if (_lastIndexIssued.ContainsKey(type) == false)
			{
				_lastIndexIssued.Add(type, lastIndexIssued);
			}
			else
			{
				// The next RequestIndex for this type returns lastIndexIssued + 1.
				_lastIndexIssued[type] = lastIndexIssued;
			}
		}
	}
}
