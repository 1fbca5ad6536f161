/*
 * Presents a native vector of components as a C# list. Indexing, counting, copying, range edits
 * and enumeration all forward to kcomponentPINVOKE calls on one native handle. Any error recorded
 * during a call is rethrown as a managed exception afterwards. The managed-collection constructors
 * create an empty native vector and Add elements one call at a time, while AddRange, InsertRange
 * and SetRange pass a second vector over in a single call. Enumeration goes through the nested
 * ComponentVectorEnumerator, which records Count at the start and stops once it changes.
 */
namespace LANDALIA.klib.kcomponent {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class ComponentVector : IDisposable, IEnumerable, IEnumerable<Component> {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native vector; swigRelease clears it to pass the vector to
  /// another owner.
  /// </summary>
  protected bool swigCMemOwn;

  internal ComponentVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ComponentVector obj) {
    return (obj == null) ? new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Refuses non-owning wrappers. It clears ownership before Dispose, so Dispose blanks this
  /// wrapper without deleting the native vector, and returns the old handle to the new owner.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef swigRelease(ComponentVector obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
      global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
  }

  ~ComponentVector() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The zero-handle test and the flag reset make repeated disposal a no-op.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          kcomponentPINVOKE.delete_ComponentVector(swigCPtr);
        }
        swigCPtr = new System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Chaining to the parameterless constructor creates the native vector first, then elements are
  /// added one native call each. An element that is not a Component throws InvalidCastException at
  /// the foreach cast, and earlier elements stay added.
  /// </summary>
  public ComponentVector(System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (Component element in c) {
      this.Add(element);
    }
  }

  /// <summary>
  /// Same as the non-generic overload, but no cast can fail; a null element is sent to native code
  /// as a zero pointer.
  /// </summary>
  public ComponentVector(IEnumerable<Component> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (Component element in c) {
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
  /// The index is not checked in C#. Both accessors go straight to native code, and an out-of-range
  /// index surfaces only through the pending-error rethrow.
  /// </summary>
  public Component this[int index]  {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  /// <summary>
  /// The getter casts the native unsigned capacity to int. The setter rejects negatives and
  /// anything below Count before the uint cast. With Count 5, setting 3 throws and setting 10
  /// reserves room for 10.
  /// </summary>
  public int Capacity {
    get {
      return (int)capacity();
    }
    set {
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

  /// <summary>
  /// Each read is a native call, so a loop that tests Count every pass makes that call every pass.
  /// </summary>
  public int Count {
    get {
      return (int)size();
    }
  }

  public bool IsSynchronized {
    // Constant false; only Dispose takes a lock, so concurrent callers must synchronize
    // themselves.
    get {
      return false;
    }
  }

  public void CopyTo(Component[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(Component[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  public void CopyTo(int index, Component[] array, int arrayIndex, int count)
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

  public Component[] ToArray() {
    // The array is sized from Count before CopyTo reads Count again; an empty vector gives a
    // zero-length array.
    Component[] array = new Component[this.Count];
    this.CopyTo(array);
    return array;
  }

  IEnumerator<Component> IEnumerable<Component>.GetEnumerator() {
    return new ComponentVectorEnumerator(this);
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return new ComponentVectorEnumerator(this);
  }

  /// <summary>
  /// Returning the concrete enumerator lets foreach bind to it directly. The two explicit interface
  /// versions return the same type for generic and non-generic callers.
  /// </summary>
  public ComponentVectorEnumerator GetEnumerator() {
    return new ComponentVectorEnumerator(this);
  }

  public ComponentVector() : this(kcomponentPINVOKE.new_ComponentVector__SWIG_0(), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public ComponentVector(ComponentVector other) : this(kcomponentPINVOKE.new_ComponentVector__SWIG_1(ComponentVector.getCPtr(other)), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    kcomponentPINVOKE.ComponentVector_Clear(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(Component x) {
    kcomponentPINVOKE.ComponentVector_Add(swigCPtr, Component.getCPtr(x));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = kcomponentPINVOKE.ComponentVector_size(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool empty() {
    bool ret = kcomponentPINVOKE.ComponentVector_empty(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private uint capacity() {
    uint ret = kcomponentPINVOKE.ComponentVector_capacity(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void reserve(uint n) {
    kcomponentPINVOKE.ComponentVector_reserve(swigCPtr, n);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The capacity is passed to native code as a signed int, with no C# range check.
  /// </summary>
  public ComponentVector(int capacity) : this(kcomponentPINVOKE.new_ComponentVector__SWIG_2(capacity), true) {
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Used by CopyTo, while the indexer uses getitem. Both map a zero pointer to null and otherwise
  /// wrap the result with the ownership flag set.
  /// </summary>
  private Component getitemcopy(int index) {
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentVector_getitemcopy(swigCPtr, index);
    Component ret = (cPtr == global::System.IntPtr.Zero) ? null : new Component(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private Component getitem(int index) {
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentVector_getitem(swigCPtr, index);
    Component ret = (cPtr == global::System.IntPtr.Zero) ? null : new Component(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, Component val) {
    kcomponentPINVOKE.ComponentVector_setitem(swigCPtr, index, Component.getCPtr(val));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(ComponentVector values) {
    // Appends all of values in one native call; a null values is sent as a zero pointer.
    kcomponentPINVOKE.ComponentVector_AddRange(swigCPtr, ComponentVector.getCPtr(values));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public ComponentVector GetRange(int index, int count) {
    // Returns null when native code gives back a zero pointer; otherwise the result is a new
    // vector this caller owns.
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentVector_GetRange(swigCPtr, index, count);
    ComponentVector ret = (cPtr == global::System.IntPtr.Zero) ? null : new ComponentVector(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, Component x) {
    kcomponentPINVOKE.ComponentVector_Insert(swigCPtr, index, Component.getCPtr(x));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, ComponentVector values) {
    kcomponentPINVOKE.ComponentVector_InsertRange(swigCPtr, index, ComponentVector.getCPtr(values));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    kcomponentPINVOKE.ComponentVector_RemoveAt(swigCPtr, index);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    kcomponentPINVOKE.ComponentVector_RemoveRange(swigCPtr, index, count);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public static ComponentVector Repeat(Component value, int count) {
    // Static factory: builds a new owning vector holding value count times, or null for a zero
    // pointer.
    global::System.IntPtr cPtr = kcomponentPINVOKE.ComponentVector_Repeat(Component.getCPtr(value), count);
    ComponentVector ret = (cPtr == global::System.IntPtr.Zero) ? null : new ComponentVector(cPtr, true);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    kcomponentPINVOKE.ComponentVector_Reverse__SWIG_0(swigCPtr);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Reverse(int index, int count) {
    kcomponentPINVOKE.ComponentVector_Reverse__SWIG_1(swigCPtr, index, count);
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, ComponentVector values) {
    kcomponentPINVOKE.ComponentVector_SetRange(swigCPtr, index, ComponentVector.getCPtr(values));
    if (kcomponentPINVOKE.SWIGPendingException.Pending) throw kcomponentPINVOKE.SWIGPendingException.Retrieve();
  }

/// <summary>
/// Walks the vector by index, reading each element through the indexer. It relies on the Count
/// captured at construction to detect changes made during enumeration.
/// </summary>
public sealed class ComponentVectorEnumerator : System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<Component> 
{
  private ComponentVector collectionRef;
  private int currentIndex;
  private object currentObject;
  /// <summary>
  /// Count at construction; MoveNext and Reset compare the live Count against it.
  /// </summary>
  private int currentSize;

  public ComponentVectorEnumerator(ComponentVector collection) {
    collectionRef = collection;
    currentIndex = -1;
    currentObject = null;
    currentSize = collectionRef.Count;
  }

  // Type-safe iterator Current
  public Component Current {
    get {
      // Checked in order: not started, past the recorded end, then no current element.
      if (currentIndex == -1)
        throw new System.InvalidOperationException("Enumeration not started.");
      if (currentIndex > currentSize - 1)
        throw new System.InvalidOperationException("Enumeration finished.");
      if (currentObject == null)
        throw new System.InvalidOperationException("Collection modified.");
      return (Component)currentObject;
    }
  }

  // Type-unsafe IEnumerator.Current
  object System.Collections.IEnumerator.Current {
    get {
      return Current;
    }
  }

  public bool MoveNext() {
    // Advancing needs both a next index below the live Count and an unchanged Count. With a
    // snapshot of 3, at index 2 the test 3 < 3 fails and enumeration ends. If an Add makes Count
    // 4, the next call returns false. Either way currentObject is cleared.
    int size = collectionRef.Count;
    bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
    if (moveOkay) {
      currentIndex++;
      currentObject = collectionRef[currentIndex];
    } else {
      currentObject = null;
    }
    return moveOkay;
  }

  public void Reset() {
    // Position is cleared before the Count check, so the enumerator is reset even when this
    // throws.
    currentIndex = -1;
    currentObject = null;
    if (collectionRef.Count != currentSize) {
      throw new System.InvalidOperationException("Collection modified.");
    }
  }

  public void Dispose() {
    // Only resets position; the vector and its native handle are left alone.
    currentIndex = -1;
    currentObject = null;
  }
}

}
}
