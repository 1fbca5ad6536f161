/*
 * Presents a native vector of point-cloud sets as a list-like .NET collection. The managed class
 * holds only a pointer and an ownership flag. Every count, read, write and range operation goes to
 * a kgeoPINVOKE entry point and is followed by a pending-exception check that rethrows native
 * errors. The managed conveniences (Capacity, CopyTo, ToArray and the IEnumerable constructors)
 * are built on the private size, capacity, reserve, getitem and getitemcopy helpers. The nested
 * enumerator walks the vector by index through the indexer and detects additions or removals by
 * comparing the current count with the count taken when enumeration began.
 */
namespace LANDALIA.klib.kgeo {
  using System;
  using System.Runtime.InteropServices;
  using System.Collections;
  using System.Collections.Generic;
  using LANDALIA.klib.kcore;

public class PointCloudSetVector : IDisposable, IEnumerable, IEnumerable<PointCloudSet> {
  /// <summary>
  /// Pointer to the native vector; Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal PointCloudSetVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PointCloudSetVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PointCloudSetVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Follows the same release rule as the element wrapper: take the lock, delete at most once and
  /// only when owned, then zero the handle.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          kgeoPINVOKE.delete_PointCloudSetVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Builds an empty native vector through this() and then appends each item; an element that is
  /// not a PointCloudSet throws InvalidCastException from the foreach cast.
  /// </summary>
  public PointCloudSetVector(System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (PointCloudSet val in c) {
      this.Add(val);
    }
  }

  /// <summary>
  /// Null elements are passed to Add, which hands the native side a zero pointer.
  /// </summary>
  public PointCloudSetVector(System.Collections.Generic.IEnumerable<PointCloudSet> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (PointCloudSet val in c) {
      this.Add(val);
    }
  }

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

