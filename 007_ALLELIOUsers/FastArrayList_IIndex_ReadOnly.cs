/*
 * A base list of IIndex items that owns the item array, a ulong bitset marking which Index values
 * are present, and the highest Index that bitset covers. Contains answers from the bitset alone.
 * The indexer setter throws, so only subclasses can change items. The copy constructors copy a
 * slice of another list: a whole-list copy clones its bitset, and a partial copy rebuilds the bits
 * from the copied items only.
 */
using System;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil {
  [Serializable]
  public class FastArrayList_IIndex_ReadOnly : FastArrayList_Base {


    /// <summary>
    /// Keeps every bitset at least one 64-bit word long.
    /// </summary>
    protected const int _defaultInitialMaxIndex = 63;
    

    protected IIndex[] _array;
    protected int _maxIndex;
    protected ulong[] _bitIndex;


    internal IIndex[] Array {
      get {
        return (_array);
      }
    }


    public int MaxIndex {
      get {
        return (_maxIndex);
      }
    }


    internal ulong[] BitIndex {
      get {
        return (_bitIndex);
      }
    }


    public virtual IIndex this[int index] {
      get {
        return (_array[index]);
      }
      set {
        throw (new Exception("FastArrayList_IIndex_ReadOnly indexer error"));
      }
    }


    static FastArrayList_IIndex_ReadOnly() {
      // Entry i is a mask with only bit i set; Add, Contains and RemoveAt use it to pick one bit
      // in a word.
      _lookupPow2 = new ulong[64];

      for(int i = 0; i < 64; i++) {
        _lookupPow2[i] = (ulong) Math.Pow(2, i);
      }
    }


    protected FastArrayList_IIndex_ReadOnly(int initialCapacity, int initialMaxIndex, bool preserveOrder) {
      _count    = 0;
      _array    = new IIndex[initialCapacity];
      _maxIndex = initialMaxIndex;

      // With initialMaxIndex 200 the bitset gets ceil(201/64) = 4 words. _maxIndex stays 200, so
      // Contains rejects 201..255 even though those bits exist.
      _maxIndex = _maxIndex < _defaultInitialMaxIndex ? _defaultInitialMaxIndex : _maxIndex;

      _bitIndex = new ulong[(int) Math.Ceiling(((_maxIndex + 1) / 64.0))];

      _preserveOrder = preserveOrder;
    }


    protected FastArrayList_IIndex_ReadOnly(FastArrayList_IIndex_ReadOnly fa) : this(fa, 0, fa.Count) {
    }


    protected FastArrayList_IIndex_ReadOnly(FastArrayList_IIndex_ReadOnly fa, int indexStart, int countItems) {
      _count = countItems;
      // The new array is sized exactly to the slice, so it starts full and the first later Add
      // must grow it.
      _array = new IIndex[_count];

      System.Array.Copy(fa.Array, indexStart, _array, 0, _count);

      _maxIndex = fa.MaxIndex;

      // A copy with the same count clones the bits as they are; a shorter slice sets bits only for
      // the items it copied.
      if (_count == fa.Count) {
        _bitIndex = (ulong[]) fa.BitIndex.Clone();
      }
      else {
        _bitIndex = new ulong[(int) Math.Ceiling(((_maxIndex + 1) / 64.0))];

        for (int i = 0; i < _array.Length; i++) {
          _bitIndex[(int) (_array[i].Index / 64.0)] |= _lookupPow2[_array[i].Index % 64];
        }
      }

      _preserveOrder = fa.PreserveOrder;
    }


    public virtual bool Contains(IIndex obj) {
      // An Index beyond _maxIndex has no bit, so it is reported absent without reading the bitset.
      if (obj.Index > _maxIndex) {
        return (false);
      }

      return ((_bitIndex[(int) (obj.Index / 64.0)] & _lookupPow2[obj.Index % 64]) != 0);
    }


    public FastArrayList_IIndex_ReadOnly Clone() {
      return (new FastArrayList_IIndex_ReadOnly(this));
    }


    public void Sort() {
      // Only the used range is sorted; the bitset is keyed by Index, not by position, so it stays
      // valid.
      System.Array.Sort(_array, 0, _count);
    }


    public void Sort(IComparer<IIndex> comparer) {
      System.Array.Sort(_array, 0, _count, comparer);
    }


    public FastArrayList_IIndex_ReadOnly GetRange(int indexStart, int countItems) {
      return (new FastArrayList_IIndex_ReadOnly(this, indexStart, countItems));
    }


  }

}
