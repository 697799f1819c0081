/*
 * A growable list of plain ints with no membership bitset, so duplicates are allowed and nothing
 * is checked on insert. Every public add first calls EnsureCapacity for the full number of new
 * values, and only then appends through Add_Private, which writes without any bounds handling of
 * its own. The fixed-arity Add overloads (one to eleven values) append in argument order. RemoveAt
 * either shifts later values down or moves the last value into the gap, depending on the order
 * flag set at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil {
  [Serializable]
  public class FastArrayList_Int32_NoBitIndex : FastArrayList_Int32_NoBitIndex_ReadOnly {


    public override int this[int index] {
      get {
        return (_array[index]);
      }
      set {
        _array[index] = value;
      }
    }


    public FastArrayList_Int32_NoBitIndex(int initialCapacity, bool preserveOrder) : base(initialCapacity, preserveOrder) {
    }


    public FastArrayList_Int32_NoBitIndex(bool preserveOrder) : this(_defaultInitialCapacity, preserveOrder) {
    }


    public FastArrayList_Int32_NoBitIndex(FastArrayList_Int32_NoBitIndex fa) : base(fa) {
    }


    /// <summary>
    /// The target is the larger of double the current length and the requested length. With length
    /// 4 and count 4, adding five values needs 9; 4*2 = 8 is too small, so the array becomes 9.
    /// </summary>
    private void EnsureCapacity(int length) {
      if (length <= _array.Length) {
        return;
      }

      int cap = _array.Length * 2;

      if (length > cap) {
        cap = length;
      }

      int[] newArray = new int[cap];

      if (_count > 0) {
        System.Array.Copy(_array, 0, newArray, 0, _count);
      }

      _array = newArray;
    }


    /// <summary>
    /// The caller must already have reserved room; a full array here throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void Add_Private(int val) {
      _array[_count] = val;
      _count++;
    }


    public void Add(int val) {
      EnsureCapacity(_count + 1);

      Add_Private(val);
    }


    /// <summary>
    /// Room for both values is reserved once, so no value is added before the array is large
    /// enough. The larger overloads follow the same pattern.
    /// </summary>
    public void Add(int val1, int val2) {
      EnsureCapacity(_count + 2);

      Add_Private(val1);
      Add_Private(val2);
    }


    public void Add(int val1, int val2, int val3) {
      EnsureCapacity(_count + 3);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
    }


    public void Add(int val1, int val2, int val3, int val4) {
      EnsureCapacity(_count + 4);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
    }


    public void Add(int val1, int val2, int val3, int val4, int val5) {
      EnsureCapacity(_count + 5);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
    }


    public void Add(int val1, int val2, int val3, int val4, int val5, int val6) {
      EnsureCapacity(_count + 6);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
      Add_Private(val6);
    }


    public void Add(int val1, int val2, int val3, int val4, int val5, int val6, int val7) {
      EnsureCapacity(_count + 7);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
      Add_Private(val6);
      Add_Private(val7);
    }


    public void Add(int val1, int val2, int val3, int val4, int val5, int val6, int val7, int val8) {
      EnsureCapacity(_count + 8);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
      Add_Private(val6);
      Add_Private(val7);
      Add_Private(val8);
    }


    public void Add(int val1, int val2, int val3, int val4, int val5, int val6, int val7, int val8, int val9) {
      EnsureCapacity(_count + 9);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
      Add_Private(val6);
      Add_Private(val7);
      Add_Private(val8);
      Add_Private(val9);
    }


    public void Add(
      int val1,
      int val2,
      int val3,
      int val4,
      int val5,
      int val6,
      int val7,
      int val8,
      int val9,
      int val10
    ) {
      EnsureCapacity(_count + 10);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
      Add_Private(val6);
      Add_Private(val7);
      Add_Private(val8);
      Add_Private(val9);
      Add_Private(val10);
    }


    public void Add(
      int val1,
      int val2,
      int val3,
      int val4,
      int val5,
      int val6,
      int val7,
      int val8,
      int val9,
      int val10,
      int val11
    ) {
      EnsureCapacity(_count + 11);

      Add_Private(val1);
      Add_Private(val2);
      Add_Private(val3);
      Add_Private(val4);
      Add_Private(val5);
      Add_Private(val6);
      Add_Private(val7);
      Add_Private(val8);
      Add_Private(val9);
      Add_Private(val10);
      Add_Private(val11);
    }


    /// <summary>
    /// The values are copied in one block after the used range, so Add(new[] {7, 8}) on [1] gives
    /// [1,7,8].
    /// </summary>
    public void Add(int[] vals) {
      EnsureCapacity(_count + vals.Length);

      System.Array.Copy(vals, 0, _array, _count, vals.Length);

      _count += vals.Length;
    }


    public void Add(FastArrayList_Int32_ReadOnly fa) {
      EnsureCapacity(_count + fa.Count);

      // Only the first fa.Count entries of fa.Array are taken, not its whole backing array.
      System.Array.Copy(fa.Array, 0, _array, _count, fa.Count);

      _count += fa.Count;
    }


    public void Add(FastArrayList_Int32_NoBitIndex_ReadOnly fa) {
      EnsureCapacity(_count + fa.Count);

      System.Array.Copy(fa.Array, 0, _array, _count, fa.Count);

      _count += fa.Count;
    }


    /// <summary>
    /// Old values stay in the array beyond _count and are overwritten by later adds.
    /// </summary>
    public void Clear() {
      _count = 0;
    }


    public void InsertAt(int index, int val) {
      EnsureCapacity(_count + 1);

      if (index < _count) {
        // Shifts the tail up one slot: [1,2,3] with InsertAt(1, 9) becomes [1,9,2,3].
        System.Array.Copy(_array, index, _array, index + 1, (_count - index));
      }

      _array[index] = val;
      _count++;
    }
    
    
    public void RemoveAt(int index) {
      // The count drops first, so _count is now the slot of the last value, which the unordered
      // branch moves into the gap.
      _count--;

      if (_preserveOrder) {
        if (index < _count) {
          System.Array.Copy(_array, index + 1, _array, index, _count - index);
        }
      }
      else {
        // [5,6,7,8] with RemoveAt(0) becomes [8,6,7] in unordered mode and [6,7,8] in ordered
        // mode.
        _array[index] = _array[_count];
      }
    }


    public void Sort() {
      // Only the first _count values are sorted; stale values past the count stay where they are.
      System.Array.Sort(_array, 0, _count);
    }


    public void Sort(IComparer comparer) {
      System.Array.Sort(_array, 0, _count, comparer);
    }


    public void Sort(IComparer<int> comparer) {
      System.Array.Sort(_array, 0, _count, comparer);
    }


    /// <summary>
    /// Hides the base Clone so callers get the mutable type; the copy's array is sized to the
    /// current count.
    /// </summary>
    new public FastArrayList_Int32_NoBitIndex Clone() {
      return (new FastArrayList_Int32_NoBitIndex(this));
    }


  }

}
