/*
 * A growable list of IIndex items that also keeps a bitset with one bit per Index value, so
 * membership tests take constant time and two items with the same Index are refused. Add and
 * InsertAt grow the item array when it is full, store the item, widen the bitset through
 * GrowBitIndex and then set the item's bit. RemoveAt clears the bit while the item is still in its
 * slot, then closes the gap. The bitset has to match the items at all times; writes through the
 * indexer do not touch it, and RefreshIndex rebuilds it from the current items.
 */
using System;

namespace Belmebex.GlobalUtil {
  [Serializable]
  public class FastArrayList_IIndex : FastArrayList_IIndex_ReadOnly {




    public override IIndex this[int index] {
      get {
        return (_array[index]);
      }
      set {
        _array[index] = value;
      }
    }


    public FastArrayList_IIndex(int initialCapacity, int initialMaxIndex, bool preserveOrder) : base(initialCapacity, initialMaxIndex, preserveOrder) {
    }


    public FastArrayList_IIndex(int initialCapacity, int initialMaxIndex) : this(initialCapacity, initialMaxIndex, false) {
    }


    public FastArrayList_IIndex() : this(_defaultInitialCapacity, _defaultInitialMaxIndex, false) {
    }


    public FastArrayList_IIndex(FastArrayList_IIndex fa) : base(fa) {
    }


    public FastArrayList_IIndex(FastArrayList_IIndex fa, int indexStart, int countItems) : base(fa, indexStart, countItems) {
    }




    /// <summary>
    /// The new length is the larger of double the current length and minNewLength: length 4 needing
    /// 5 gives 8, while length 4 needing 20 gives 20. If the length is 0, doubling gives 0, so
    /// minNewLength decides. Only the first _count slots are copied.
    /// </summary>
    private void EnsureCapacity(int minNewLength) {
      int doubleLength = _array.Length * 2;

      if (minNewLength > doubleLength) {
        doubleLength = minNewLength;
      }

      IIndex[] newArray = new IIndex[doubleLength];

      if (_count > 0) {
        System.Array.Copy(_array, 0, newArray, 0, _count);
      }

      _array = newArray;
    }


    /// <summary>
    /// Duplicates are judged by Index through the bitset, not by reference, so a different object
    /// with an Index already present also throws.
    /// </summary>
    public virtual void Add(IIndex obj) {
      if (Contains(obj)) {
        throw (new Exception("Duplicate index in FastArrayList"));
      }

      if (_count == _array.Length) {
        EnsureCapacity(_count + 1);
      }

      _array[_count] = obj;
      _count++;

      GrowBitIndex(obj.Index);

      // Word = Index / 64 and bit = Index % 64, so Index 130 sets bit 2 of word 2.
      _bitIndex[(int) (obj.Index / 64.0)] |= _lookupPow2[obj.Index % 64];
    }


    /// <summary>
    /// Capacity is reserved once, and then each item goes through Add. A duplicate partway through
    /// throws after the earlier items are already in.
    /// </summary>
    public virtual void Add(FastArrayList_IIndex_ReadOnly fa) {
      if (_count + fa.Count > _array.Length) {
        EnsureCapacity(_count + fa.Count);
      }

      for (int i = 0; i < fa.Count; i++) {
        Add(fa[i]);
      }
    }


    /// <summary>
    /// The array keeps its length and the bitset keeps its size; only the count and the bits are
    /// reset.
    /// </summary>
    public virtual void Clear() {
      _count = 0;

      for (int i = 0; i < _bitIndex.Length; i++) {
        _bitIndex[i] = 0;
      }
    }


    public virtual void InsertAt(int index, IIndex obj) {
      if (Contains(obj)) {
        throw (new Exception("Duplicate index in FastArrayList"));
      }

      if (_count == _array.Length) {
        EnsureCapacity(_count + 1);
      }

      if (index < _count) {
        // Moves items index.._count-1 up one slot, so [A,B,C] with InsertAt(1, X) becomes
        // [A,X,B,C].
        System.Array.Copy(_array, index, _array, index + 1, (_count - index));
      }

      _array[index] = obj;
      _count++;

      GrowBitIndex(obj.Index);

      _bitIndex[(int) (obj.Index / 64.0)] |= _lookupPow2[obj.Index % 64];
    }


    public virtual void Remove(FastArrayList_IIndex_ReadOnly fa) {
      // i only advances when nothing was removed, because RemoveAt refills slot i with another
      // item that must be checked too.
      for (int i = 0; i < _count; ) {
        if (fa.Contains(_array[i])) {
          RemoveAt(i);
        }
        else {
          i++;
        }
      }
    }


    public virtual void Remove(IIndex obj) {
      // Presence is tested by the Index bit, while the slot is found with Array.IndexOf over the
      // used part of the array.
      if (Contains(obj)) {
        RemoveAt(System.Array.IndexOf(_array, obj, 0, _count));
      }
    }
    
    
    public virtual void RemoveAt(int index) {
      // The bit is cleared first, while _array[index] still holds the item being removed.
      _bitIndex[(int) (_array[index].Index / 64.0)] &= ~_lookupPow2[_array[index].Index % 64];

      _count--;

      if (_preserveOrder) {
        if (index < _count) {
          System.Array.Copy(_array, index + 1, _array, index, _count - index);
        }
      }
      else {
        // Without order preservation the last item fills the gap: removing slot 1 from [A,B,C,D]
        // gives [A,D,C] instead of [A,C,D].
        _array[index] = _array[_count];
      }
    }


    new public FastArrayList_IIndex Clone() {
      return (new FastArrayList_IIndex(this));
    }


    public void RefreshIndex() {
      for (int i = 0; i < _bitIndex.Length; i++) {
        _bitIndex[i] = 0;
      }

      for (int i = 0; i < _count; i++) {
        GrowBitIndex(_array[i].Index);
        _bitIndex[(int) (_array[i].Index / 64.0)] |= _lookupPow2[_array[i].Index % 64];
      }
    }


    // the bit index grows to hold the index
    private void GrowBitIndex(int index) {
      // The size rounds up to whole 64-bit words, and _maxIndex becomes the last bit they cover:
      // Index 100 gives ceil(101/64) = 2 words and _maxIndex 127.
      if (index > _maxIndex) {
        ulong[] newBitIndex = new ulong[(int) Math.Ceiling(((index + 1) / 64.0))];

        System.Array.Copy(_bitIndex, 0, newBitIndex, 0, _bitIndex.Length);
        _bitIndex = newBitIndex;
        _maxIndex = _bitIndex.Length * 64 - 1;
      }
    }


    new public FastArrayList_IIndex GetRange(int indexStart, int countItems) {
      return (new FastArrayList_IIndex(this, indexStart, countItems));
    }


  }

}
