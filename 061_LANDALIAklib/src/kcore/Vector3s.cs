/*
 * Presents a native sequence of Vector3 values as a list-like .NET collection, with all storage on
 * the native side behind swigCPtr. The public list members forward to kcorePINVOKE calls and
 * rethrow any pending exception afterwards. The private size, empty, capacity, reserve, getitem
 * and getitemcopy back the properties and the copying. Enumeration goes through
 * Vector3sEnumerator, which reads elements by index and stops once Count differs from the value it
 * saw when created. Elements read out come back as new owning Vector3 wrappers.
 */
namespace LANDALIA.klib.kcore {
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class Vector3s : IDisposable, IEnumerable, IEnumerable<Vector3> {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal Vector3s(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Vector3s obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Vector3s() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kcorePINVOKE.delete_Vector3s(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

    /// <summary>
    /// Starts from an empty native list through this() and appends each element with Add. Each
    /// element is cast to Vector3, so any other type throws InvalidCastException, and a null
    /// element is passed as a zero handle.
    /// </summary>
    public Vector3s(System.Collections.IEnumerable c) : 
        this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (Vector3 element in c) {
        this.Add(element);
      }
    }

    public Vector3s(System.Collections.Generic.IEnumerable<Vector3> c) : 
        this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (Vector3 element in c) {
        this.Add(element);
      }
    }

    /// <summary>
    /// IsFixedSize, IsReadOnly and IsSynchronized are constants: the list can grow and be written,
    /// and it offers no synchronisation.
    /// </summary>
    public bool IsFixedSize {
      get {
        return false;
      }
    }

    public bool IsReadOnly {
      get {
        return false;
      }
    }

    /// <summary>
    /// Reads go through getitem and writes through setitem, and the index is passed as is, with no
    /// range check on this side.
    /// </summary>
    public Vector3 this[int index]  {
      get {
        return getitem(index);
      }
      set {
        setitem(index, value);
      }
    }

    public int Capacity {
      get {
        return (int)capacity();
      }
      set {
        // The new capacity may not be negative or below the current count. With 5 elements,
        // setting 3 throws ArgumentOutOfRangeException and setting 10 calls reserve(10). The value
        // < 0 test comes first, so the uint cast never turns a negative value into a large one.
        if (value < 0 || (uint)value < size())
          throw new ArgumentOutOfRangeException("Capacity");
        reserve((uint)value);
      }
    }

    public bool IsEmpty {
      get {
        return empty();
      }
    }

    public int Count {
      get {
        return (int)size();
      }
    }

    public bool IsSynchronized {
      get {
        return false;
      }
    }

    public void CopyTo(Vector3[] array)
    {
      CopyTo(0, array, 0, this.Count);
    }

    public void CopyTo(Vector3[] array, int arrayIndex)
    {
      CopyTo(0, array, arrayIndex, this.Count);
    }

    /// <summary>
    /// All arguments are checked before any copying, so a failing call leaves array unchanged. For
    /// example, with Count 4, index 2 and count 3 give 5 &gt; 4 and throw ArgumentException.
    /// Elements come from getitemcopy, so each array slot gets its own owning Vector3.
    /// </summary>
    public void CopyTo(int index, Vector3[] array, int arrayIndex, int count)
    {
      if (array == null)
        throw new ArgumentNullException("array");
      if (index < 0)
        throw new ArgumentOutOfRangeException("index", "Value is less than zero");
      if (arrayIndex < 0)
        throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
      if (count < 0)
        throw new ArgumentOutOfRangeException("count", "Value is less than zero");
      if (array.Rank > 1)
        throw new ArgumentException("Multi dimensional array.", "array");
      if (index+count > this.Count || arrayIndex+count > array.Length)
        throw new ArgumentException("Number of elements to copy is too large.");
      for (int i=0; i<count; i++)
        array.SetValue(getitemcopy(index+i), arrayIndex+i);
    }

    public Vector3[] ToArray() {
      // The array is sized from Count and then filled by CopyTo(array), which copies all Count
      // elements starting at slot 0.
      Vector3[] array = new Vector3[this.Count];
      this.CopyTo(array);
      return array;
    }

    System.Collections.Generic.IEnumerator<Vector3> System.Collections.Generic.IEnumerable<Vector3>.GetEnumerator() {
      return new Vector3sEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new Vector3sEnumerator(this);
    }

    /// <summary>
    /// The public GetEnumerator returns the concrete enumerator type, so foreach over a Vector3s
    /// uses it directly. The two explicit interface versions return the same kind of object.
    /// </summary>
    public Vector3sEnumerator GetEnumerator() {
      return new Vector3sEnumerator(this);
    }

    // Type-safe enumerator
    /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
    /// whenever the collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    public sealed class Vector3sEnumerator : IEnumerator, IEnumerator<Vector3> {
      private Vector3s collectionRef;
      private int currentIndex;
      private object currentObject;
      /// <summary>
      /// currentSize is the Count taken when the enumerator was made, and any later change in Count
      /// stops MoveNext.
      /// </summary>
      private int currentSize;

      public Vector3sEnumerator(Vector3s collection) {
        collectionRef = collection;
        currentIndex = -1;
        currentObject = null;
        currentSize = collectionRef.Count;
      }

      // Type-safe iterator Current
      public Vector3 Current {
        // The checks run in order: not started, past the end, and then a null currentObject.
        // MoveNext sets currentObject to null whenever a move fails, and Reset sets it to null as
        // well.
        get {
          if (currentIndex == -1)
            throw new InvalidOperationException("Enumeration not started.");
          if (currentIndex > currentSize - 1)
            throw new InvalidOperationException("Enumeration finished.");
          if (currentObject == null)
            throw new InvalidOperationException("Collection modified.");
          return (Vector3)currentObject;
        }
      }

      // Type-unsafe IEnumerator.Current
      object IEnumerator.Current {
        get {
          return Current;
        }
      }

      public bool MoveNext() {
        int size = collectionRef.Count;
        // Moves only while the next index is in range and Count still equals the snapshot. With 3
        // elements, three calls return true for indexes 0, 1 and 2, and a fourth returns false. If
        // an Add happens in between, Count becomes 4 and the next call returns false at once.
        bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
        if (moveOkay) {
          currentIndex++;
          // Each step reads through the indexer, so currentObject is a new Vector3 wrapper from
          // getitem.
          currentObject = collectionRef[currentIndex];
        } else {
          currentObject = null;
        }
        return moveOkay;
      }

      public void Reset() {
        currentIndex = -1;
        currentObject = null;
        // The position is cleared before the check, so even when this throws, the enumerator is
        // back at the start.
        if (collectionRef.Count != currentSize) {
          throw new InvalidOperationException("Collection modified.");
        }
      }

      public void Dispose() {
        currentIndex = -1;
        currentObject = null;
      }
    }

