/*
 * A read-only base for the int list that owns the backing array and exposes it directly; its
 * indexer setter throws. It also supplies a copy constructor and value equality over the used
 * range only.
 */
using System;

namespace Belmebex.GlobalUtil {
  [Serializable]
  public class FastArrayList_Int32_NoBitIndex_ReadOnly : FastArrayList_Base {


    protected internal int[] _array;


    public int[] Array {
      get {
        return (_array);
      }
    }


    public virtual int this[int index] {
      get {
        return (_array[index]);
      }
      set {
        throw (new Exception("FastArrayList_Int32_NoBitIndex_ReadOnly indexer error"));
      }
    }


    protected FastArrayList_Int32_NoBitIndex_ReadOnly(int initialCapacity, bool preserveOrder) {
      _count = 0;

      // A requested capacity of 0 becomes 1, so the subclass's doubling growth has a nonzero
      // length to double.
      if (initialCapacity == 0) {
        initialCapacity++;
      }

      _array = new int[initialCapacity];

      _preserveOrder = preserveOrder;
    }


    protected FastArrayList_Int32_NoBitIndex_ReadOnly(FastArrayList_Int32_NoBitIndex_ReadOnly fa) {
      _count = fa.Count;
      // The copy's array is exactly as long as the count, so spare capacity is not carried over.
      _array = new int[_count];

      System.Array.Copy(fa._array, 0, _array, 0, _count);

      _preserveOrder = fa.PreserveOrder;
    }


    public virtual FastArrayList_Int32_NoBitIndex_ReadOnly Clone() {
      return (new FastArrayList_Int32_NoBitIndex_ReadOnly(this));
    }


    public override bool Equals(object obj) {
      FastArrayList_Int32_NoBitIndex_ReadOnly objB;

      if (object.ReferenceEquals(this, obj)) {
        return (true);
      }

      objB = obj as FastArrayList_Int32_NoBitIndex_ReadOnly;

      if (objB == null) {
        return (false);
      }

      // Capacity and the order flag are ignored: [1,2] in an array of 8 equals [1,2] in an array
      // of 2.
      if (_count == objB.Count) {
        for (int i = 0; i < _count; i++) {
          if (_array[i] != objB._array[i]) {
            return (false);
          }
        }

        return (true);
      }

      return (false);
    }


  }

}
