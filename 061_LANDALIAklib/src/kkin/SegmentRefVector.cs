/*
 * Presents a native vector of Segment handles as a list-like .NET collection. Size, capacity,
 * element access, insertion, removal, ranges and reversal all run in native code through
 * kkinPINVOKE, and any pending native exception is rethrown after each call. The managed side adds
 * argument checks for Capacity and CopyTo, builds arrays through CopyTo, and enumerates with a
 * nested enumerator that snapshots Count and stops once the size changes. Elements read back are
 * wrapped as a new owning Segment on every access.
 */
namespace LANDALIA.klib.kkin {
  using System;
  using System.Runtime.InteropServices;
  using System.Collections;
  using System.Collections.Generic;
  
  public class SegmentRefVector : global::System.IDisposable, global::System.Collections.IEnumerable
    , global::System.Collections.Generic.IEnumerable<Segment>
  {
    private HandleRef swigCPtr;
    /// <summary>
    /// When true, Dispose frees the native vector; vectors returned by GetRange and Repeat are
    /// created owning.
    /// </summary>
    private bool swigCMemOwnBase;
    
    internal SegmentRefVector(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwnBase = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }
    
    /// <summary>
    /// Used by AddRange, InsertRange, SetRange and the copy constructor to pass another vector;
    /// null becomes a zero handle.
    /// </summary>
    internal static HandleRef getCPtr(SegmentRefVector obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
    
    ~SegmentRefVector() {
      Dispose(false);
    }
    
    public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Locked and guarded by the zero-handle check, so the native vector is deleted at most once,
    /// whether by Dispose or by the finalizer.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnBase) {
            swigCMemOwnBase = false;
            kkinPINVOKE.delete_SegmentRefVector(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }
    
    /// <summary>
    /// Chains to the parameterless constructor first, so the native vector already exists when the
    /// null check runs. foreach casts each element to Segment, so an element of another type throws
    /// InvalidCastException partway through, leaving the earlier elements added.
    /// </summary>
    public SegmentRefVector(System.Collections.IEnumerable c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (Segment elememt in c) {
        this.Add(elememt);
      }
    }
    
    /// <summary>
    /// Appends elements one by one with Add, in enumeration order.
    /// </summary>
    public SegmentRefVector(System.Collections.Generic.IEnumerable<Segment> c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (Segment elememt in c) {
        this.Add(elememt);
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
    
    /// <summary>
    /// Reads go through getitem and writes through setitem. No index check is made on the managed
    /// side before the native call.
    /// </summary>
    public Segment this[int index]  {
      get {
        return getitem(index);
      }
      set {
        setitem(index, value);
      }
    }
    
    public int Capacity {
      get {
        // The native capacity is unsigned and is cast to int.
        return (int)capacity();
      }
      set {
        // Rejects a negative value or one below the current element count, then reserves. For
        // example, with 5 elements a value of 3 throws ArgumentOutOfRangeException, while 10 calls
        // reserve(10).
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
        // Narrows the native unsigned size to int; CopyTo, ToArray and the enumerator all depend
        // on this value.
        return (int)size();
      }
    }
    
    public bool IsSynchronized {
      get {
        return false;
      }
    }
    
    public void CopyTo(Segment[] array)
    {
      // Copies the whole vector into the array starting at array index 0.
      CopyTo(0, array, 0, this.Count);
    }
    
    public void CopyTo(Segment[] array, int arrayIndex)
    {
      CopyTo(0, array, arrayIndex, this.Count);
    }
    
    public void CopyTo(int index, Segment[] array, int arrayIndex, int count)
    {
      // All arguments are validated before any element is copied. For Count 4, index 2 and count
      // 3, index+count is 5, which exceeds 4, so ArgumentException is thrown and nothing is
      // written.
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
      // Elements come from getitemcopy, not from the indexer's getitem, and are stored with
      // Array.SetValue.
      for (int i=0; i<count; i++)
        array.SetValue(getitemcopy(index+i), arrayIndex+i);
    }
    
    public Segment[] ToArray() {
      // The array is sized from Count and filled by CopyTo starting at index 0.
      Segment[] array = new Segment[this.Count];
      this.CopyTo(array);
      return array;
    }
    
    global::System.Collections.Generic.IEnumerator<Segment> global::System.Collections.Generic.IEnumerable<Segment>.GetEnumerator() {
      return new SegmentRefVectorEnumerator(this);
    }
    
    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
      return new SegmentRefVectorEnumerator(this);
    }
    
    /// <summary>
    /// This concretely typed GetEnumerator is the one foreach binds to on a SegmentRefVector
    /// variable. The two explicit interface versions return the same enumerator type for generic
    /// and non-generic callers.
    /// </summary>
    public SegmentRefVectorEnumerator GetEnumerator() {
      return new SegmentRefVectorEnumerator(this);
    }
    
    // Type-safe enumerator
    /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
    /// whenever the collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    public sealed class SegmentRefVectorEnumerator : global::System.Collections.IEnumerator
      , global::System.Collections.Generic.IEnumerator<Segment>
    {
      private SegmentRefVector collectionRef;
      /// <summary>
      /// -1 means positioned before the first element; MoveNext advances it only when the move
      /// succeeds.
      /// </summary>
      private int currentIndex;
      /// <summary>
      /// Holds the element fetched by the last successful MoveNext. It is null after a failed move,
      /// Reset or Dispose, and Current then throws.
      /// </summary>
      private object currentObject;
      /// <summary>
      /// Count captured at construction; any later size change makes MoveNext return false and
      /// Reset throw.
      /// </summary>
      private int currentSize;
    
      public SegmentRefVectorEnumerator(SegmentRefVector collection) {
        collectionRef = collection;
        currentIndex = -1;
        currentObject = null;
        currentSize = collectionRef.Count;
      }
    
      // Type-safe iterator Current
      public Segment Current {
        get {
          // The checks run in order: not started, past the snapshot size, then no current element.
          if (currentIndex == -1)
            throw new InvalidOperationException("Enumeration not started.");
          if (currentIndex > currentSize - 1)
            throw new InvalidOperationException("Enumeration finished.");
          if (currentObject == null)
            throw new InvalidOperationException("Collection modified.");
          return (Segment)currentObject;
        }
      }
    
      // Type-unsafe IEnumerator.Current
      object global::System.Collections.IEnumerator.Current {
        get {
          return Current;
        }
      }
    
      public bool MoveNext() {
        // Moves only while the next index is in range and Count still equals the snapshot. For
        // example, with a snapshot of 3, one Add makes Count 4, so MoveNext returns false even at
        // index 0.
        int size = collectionRef.Count;
        bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
        if (moveOkay) {
          currentIndex++;
          // Each successful move fetches the element afresh through the indexer, producing a new
          // Segment wrapper.
          currentObject = collectionRef[currentIndex];
        } else {
          currentObject = null;
        }
        return moveOkay;
      }
    
      public void Reset() {
        // State is cleared before the size check, so even when the exception is thrown the
        // enumerator sits before the first element and keeps its old snapshot.
        currentIndex = -1;
        currentObject = null;
        if (collectionRef.Count != currentSize) {
          throw new InvalidOperationException("Collection modified.");
        }
      }
    
      public void Dispose() {
          // Only clears the position and the current element; the collection itself is left
          // untouched.
          currentIndex = -1;
          currentObject = null;
      }
    }

    public SegmentRefVector() : this(kkinPINVOKE.new_SegmentRefVector__SWIG_0(), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// Passes the other vector's handle to native code and owns the returned vector; a null
    /// argument becomes a zero handle through getCPtr.
    /// </summary>
    public SegmentRefVector(SegmentRefVector other) : this(kkinPINVOKE.new_SegmentRefVector__SWIG_1(getCPtr(other)), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void Clear() {
      kkinPINVOKE.SegmentRefVector_Clear(swigCPtr);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void Add(Segment x) {
      // The segment is passed by handle; this call does not change the managed Segment's own
      // ownership flag.
      kkinPINVOKE.SegmentRefVector_Add(swigCPtr, Segment.getCPtr(x));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    private uint size() {
      uint ret = kkinPINVOKE.SegmentRefVector_size(swigCPtr);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    private bool empty() {
      bool ret = kkinPINVOKE.SegmentRefVector_empty(swigCPtr);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    private uint capacity() {
      uint ret = kkinPINVOKE.SegmentRefVector_capacity(swigCPtr);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    private void reserve(uint n) {
      kkinPINVOKE.SegmentRefVector_reserve(swigCPtr, n);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// The capacity goes to the native constructor as given, with no managed range check.
    /// </summary>
    public SegmentRefVector(int capacity) : this(kkinPINVOKE.new_SegmentRefVector__SWIG_2(capacity), true) {
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// Both item readers wrap the returned pointer as an owning Segment, or return null for a zero
    /// pointer. getitemcopy backs CopyTo, while getitem backs the indexer and the enumerator.
    /// </summary>
    private Segment getitemcopy(int index) {
      IntPtr cPtr = kkinPINVOKE.SegmentRefVector_getitemcopy(swigCPtr, index);
      Segment ret = (cPtr == IntPtr.Zero) ? null : new Segment(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    private Segment getitem(int index) {
      IntPtr cPtr = kkinPINVOKE.SegmentRefVector_getitem(swigCPtr, index);
      Segment ret = (cPtr == IntPtr.Zero) ? null : new Segment(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    private void setitem(int index, Segment val) {
      kkinPINVOKE.SegmentRefVector_setitem(swigCPtr, index, Segment.getCPtr(val));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void AddRange(SegmentRefVector values) {
      kkinPINVOKE.SegmentRefVector_AddRange(swigCPtr, SegmentRefVector.getCPtr(values));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// Returns a new owning vector wrapper, or null if native code returns a zero pointer.
    /// </summary>
    public SegmentRefVector GetRange(int index, int count) {
      IntPtr cPtr = kkinPINVOKE.SegmentRefVector_GetRange(swigCPtr, index, count);
      SegmentRefVector ret = (cPtr == IntPtr.Zero) ? null : new SegmentRefVector(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public void Insert(int index, Segment x) {
      kkinPINVOKE.SegmentRefVector_Insert(swigCPtr, index, Segment.getCPtr(x));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void InsertRange(int index, SegmentRefVector values) {
      kkinPINVOKE.SegmentRefVector_InsertRange(swigCPtr, index, SegmentRefVector.getCPtr(values));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void RemoveAt(int index) {
      kkinPINVOKE.SegmentRefVector_RemoveAt(swigCPtr, index);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void RemoveRange(int index, int count) {
      kkinPINVOKE.SegmentRefVector_RemoveRange(swigCPtr, index, count);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    /// <summary>
    /// Passes the value's handle and the count to native code and wraps the resulting vector as
    /// owned, or returns null for a zero pointer.
    /// </summary>
    public static SegmentRefVector Repeat(Segment value, int count) {
      IntPtr cPtr = kkinPINVOKE.SegmentRefVector_Repeat(Segment.getCPtr(value), count);
      SegmentRefVector ret = (cPtr == IntPtr.Zero) ? null : new SegmentRefVector(cPtr, true);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
    
    public void Reverse() {
      kkinPINVOKE.SegmentRefVector_Reverse__SWIG_0(swigCPtr);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void Reverse(int index, int count) {
      kkinPINVOKE.SegmentRefVector_Reverse__SWIG_1(swigCPtr, index, count);
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
    public void SetRange(int index, SegmentRefVector values) {
      // Like AddRange and InsertRange, this passes the other vector by handle, so a null argument
      // reaches native code as a zero handle.
      kkinPINVOKE.SegmentRefVector_SetRange(swigCPtr, index, SegmentRefVector.getCPtr(values));
      if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    }
    
  }

}