  public Vector3s() : this(kcorePINVOKE.new_Vector3s__SWIG_0(), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Copies the whole sequence of other through a native entry, and a null other is passed as a
  /// zero handle.
  /// </summary>
  public Vector3s(Vector3s other) : this(kcorePINVOKE.new_Vector3s__SWIG_1(Vector3s.getCPtr(other)), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    kcorePINVOKE.Vector3s_Clear(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(Vector3 x) {
    kcorePINVOKE.Vector3s_Add(swigCPtr, Vector3.getCPtr(x));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = kcorePINVOKE.Vector3s_size(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool empty() {
    bool ret = kcorePINVOKE.Vector3s_empty(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private uint capacity() {
    uint ret = kcorePINVOKE.Vector3s_capacity(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void reserve(uint n) {
    kcorePINVOKE.Vector3s_reserve(swigCPtr, n);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes an int capacity directly to the native constructor, unlike the Capacity setter, which
  /// validates its value first.
  /// </summary>
  public Vector3s(int capacity) : this(kcorePINVOKE.new_Vector3s__SWIG_2(capacity), true) {
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  private Vector3 getitemcopy(int index) {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3s_getitemcopy(swigCPtr, index), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private Vector3 getitem(int index) {
    Vector3 ret = new Vector3(kcorePINVOKE.Vector3s_getitem(swigCPtr, index), true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, Vector3 val) {
    kcorePINVOKE.Vector3s_setitem(swigCPtr, index, Vector3.getCPtr(val));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(Vector3s values) {
    kcorePINVOKE.Vector3s_AddRange(swigCPtr, Vector3s.getCPtr(values));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector3s GetRange(int index, int count) {
    IntPtr cPtr = kcorePINVOKE.Vector3s_GetRange(swigCPtr, index, count);
    // A zero pointer from the native side becomes null instead of a wrapper. Otherwise the new
    // list owns its native storage.
    Vector3s ret = (cPtr == IntPtr.Zero) ? null : new Vector3s(cPtr, true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, Vector3 x) {
    kcorePINVOKE.Vector3s_Insert(swigCPtr, index, Vector3.getCPtr(x));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, Vector3s values) {
    kcorePINVOKE.Vector3s_InsertRange(swigCPtr, index, Vector3s.getCPtr(values));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    kcorePINVOKE.Vector3s_RemoveAt(swigCPtr, index);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    kcorePINVOKE.Vector3s_RemoveRange(swigCPtr, index, count);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public static Vector3s Repeat(Vector3 value, int count) {
    IntPtr cPtr = kcorePINVOKE.Vector3s_Repeat(Vector3.getCPtr(value), count);
    Vector3s ret = (cPtr == IntPtr.Zero) ? null : new Vector3s(cPtr, true);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    kcorePINVOKE.Vector3s_Reverse__SWIG_0(swigCPtr);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void Reverse(int index, int count) {
    kcorePINVOKE.Vector3s_Reverse__SWIG_1(swigCPtr, index, count);
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, Vector3s values) {
    kcorePINVOKE.Vector3s_SetRange(swigCPtr, index, Vector3s.getCPtr(values));
    if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
  }

}
}
