/*
 * Presents a native vector of Value handles as a .NET list-like collection. Each member passes the
 * vector's HandleRef to kkinPINVOKE and rethrows any pending native exception afterwards. Native
 * sizes come back as uint and are cast to int for Count and Capacity. The indexer reads through
 * getitem, while copying out uses getitemcopy; both wrap the result in a new Value that owns its
 * pointer. The nested enumerator reads by index through the indexer and stops once the native size
 * differs from the size it captured at creation.
 */
namespace LANDALIA.klib.kkin {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class ValueRefVector : global::System.IDisposable, global::System.Collections.IEnumerable, global::System.Collections.Generic.IEnumerable<Value>
{
  private HandleRef swigCPtr;
  /// <summary>
  /// Whether Dispose deletes the native vector; false when the internal constructor was given a
  /// vector it must not free.
  /// </summary>
  protected bool swigCMemOwn;

  internal ValueRefVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ValueRefVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Gives native ownership to the caller: throws if this wrapper doesn't own the vector, else
  /// clears the flag so the following Dispose only zeroes the handle. A null argument yields a zero
  /// handle.
  /// </summary>
  internal static HandleRef swigRelease(ValueRefVector obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~ValueRefVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Locked so explicit Dispose and the finalizer can't both delete; the flag is cleared before the
  /// delete and the handle zeroed after, making later calls no-ops.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kkinPINVOKE.delete_ValueRefVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Starts from an empty native vector and calls Add per element. The foreach casts each element
  /// to Value, so an element of another type throws InvalidCastException, and a null element
  /// reaches Add as a zero handle.
  /// </summary>
  public ValueRefVector(System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new System.ArgumentNullException("c");
    foreach (Value element in c) {
      this.Add(element);
    }
  }

  /// <summary>
  /// Typed counterpart of the constructor above; elements are already Value, so no cast can fail,
  /// but null elements still reach Add as zero handles.
  /// </summary>
  public ValueRefVector(System.Collections.Generic.IEnumerable<Value> c) : this() {
    if (c == null)
      throw new System.ArgumentNullException("c");
    foreach (Value element in c) {
      this.Add(element);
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
  /// No index check is made here; each get builds a new Value wrapper through getitem, so two reads
  /// of one index give two distinct objects.
  /// </summary>
  public Value this[int index]  {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  /// <summary>
  /// The setter rejects negatives and values below the current size. Testing value &lt; 0 first
  /// means the uint cast only sees non-negative numbers. Example: with 5 elements, Capacity = 3
  /// throws, while Capacity = 10 calls reserve(10).
  /// </summary>
  public int Capacity {
    get {
      return (int)capacity();
    }
    set {
      if (value < 0 || (uint)value < size())
        throw new System.ArgumentOutOfRangeException("Capacity");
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

  /// <summary>
  /// Copies the whole vector to the start of array, throwing ArgumentException if array is shorter
  /// than Count.
  /// </summary>
  public void CopyTo(Value[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(Value[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  /// <summary>
  /// Checks every argument before copying anything, so a rejected call leaves array untouched.
  /// Example: with Count 4, index 1 and count 3 copy elements 1 to 3, while index 2 and count 3
  /// throw because 2 + 3 &gt; 4. Elements come from getitemcopy, one native call each.
  /// </summary>
  public void CopyTo(int index, Value[] array, int arrayIndex, int count)
  {
    if (array == null)
      throw new System.ArgumentNullException("array");
    if (index < 0)
      throw new System.ArgumentOutOfRangeException("index", "Value is less than zero");
    if (arrayIndex < 0)
      throw new System.ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    if (count < 0)
      throw new System.ArgumentOutOfRangeException("count", "Value is less than zero");
    if (array.Rank > 1)
      throw new System.ArgumentException("Multi dimensional array.", "array");
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new System.ArgumentException("Number of elements to copy is too large.");
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  /// <summary>
  /// An empty vector gives a zero-length array, because CopyTo then runs with count 0 and copies
  /// nothing.
  /// </summary>
  public Value[] ToArray() {
    Value[] array = new Value[this.Count];
    this.CopyTo(array);
    return array;
  }

  global::System.Collections.Generic.IEnumerator<Value> global::System.Collections.Generic.IEnumerable<Value>.GetEnumerator() {
    return new ValueRefVectorEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new ValueRefVectorEnumerator(this);
  }

  /// <summary>
  /// The public version lets foreach bind to the concrete enumerator type; both explicit interface
  /// versions above return the same type.
  /// </summary>
  public ValueRefVectorEnumerator GetEnumerator() {
    return new ValueRefVectorEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class ValueRefVectorEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<Value>, System.IDisposable 
  {
      private ValueRefVector collectionRef;
      private int currentIndex;
      /// <summary>
      /// Holds the element read by the last successful MoveNext; it is null before the first move
      /// and after a failed one, and Current throws on null.
      /// </summary>
      private object currentObject;
      /// <summary>
      /// Size captured when the enumerator was made; MoveNext and Reset compare the live Count
      /// against it to detect added or removed elements.
      /// </summary>
      private int currentSize;

      public ValueRefVectorEnumerator(ValueRefVector collection) {
          collectionRef = collection;
          currentIndex = -1;
          currentObject = null;
          currentSize = collectionRef.Count;
      }

    // Type-safe iterator Current
      public Value Current {
        // Checks run in order: not started, past the end, then no element held. Example: with 3
        // elements, the fourth MoveNext returns false but leaves currentIndex at 2, so Current
        // then throws from the null check with "Collection modified."
        get {
          if (currentIndex == -1)
            throw new System.InvalidOperationException("Enumeration not started.");
          if (currentIndex > currentSize - 1)
            throw new System.InvalidOperationException("Enumeration finished.");
          if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
          return (Value)currentObject;
        }
      }

      // Type-unsafe IEnumerator.Current
      object global::System.Collections.IEnumerator.Current {
        get {
          return Current;
        }
      }

      /// <summary>
      /// Re-reads Count on each call and returns false once it differs from currentSize, so a size
      /// change ends a foreach quietly instead of throwing. Example: with 2 elements and one added
      /// after the first move, the next call sees 3 != 2 and returns false.
      /// </summary>
      public bool MoveNext() {
          int size = collectionRef.Count;
          bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
          if (moveOkay) {
              currentIndex++;
              // Uses the indexer, so each step creates a new owning Value through getitem.
              currentObject = collectionRef[currentIndex];
              return moveOkay;
          } else {
              currentObject = null;
              return moveOkay;
          }
      }

      /// <summary>
      /// Rewinds before checking the size, so the enumerator is back at the start even when it
      /// throws. currentSize is never refreshed, so after a size change every later Reset throws
      /// and every MoveNext returns false.
      /// </summary>
      public void Reset() {
          currentIndex = -1;
          currentObject = null;
          if (collectionRef.Count != currentSize) {
              throw new System.InvalidOperationException("Collection modified.");
          }
      }

      /// <summary>
      /// Only rewinds; the enumerator holds no native handle of its own to free.
      /// </summary>
      public void Dispose() {
          currentIndex = -1;
          currentObject = null;
      }
  }

  public ValueRefVector() : this(kkinPINVOKE.new_ValueRefVector__SWIG_0(), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a second native vector from other's handle; a null other is passed as a zero handle,
  /// since getCPtr maps null to IntPtr.Zero.
  /// </summary>
  public ValueRefVector(ValueRefVector other) : this(kkinPINVOKE.new_ValueRefVector__SWIG_1(ValueRefVector.getCPtr(other)), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    kkinPINVOKE.ValueRefVector_Clear(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null x is passed as a zero handle through Value.getCPtr.
  /// </summary>
  public void Add(Value x) {
    kkinPINVOKE.ValueRefVector_Add(swigCPtr, Value.getCPtr(x));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = kkinPINVOKE.ValueRefVector_size(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool empty() {
    bool ret = kkinPINVOKE.ValueRefVector_empty(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private uint capacity() {
    uint ret = kkinPINVOKE.ValueRefVector_capacity(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void reserve(uint n) {
    kkinPINVOKE.ValueRefVector_reserve(swigCPtr, n);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The int goes straight to kkinPINVOKE; unlike the Capacity setter, no negative check is made
  /// here.
  /// </summary>
  public ValueRefVector(int capacity) : this(kkinPINVOKE.new_ValueRefVector__SWIG_2(capacity), true) {
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like getitem below, this wraps the pointer as owner, so disposing the returned Value deletes
  /// that native object.
  /// </summary>
  private Value getitemcopy(int index) {
    IntPtr cPtr = kkinPINVOKE.ValueRefVector_getitemcopy(swigCPtr, index);
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private Value getitem(int index) {
    IntPtr cPtr = kkinPINVOKE.ValueRefVector_getitem(swigCPtr, index);
    Value ret = (cPtr == IntPtr.Zero) ? null : new Value(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, Value val) {
    kkinPINVOKE.ValueRefVector_setitem(swigCPtr, index, Value.getCPtr(val));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null values argument is passed as a zero handle.
  /// </summary>
  public void AddRange(ValueRefVector values) {
    kkinPINVOKE.ValueRefVector_AddRange(swigCPtr, ValueRefVector.getCPtr(values));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owning wrapper, or null if the native call gives a zero pointer.
  /// </summary>
  public ValueRefVector GetRange(int index, int count) {
    IntPtr cPtr = kkinPINVOKE.ValueRefVector_GetRange(swigCPtr, index, count);
    ValueRefVector ret = (cPtr == IntPtr.Zero) ? null : new ValueRefVector(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, Value x) {
    kkinPINVOKE.ValueRefVector_Insert(swigCPtr, index, Value.getCPtr(x));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, ValueRefVector values) {
    kkinPINVOKE.ValueRefVector_InsertRange(swigCPtr, index, ValueRefVector.getCPtr(values));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    kkinPINVOKE.ValueRefVector_RemoveAt(swigCPtr, index);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    kkinPINVOKE.ValueRefVector_RemoveRange(swigCPtr, index, count);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static; a null value is passed as a zero handle, and a zero result pointer becomes null.
  /// </summary>
  public static ValueRefVector Repeat(Value value, int count) {
    IntPtr cPtr = kkinPINVOKE.ValueRefVector_Repeat(Value.getCPtr(value), count);
    ValueRefVector ret = (cPtr == IntPtr.Zero) ? null : new ValueRefVector(cPtr, true);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    kkinPINVOKE.ValueRefVector_Reverse__SWIG_0(swigCPtr);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Reverse(int index, int count) {
    kkinPINVOKE.ValueRefVector_Reverse__SWIG_1(swigCPtr, index, count);
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null values argument is passed as a zero handle.
  /// </summary>
  public void SetRange(int index, ValueRefVector values) {
    kkinPINVOKE.ValueRefVector_SetRange(swigCPtr, index, ValueRefVector.getCPtr(values));
    if (kkinPINVOKE.SWIGPendingException.Pending) throw kkinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
