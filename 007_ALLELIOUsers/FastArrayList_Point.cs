/*
 * A growable list of Points kept in _array, with _count live entries, that adds write operations
 * to its read-only base. When the base has set up _bitIndex, each stored point also owns one bit
 * at position (maxX + 1) * Y + X. Every add path sets that bit and throws on a point already
 * present, and RemoveAt and Clear clear it. Growth goes through EnsureCapacity before any copy
 * into _array, and _preserveOrder decides whether a removal shifts the tail or swaps in the last
 * item.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
	[Serializable]
	public class FastArrayList_Point : FastArrayList_Point_ReadOnly
	{
		public override Point this[int index]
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

		public FastArrayList_Point(int initialCapacity, int maxX, int maxY, bool preserveOrder): base(initialCapacity, maxX, maxY, preserveOrder)
		{
		}
		public FastArrayList_Point() : this(_defaultInitialCapacity, -1, -1, false) { }
		public FastArrayList_Point(FastArrayList_Point fa) : base(fa) { }
		protected FastArrayList_Point(FastArrayList_Point_ReadOnly fa, int indexStart, int indexEnd) : base(fa, indexStart, indexEnd) { }

		/// <summary>
		/// Grows to double the current length, or to minNewLength if that is larger, and copies
		/// only the first _count items: length 8 needing 9 becomes 16, and length 8 needing 20
		/// becomes 20.
		/// </summary>
		private void EnsureCapacity(int minNewLength)
		{
			int newLength = _array.Length * 2;
			if (minNewLength > newLength)
			{
				newLength = minNewLength;
			}
			Point[] newArray = new Point[newLength];
			if (_count > 0)
			{
				System.Array.Copy(_array, 0, newArray, 0, _count);
			}
			_array = newArray;
		}

		#region update operations

		private void Add_Private(Point obj)
		{
			_array[_count] = obj;
			_count++;

			if (_bitIndex != null)
			{
				// Maps the point to one bit: with maxX 99, point (5, 7) gives 100 * 7 + 5 = 705,
				// which is word 705 / 64 = 11 and the _lookupPow2 entry for bit 705 % 64 = 1.
				int intVal = ((_maxX + 1) * obj.Y) + obj.X;
				_bitIndex[(int)(intVal / 64f)] |= _lookupPow2[intVal % 64];
			}
		}
		public virtual void Add(Point obj)
		{
			if (_count == _array.Length)
			{
				EnsureCapacity(_count + 1);
			}
			//this is an extra check, add only non existing items if index has been provided.
			if (_bitIndex != null && Contains(obj))
			{
				throw new Exception("Duplicate index in FastArrayList");
			}

			Add_Private(obj);
		}
		public virtual void Add(FastArrayList_Point_ReadOnly fa)
		{
			Add(fa, 0, fa._count);
		}
		public virtual void Add(FastArrayList_Point_ReadOnly fa, int startIndex, int countItems)
		{
			if (_count + countItems > _array.Length)
			{
				EnsureCapacity(_count + countItems);
			}

			// The source's items from startIndex are copied into place first, and only then
			// checked and indexed one by one below.
			System.Array.Copy(fa.ToArray(true), startIndex, _array, _count, countItems);
			_count += countItems;

			if (_bitIndex != null)
			{
				Point iPoint;
				int intVal;
				int endIndex = startIndex + countItems;
				for (int i = startIndex; i < endIndex; i++)
				{
					iPoint = fa[i];
					if (Contains(iPoint))
					{
						throw new Exception("Duplicate index in FastArrayList");
					}
					intVal = ((_maxX + 1) * iPoint.Y) + iPoint.X;
					_bitIndex[(int)(intVal / 64f)] |= _lookupPow2[intVal % 64];
				}
			}
		}
		public virtual void Add(Point[] points)
		{
			if (_count + points.Length > _array.Length)
			{
				EnsureCapacity(_count + points.Length);
			}
			System.Array.Copy(points, 0, _array, _count, points.Length);
			_count += points.Length;

			if (_bitIndex != null)
			{
				Point iPoint;
				int intVal;
				for (int i = 0; i < points.Length; i++)
				{
					iPoint = points[i];
					if (Contains(iPoint))
					{
						throw new Exception("Duplicate index in FastArrayList");
					}
					intVal = ((_maxX + 1) * iPoint.Y) + iPoint.X;
					_bitIndex[(int)(intVal / 64f)] |= _lookupPow2[intVal % 64];
				}
			}
		}

		public virtual void Clear()
		{
			_count = 0;
			if (_bitIndex != null)
			{
				for (int i = 0; i < _bitIndex.Length; i++)
				{
					_bitIndex[i] = 0;
				}
			}
		}
		public virtual void InsertAt(int index, Point obj)
		{
			if (_count == _array.Length)
			{
				EnsureCapacity(_count + 1);
			}
			// Shifts the items from index onward up by one slot; when index equals _count nothing
			// moves and the point is appended.
			if (index < _count)
			{
				System.Array.Copy(_array, index, _array, index + 1, _count - index);
			}

			_array[index] = obj;
			_count++;

			if (_bitIndex != null)
			{
				//this is an extra check, add only non existing items if index has been provided
				if (Contains(obj))
				{
					throw new Exception("Duplicate index in FastArrayList");
				}

				int intVal = ((_maxX + 1) * obj.Y) + obj.X;
				_bitIndex[(int)(intVal / 64f)] |= _lookupPow2[intVal % 64];
			}
		}
		public virtual void InsertAt(int index, FastArrayList_Point_ReadOnly fa)
		{
			if (_count + fa.Count > _array.Length)
			{
				EnsureCapacity(_count + fa.Count);
			}

			// Opens a gap of fa.Count slots at index before fa's items are copied into it.
			System.Array.Copy(_array, index, _array, index + fa.Count, _count - index);
			System.Array.Copy(fa.ToArray(true), 0, _array, index, fa.Count);
			_count += fa.Count;

			if (_bitIndex != null)
			{
				Point iPoint;
				int intVal;
				for (int i = 0; i < fa.Count; i++)
				{
					iPoint = fa[i];
					if (Contains(iPoint))
					{
						throw new Exception("Duplicate index in FastArrayList");
					}
					intVal = ((_maxX + 1) * iPoint.Y) + iPoint.X;
					_bitIndex[(int)(intVal / 64f)] |= _lookupPow2[intVal % 64];
				}
			}
		}

		public virtual void Remove(Point obj)
		{
			if (_bitIndex != null)
			{
				// With an index present, the Contains test skips the linear IndexOf search when
				// the point is absent.
				if (Contains(obj))
				{
					RemoveAt(System.Array.IndexOf(_array, obj, 0, _count));
				}
			}
			else
			{
				int index = System.Array.IndexOf(_array, obj, 0, _count);
				if (index >= 0)
				{
					RemoveAt(index);
				}
			}
		}
		public virtual void RemoveAt(int index)
		{
			if (_bitIndex != null)
			{
				// Clears the point's bit before its slot is overwritten, using the same position
				// formula as the add paths.
				int intVal = ((_maxX + 1) * _array[index].Y) + _array[index].X;
				_bitIndex[(int)(intVal / 64f)] &= ~_lookupPow2[intVal % 64];
			}
			_count--;
			// With _preserveOrder the tail shifts left one slot, keeping order at linear cost;
			// otherwise removing index 1 from [A, B, C, D] leaves [A, D, C].
			if (_preserveOrder)
			{
				//preserver order, right to left
				if (index < _count)
				{
					System.Array.Copy(_array, index + 1, _array, index, _count - index);
				}
			}
			else
			{
				// i dont have to preserver order so move last item to [index]. faster
				_array[index] = _array[_count];
			}
		}

		public virtual void Reverse()
		{
			System.Array.Reverse(_array, 0, _count);
		}
		public virtual void Reverse(int index, int length)
		{
			System.Array.Reverse(_array, index, length);
		}
		public void Sort(IComparer<Point> comparer)
		{
			// Sorts only the first _count entries, so slots past the end are left untouched.
			System.Array.Sort(_array, 0, _count, comparer);
		}
		#endregion

		public FastArrayList_Point Clone()
		{
			return new FastArrayList_Point(this);
		}
		public FastArrayList_Point GetRange(int index, int count)
		{
			// The base constructor takes an inclusive end index, so GetRange(2, 3) passes 2 and 4.
			return new FastArrayList_Point(this, index, index + count - 1);
		}

		public void Merge(FastArrayList_Point_ReadOnly fa)
		{
			if (_count == 0)
			{
				Add(fa);
				return;
			}

			if (_count + fa.Count > _array.Length)
			{
				EnsureCapacity(_count + fa._count);
			}

			Point iPoint;
			for (int i = 0; i < fa._count; i++)
			{
				iPoint = fa._array[i];
				// Without a bit index every point is appended, so duplicates are skipped only when
				// the index exists.
				if (_bitIndex == null || !Contains(iPoint))
				{
					Add_Private(iPoint);
				}
			}
		}
	}
}