  public PointCloudSet this[int index]  {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  /// <summary>
  /// Reported as an int even though the native value is unsigned.
  /// </summary>
  public int Capacity {
    get {
      return (int)capacity();
    }
    set {
      // The sign test must come first, because -1 cast to uint is 4294967295, which would pass the
      // size comparison. With a Count of 5, setting 3 throws and setting 8 reserves room for 8.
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

  public void CopyTo(PointCloudSet[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(PointCloudSet[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  /// <summary>
  /// Copies count elements, starting at vector position index, into array starting at arrayIndex,
  /// but only after every argument has been validated.
  /// </summary>
  public void CopyTo(int index, PointCloudSet[] array, int arrayIndex, int count)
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
    // Example: with a Count of 4, index 2 and count 3 give an end position of 5, which exceeds 4,
    // so the call throws before copying anything.
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new ArgumentException("Number of elements to copy is too large.");
    // Elements are fetched through getitemcopy, not the indexer, and stored with SetValue.
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  /// <summary>
  /// An empty vector gives a zero-length array, since CopyTo with a count of 0 copies nothing.
  /// </summary>
  public PointCloudSet[] ToArray() {
    PointCloudSet[] array = new PointCloudSet[this.Count];
    this.CopyTo(array);
    return array;
  }

  /// <summary>
  /// Both interface methods and the public GetEnumerator return the same enumerator type; foreach
  /// on a variable of this class binds to the public one.
  /// </summary>
  IEnumerator<PointCloudSet> System.Collections.Generic.IEnumerable<PointCloudSet>.GetEnumerator() {
    return new PointCloudSetVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new PointCloudSetVectorEnumerator(this);
  }

  public PointCloudSetVectorEnumerator GetEnumerator() {
    return new PointCloudSetVectorEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class PointCloudSetVectorEnumerator : System.Collections.IEnumerator, IEnumerator<PointCloudSet>, IDisposable {
    /// <summary>
    /// The count taken at construction; MoveNext and Reset compare against it to detect size
    /// changes.
    /// </summary>
    private PointCloudSetVector collectionRef;
    /// <summary>
    /// A value of -1 means the enumerator is positioned before the first element.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Null whenever there is no valid current element, which Current reports as a modified
    /// collection.
    /// </summary>
    private object currentObject;
    private int currentSize;

    public PointCloudSetVectorEnumerator(PointCloudSetVector collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public PointCloudSet Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        // After MoveNext returns false, whether because the end was reached or the size changed,
        // currentObject is null, so this is the exception raised in both cases.
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (PointCloudSet)currentObject;
      }
    }

    // IEnumerator.Current
    object IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// The count is re-read on every step, so each MoveNext costs one native call for the count
    /// plus one for reading the element.
    /// </summary>
    public bool MoveNext() {
      int size = collectionRef.Count;
      // Example: with a snapshot of 3, after elements 0, 1 and 2 the test 3 < 3 fails and
      // enumeration stops. If an element was added mid-walk, the count of 4 differs from 3 and the
      // move fails even though more items exist.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);

      if (moveOkay) {
        currentIndex++;
        // Reads through the indexer, so each step yields a new owning wrapper from getitem.
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }

      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      // The position is reset before the check, so even when this throws the enumerator is left at
      // its start.
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// This only resets the position; the vector itself is not disposed.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public PointCloudSetVector() : this(kgeoPINVOKE.new_PointCloudSetVector__SWIG_0(), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passing null gives the native copy constructor a zero pointer.
  /// </summary>
  public PointCloudSetVector(PointCloudSetVector other) : this(kgeoPINVOKE.new_PointCloudSetVector__SWIG_1(PointCloudSetVector.getCPtr(other)), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    kgeoPINVOKE.PointCloudSetVector_Clear(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(PointCloudSet x) {
    // The element's handle is passed as it is, so adding null sends a zero pointer.
    kgeoPINVOKE.PointCloudSetVector_Add(swigCPtr, PointCloudSet.getCPtr(x));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = kgeoPINVOKE.PointCloudSetVector_size(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool empty() {
    bool ret = kgeoPINVOKE.PointCloudSetVector_empty(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private uint capacity() {
    uint ret = kgeoPINVOKE.PointCloudSetVector_capacity(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void reserve(uint n) {
    kgeoPINVOKE.PointCloudSetVector_reserve(swigCPtr, n);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public PointCloudSetVector(int capacity) : this(kgeoPINVOKE.new_PointCloudSetVector__SWIG_2(capacity), true) {
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Used by CopyTo; it wraps the result as owned, or returns null for a zero pointer.
  /// </summary>
  private PointCloudSet getitemcopy(int index) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSetVector_getitemcopy(swigCPtr, index);
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Backs the indexer getter, with the same null and ownership handling as getitemcopy.
  /// </summary>
  private PointCloudSet getitem(int index) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSetVector_getitem(swigCPtr, index);
    PointCloudSet ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSet(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, PointCloudSet val) {
    kgeoPINVOKE.PointCloudSetVector_setitem(swigCPtr, index, PointCloudSet.getCPtr(val));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(PointCloudSetVector values) {
    kgeoPINVOKE.PointCloudSetVector_AddRange(swigCPtr, PointCloudSetVector.getCPtr(values));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null rather than a wrapper when the native side returns a zero pointer; index and
  /// count are passed on without any managed checks.
  /// </summary>
  public PointCloudSetVector GetRange(int index, int count) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSetVector_GetRange(swigCPtr, index, count);
    PointCloudSetVector ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSetVector(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, PointCloudSet x) {
    kgeoPINVOKE.PointCloudSetVector_Insert(swigCPtr, index, PointCloudSet.getCPtr(x));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, PointCloudSetVector values) {
    kgeoPINVOKE.PointCloudSetVector_InsertRange(swigCPtr, index, PointCloudSetVector.getCPtr(values));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    kgeoPINVOKE.PointCloudSetVector_RemoveAt(swigCPtr, index);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    kgeoPINVOKE.PointCloudSetVector_RemoveRange(swigCPtr, index, count);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A static factory: the value's handle is passed as it is, so a null value becomes a zero
  /// pointer.
  /// </summary>
  public static PointCloudSetVector Repeat(PointCloudSet value, int count) {
    IntPtr cPtr = kgeoPINVOKE.PointCloudSetVector_Repeat(PointCloudSet.getCPtr(value), count);
    PointCloudSetVector ret = (cPtr == IntPtr.Zero) ? null : new PointCloudSetVector(cPtr, true);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    kgeoPINVOKE.PointCloudSetVector_Reverse__SWIG_0(swigCPtr);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Reverse(int index, int count) {
    kgeoPINVOKE.PointCloudSetVector_Reverse__SWIG_1(swigCPtr, index, count);
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, PointCloudSetVector values) {
    kgeoPINVOKE.PointCloudSetVector_SetRange(swigCPtr, index, PointCloudSetVector.getCPtr(values));
    if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
