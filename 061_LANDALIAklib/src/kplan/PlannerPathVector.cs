/*
 * Wraps a native vector of PlannerPath objects behind a managed, list-like API. Each instance
 * holds a handle to the native vector and a flag saying whether disposing it deletes that vector.
 * Every operation passes the handle to a kplanPINVOKE entry point and then rethrows any exception
 * the native side left pending. Indexing, counting and capacity go through private helpers such as
 * size and getitem, and the nested enumerator walks the vector by index through the indexer.
 * Elements read through the indexer or the enumerator are non-owning wrappers, while CopyTo and
 * ToArray produce owning ones.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace LANDALIA.klib.kplan {

    public class PlannerPathVector : IDisposable, IEnumerable, global::System.Collections.Generic.IEnumerable<PlannerPath>
    {
        /// <summary>
        /// Handle to the native vector; it is reset to a zero handle once disposed, so later
        /// Dispose calls do nothing.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native vector; the public constructors, GetRange
        /// and Repeat set it, and swigRelease clears it.
        /// </summary>
        protected bool swigCMemOwn;

        internal PlannerPathVector(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Gives the native handle for interop calls; a null vector maps to a zero handle instead
        /// of throwing.
        /// </summary>
        internal static HandleRef getCPtr(PlannerPathVector obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Hands ownership to the caller: clears the flag before Dispose so the native vector is
        /// not deleted, then returns the handle captured before Dispose zeroed it. Throws if this
        /// wrapper never owned the memory; null yields a zero handle.
        /// </summary>
        internal static HandleRef swigRelease(PlannerPathVector obj) {
            if (obj != null) {
                if (!obj.swigCMemOwn)
                throw new ApplicationException("Cannot release ownership as memory is not owned");
                HandleRef ptr = obj.swigCPtr;
                obj.swigCMemOwn = false;
                obj.Dispose();
                return ptr;
            } else {
                return new HandleRef(null, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Finalizer path: frees the native vector only if it is still owned and not already
        /// disposed.
        /// </summary>
        ~PlannerPathVector() {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used
        /// </summary>
        public void Dispose() {
          Dispose(true);
          global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The lock stops a finalizer and an explicit Dispose from both deleting the native vector.
        /// The flag is cleared before the delete and the handle zeroed after, so a repeated call
        /// finds a zero handle and returns.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
        lock(this) {
            if (swigCPtr.Handle != IntPtr.Zero) {
            if (swigCMemOwn) {
                swigCMemOwn = false;
                kplanPINVOKE.delete_PlannerPathVector(swigCPtr);
            }
            swigCPtr = new HandleRef(null, IntPtr.Zero);
            }
        }
        }
        /// <summary>
        /// Builds an empty native vector through the parameterless constructor, then adds each item
        /// in order. The foreach casts every item to PlannerPath, so an item of any other type
        /// throws InvalidCastException. A null sequence throws ArgumentNullException.
        /// </summary>
        public PlannerPathVector(global::System.Collections.IEnumerable c)
          : this() {
            if (c == null)
              throw new global::System.ArgumentNullException("c");
            foreach (PlannerPath element in c) {
                this.Add(element);
            }
        }

        /// <summary>
        /// Typed form of the sequence constructor: the same empty-then-Add steps, with no cast.
        /// </summary>
        public PlannerPathVector(global::System.Collections.Generic.IEnumerable<PlannerPath> c)
          : this() {
            if (c == null)
              throw new global::System.ArgumentNullException("c");
            foreach (PlannerPath element in c) {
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

        public PlannerPath this[int index]  {
          get {
            return getitem(index);
          }
          set {
            setitem(index, value);
          }
        }

        /// <summary>
        /// Reads the native capacity cast to int; setting it calls reserve. Negative values and
        /// values below Count are rejected, so with 5 elements, setting 3 throws and setting 10
        /// reserves room for 10.
        /// </summary>
        public int Capacity {
          get {
            return (int)capacity();
          }
          set {
            if (value < 0 || (uint)value < size())
              throw new global::System.ArgumentOutOfRangeException("Capacity");
            reserve((uint)value);
          }
        }

        public bool IsEmpty {
          get {
            return empty();
          }
        }

        /// <summary>
        /// The native size is unsigned and is cast to int here, so the range checks below work in
        /// int.
        /// </summary>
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

        public void CopyTo(PlannerPath[] array)
        {
          CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(PlannerPath[] array, int arrayIndex)
        {
          CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// Checks each argument, then copies count elements starting at index into array from
        /// arrayIndex. For Count 4, index 2 and count 3 gives 2+3 = 5 &gt; 4, which throws. Each
        /// element comes from getitemcopy, so every array slot holds a wrapper that deletes its own
        /// native object on dispose.
        /// </summary>
        public void CopyTo(int index, PlannerPath[] array, int arrayIndex, int count)
        {
          if (array == null)
            throw new global::System.ArgumentNullException("array");
          if (index < 0)
            throw new global::System.ArgumentOutOfRangeException("index", "Value is less than zero");
          if (arrayIndex < 0)
            throw new global::System.ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
          if (count < 0)
            throw new global::System.ArgumentOutOfRangeException("count", "Value is less than zero");
          if (array.Rank > 1)
            throw new global::System.ArgumentException("Multi dimensional array.", "array");
          if (index+count > this.Count || arrayIndex+count > array.Length)
            throw new global::System.ArgumentException("Number of elements to copy is too large.");
          for (int i=0; i<count; i++)
            array.SetValue(getitemcopy(index+i), arrayIndex+i);
        }

        /// <summary>
        /// Sizes the array from Count, then fills it through CopyTo, so the result holds owning
        /// wrappers.
        /// </summary>
        public PlannerPath[] ToArray() {
          PlannerPath[] array = new PlannerPath[this.Count];
          this.CopyTo(array);
          return array;
        }

        global::System.Collections.Generic.IEnumerator<PlannerPath> global::System.Collections.Generic.IEnumerable<PlannerPath>.GetEnumerator() {
          return new PlannerPathVectorEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator() {
          return new PlannerPathVectorEnumerator(this);
        }

        /// <summary>
        /// The public typed GetEnumerator lets foreach use the concrete enumerator; both interface
        /// versions return the same type.
        /// </summary>
        public PlannerPathVectorEnumerator GetEnumerator() {
          return new PlannerPathVectorEnumerator(this);
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class PlannerPathVectorEnumerator : System.Collections.IEnumerator
          , global::System.Collections.Generic.IEnumerator<PlannerPath>
        {
          private PlannerPathVector collectionRef;
          private int currentIndex;
          /// <summary>
          /// Wrapper for the element at currentIndex. It is null before the first move and after a
          /// failed one, and Current throws while it is null.
          /// </summary>
          private object currentObject;
          /// <summary>
          /// Count captured at construction; MoveNext and Reset compare the live Count against it.
          /// </summary>
          private int currentSize;

          public PlannerPathVectorEnumerator(PlannerPathVector collection) {
            collectionRef = collection;
            currentIndex = -1;
            currentObject = null;
            currentSize = collectionRef.Count;
          }

          // Type-safe enumerator Current
          public PlannerPath Current {
            // Checks run in this order: not started (index -1), past the snapshot end, then no
            // current element.
            get {
              if (currentIndex == -1)
                throw new System.InvalidOperationException("Enumeration not started.");
              if (currentIndex > currentSize - 1)
                throw new System.InvalidOperationException("Enumeration finished.");
              if (currentObject == null)
                throw new System.InvalidOperationException("Collection modified.");
              return (PlannerPath)currentObject;
            }
          }

          // Type-unsafe IEnumerator.Current
          object System.Collections.IEnumerator.Current {
            get {
              return Current;
            }
          }

          /// <summary>
          /// Advances only if the next index is below the live Count and the Count still equals the
          /// snapshot. For a 3-element vector that an Add grows to 4, the next call returns false.
          /// The element is fetched through the indexer, so it is a non-owning wrapper. On failure
          /// the index stays where it is and currentObject is cleared.
          /// </summary>
          public bool MoveNext() {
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

          /// <summary>
          /// Rewinds before checking the size, so even when it throws for a changed Count the
          /// enumerator is already back at the start.
          /// </summary>
          public void Reset() {
            currentIndex = -1;
            currentObject = null;
            if (collectionRef.Count != currentSize) {
              throw new System.InvalidOperationException("Collection modified.");
            }
          }

          /// <summary>
          /// Holds no native resource; it only rewinds and drops the current element.
          /// </summary>
          public void Dispose() {
              currentIndex = -1;
              currentObject = null;
          }
        }

        /// <summary>
        /// Creates an empty native vector that this wrapper owns; both sequence constructors build
        /// on this one.
        /// </summary>
        public PlannerPathVector() : this(kplanPINVOKE.new_PlannerPathVector__SWIG_0(), true) {
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes the other vector's handle (zero for null) to a native constructor and owns the
        /// result.
        /// </summary>
        public PlannerPathVector(PlannerPathVector other) : this(kplanPINVOKE.new_PlannerPathVector__SWIG_1(PlannerPathVector.getCPtr(other)), true) {
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Clear() {
          kplanPINVOKE.PlannerPathVector_Clear(swigCPtr);
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes only the element's handle; getCPtr leaves the element wrapper's own ownership
        /// flag unchanged.
        /// </summary>
        public void Add(PlannerPath x) {
          kplanPINVOKE.PlannerPathVector_Add(swigCPtr, PlannerPath.getCPtr(x));
          if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

  /// <summary>
  /// Each private helper below makes one native call and rethrows any pending native exception
  /// before returning, so a failed call never yields a value.
  /// </summary>
  private uint size() {
    uint ret = kplanPINVOKE.PlannerPathVector_size(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool empty() {
    bool ret = kplanPINVOKE.PlannerPathVector_empty(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private uint capacity() {
    uint ret = kplanPINVOKE.PlannerPathVector_capacity(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void reserve(uint n) {
    kplanPINVOKE.PlannerPathVector_reserve(swigCPtr, n);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public PlannerPathVector(int capacity) : this(kplanPINVOKE.new_PlannerPathVector__SWIG_2(capacity), true) {
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned wrapper owns its native object and deletes it when disposed; CopyTo uses this
  /// path.
  /// </summary>
  private PlannerPath getitemcopy(int index) {
    PlannerPath ret = new PlannerPath(kplanPINVOKE.PlannerPathVector_getitemcopy(swigCPtr, index), true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned wrapper is created without ownership, so disposing it never deletes the element
  /// inside the vector; the indexer and enumerator use this path.
  /// </summary>
  private PlannerPath getitem(int index) {
    PlannerPath ret = new PlannerPath(kplanPINVOKE.PlannerPathVector_getitem(swigCPtr, index), false);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, PlannerPath val) {
    kplanPINVOKE.PlannerPathVector_setitem(swigCPtr, index, PlannerPath.getCPtr(val));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(PlannerPathVector values) {
    kplanPINVOKE.PlannerPathVector_AddRange(swigCPtr, PlannerPathVector.getCPtr(values));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when the native call yields a zero pointer, otherwise a new vector the caller
  /// owns. The pending-exception check runs after the wrapper is built.
  /// </summary>
  public PlannerPathVector GetRange(int index, int count) {
    IntPtr cPtr = kplanPINVOKE.PlannerPathVector_GetRange(swigCPtr, index, count);
    PlannerPathVector ret = (cPtr == IntPtr.Zero) ? null : new PlannerPathVector(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, PlannerPath x) {
    kplanPINVOKE.PlannerPathVector_Insert(swigCPtr, index, PlannerPath.getCPtr(x));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, PlannerPathVector values) {
    kplanPINVOKE.PlannerPathVector_InsertRange(swigCPtr, index, PlannerPathVector.getCPtr(values));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    kplanPINVOKE.PlannerPathVector_RemoveAt(swigCPtr, index);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    kplanPINVOKE.PlannerPathVector_RemoveRange(swigCPtr, index, count);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static factory that follows the same null-on-zero-pointer rule as GetRange; value is passed by
  /// handle.
  /// </summary>
  public static PlannerPathVector Repeat(PlannerPath value, int count) {
    IntPtr cPtr = kplanPINVOKE.PlannerPathVector_Repeat(PlannerPath.getCPtr(value), count);
    PlannerPathVector ret = (cPtr == IntPtr.Zero) ? null : new PlannerPathVector(cPtr, true);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    kplanPINVOKE.PlannerPathVector_Reverse__SWIG_0(swigCPtr);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Reverse(int index, int count) {
    kplanPINVOKE.PlannerPathVector_Reverse__SWIG_1(swigCPtr, index, count);
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, PlannerPathVector values) {
    kplanPINVOKE.PlannerPathVector_SetRange(swigCPtr, index, PlannerPathVector.getCPtr(values));
    if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
  }

}
}
