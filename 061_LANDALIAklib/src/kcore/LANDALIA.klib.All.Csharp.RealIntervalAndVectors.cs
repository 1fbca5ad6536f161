/*
 * Wraps native interval objects and native vectors of RealInterval and connection in managed
 * classes. Each wrapper holds a HandleRef to its native object and a flag saying whether the
 * wrapper must delete it. Every operation that calls into kcorePINVOKE, apart from deletion,
 * checks kcorePINVOKE.SWIGPendingException.Pending afterwards and throws the retrieved exception,
 * so a native failure reaches the caller as a managed exception. The two vector classes offer
 * list-like indexing, insertion, removal, ranges, copying and size-checked enumeration, converting
 * native uint sizes to int. Dispose or the finalizer deletes an owned native object and then
 * zeroes the handle, so later releases do nothing.
 */
namespace LANDALIA.klib.kcore {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed handle to one native interval; its bounds are read with lower and upper and changed
    /// in place with assign, set, set_empty and set_whole.
    /// </summary>
    public class RealInterval : IDisposable {
        /// <summary>
        /// HandleRef keeps this wrapper reachable for the length of a native call, so the finalizer
        /// cannot delete the object mid-call; Dispose sets it to a zero handle.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native object; Dispose clears it before deleting,
        /// so the object is deleted at most once.
        /// </summary>
        private bool swigCMemOwnBase;

        /// <summary>
        /// Wraps an existing native pointer; cMemoryOwn decides whether Dispose deletes it, and
        /// every public constructor and static factory here passes true.
        /// </summary>
        internal RealInterval(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// A null wrapper becomes a zero handle, so native calls receive a null pointer rather than
        /// the caller hitting a NullReferenceException.
        /// </summary>
        internal static HandleRef getCPtr(RealInterval obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Runs only when Dispose was never called; Dispose(bool) ignores its argument, so this
        /// path frees the object the same way.
        /// </summary>
        ~RealInterval() {
            Dispose(false);
        }

        /// <summary>
        /// After Dispose(true) the handle is already zero, so suppressing finalization just skips a
        /// finalizer run that would do nothing.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The lock stops two threads disposing together from both seeing a nonzero handle and
        /// deleting twice; once the handle is zero, repeated calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    // A non-owning wrapper only drops its handle and leaves the native object to
                    // whatever owns it.
                    if (swigCMemOwnBase) {
                        swigCMemOwnBase = false;
                        kcorePINVOKE.delete_RealInterval(swigCPtr);
                    }
                    // The handle is zeroed whether or not the object was deleted, so this wrapper
                    // never reaches the native object again.
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Reads the lower bound from the native object; if that call left an exception pending, it
        /// is thrown and ret is discarded.
        /// </summary>
        public double lower() {
            double ret = kcorePINVOKE.RealInterval_lower(swigCPtr);
            // A failure inside the native call is held in SWIGPendingException rather than thrown
            // across the boundary; this check rethrows it in the caller, and every other wrapper
            // method repeats the same step.
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Reads the upper bound the same way as lower.
        /// </summary>
        public double upper() {
            double ret = kcorePINVOKE.RealInterval_upper(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Creates a new native interval owned by this wrapper; the owning constructor runs first,
        /// so if the pending check then throws, the finalizer can still delete a nonzero pointer.
        /// </summary>
        public RealInterval() : this(kcorePINVOKE.new_RealInterval__SWIG_0(), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Creates an owned native interval from the single value v.
        /// </summary>
        public RealInterval(double v) : this(kcorePINVOKE.new_RealInterval__SWIG_1(v), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Creates an owned native interval from l and u; no ordering of the two bounds is checked
        /// on this side.
        /// </summary>
        public RealInterval(double l, double u) : this(kcorePINVOKE.new_RealInterval__SWIG_2(l, u), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Copies r into a new owned native interval; a null r reaches the native side as a zero
        /// handle through getCPtr.
        /// </summary>
        public RealInterval(RealInterval r) : this(kcorePINVOKE.new_RealInterval__SWIG_3(RealInterval.getCPtr(r)), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes l and u to the native object in place; the result stays owned by this wrapper.
        /// </summary>
        public void assign(double l, double u) {
            kcorePINVOKE.RealInterval_assign(swigCPtr, l, u);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Static factory; the returned wrapper owns the native interval it receives.
        /// </summary>
        public static RealInterval empty() {
            RealInterval ret = new RealInterval(kcorePINVOKE.RealInterval_empty(), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Static factory for the whole-range interval, owned by the returned wrapper.
        /// </summary>
        public static RealInterval whole() {
            RealInterval ret = new RealInterval(kcorePINVOKE.RealInterval_whole(), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Builds an owned interval from x and y; neither argument is reordered on this side.
        /// </summary>
        public static RealInterval hull(double x, double y) {
            RealInterval ret = new RealInterval(kcorePINVOKE.RealInterval_hull(x, y), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Passes l, u and arg2 unchanged to the native constructor and owns the result.
        /// </summary>
        public RealInterval(double l, double u, bool arg2) : this(kcorePINVOKE.new_RealInterval__SWIG_4(l, u, arg2), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Changes this native interval in place; no new wrapper is created.
        /// </summary>
        public void set_empty() {
            kcorePINVOKE.RealInterval_set_empty(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Changes this native interval in place in the same way as set_empty.
        /// </summary>
        public void set_whole() {
            kcorePINVOKE.RealInterval_set_whole(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes l and u to the native object in place; the pending check follows as for assign.
        /// </summary>
        public void set(double l, double u) {
            kcorePINVOKE.RealInterval_set(swigCPtr, l, u);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }
    }
}

namespace LANDALIA.klib.kcore {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// List-like wrapper over a native vector of RealInterval; implementing IEnumerable along with
    /// a public Add lets foreach and collection initializers work on it.
    /// </summary>
    public class RealIntervalVector : IDisposable , System.Collections.IEnumerable
    , System.Collections.Generic.IEnumerable<RealInterval>
 {
        /// <summary>
        /// Handle to the native vector; zeroed by Dispose.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// Ownership flag; swigRelease clears it to hand the native vector to a new owner without
        /// deleting it.
        /// </summary>
        protected bool swigCMemOwn;

        /// <summary>
        /// Wraps an existing native vector pointer; GetRange and Repeat use this with ownership
        /// true.
        /// </summary>
        internal RealIntervalVector(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Maps null to a zero handle, as RealInterval.getCPtr does.
        /// </summary>
        internal static HandleRef getCPtr(RealIntervalVector obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Transfers ownership: it throws if this wrapper does not own the memory, clears the flag
        /// so Dispose only zeroes the handle instead of deleting, and returns the handle saved
        /// beforehand; a null argument gives a zero handle.
        /// </summary>
        internal static HandleRef swigRelease(RealIntervalVector obj) {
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
        /// Finalizer path, used only when Dispose was never called.
        /// </summary>
        ~RealIntervalVector() {
            Dispose(false);
        }

        /// <summary>
        /// Explicit release; the finalizer is suppressed because the handle is already zero
        /// afterwards.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Same once-only release as RealInterval: lock, check for a nonzero handle, delete only
        /// when owned, then zero the handle.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        kcorePINVOKE.delete_RealIntervalVector(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Starts from an empty native vector and appends each element; each element is cast to
        /// RealInterval, so a foreign element throws InvalidCastException after the earlier ones
        /// were already added.
        /// </summary>
        public RealIntervalVector(System.Collections.IEnumerable c) : this() {
          if (c == null)
            throw new ArgumentNullException("c");
          foreach (RealInterval element in c) {
            Add(element);
          }
        }

        /// <summary>
        /// Typed overload: elements need no cast, and a null c still throws before anything is
        /// added.
        /// </summary>
        public RealIntervalVector(System.Collections.Generic.IEnumerable<RealInterval> c) : this() {
          if (c == null)
            throw new ArgumentNullException("c");
          foreach (RealInterval element in c) {
            Add(element);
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
        /// Each read builds a new wrapper through getitem, so two reads of the same index return
        /// different objects; a write passes the value's handle to setitem.
        /// </summary>
        public RealInterval this[int index]  {
          get {
            return getitem(index);
          }
          set {
            setitem(index, value);
          }
        }

        /// <summary>
        /// The getter casts the native uint capacity to int. The setter rejects negatives first, so
        /// a negative value never reaches the uint cast; it then rejects anything below the current
        /// size: with 5 elements, 3 throws and 8 calls reserve(8).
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

        /// <summary>
        /// Asks the native vector directly instead of comparing Count with zero.
        /// </summary>
        public bool IsEmpty {
          get {
            return empty();
          }
        }

        /// <summary>
        /// Native uint size cast to int; CopyTo, ToArray and the enumerator all read the size
        /// through this property.
        /// </summary>
        public int Count {
          get {
            return (int)size();
          }
        }

        /// <summary>
        /// No lock guards native access apart from Dispose, so callers must synchronize shared use
        /// themselves.
        /// </summary>
        public bool IsSynchronized {
          get {
            return false;
          }
        }

        /// <summary>
        /// Copies every element to the start of array.
        /// </summary>
        public void CopyTo(RealInterval[] array)
        {
          CopyTo(0, array, 0, this.Count);
        }

        /// <summary>
        /// Copies every element starting at arrayIndex; the range check in the full overload
        /// rejects an array too short to hold them.
        /// </summary>
        public void CopyTo(RealInterval[] array, int arrayIndex)
        {
          CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// Validates null, negative arguments, rank and range before copying anything, so a failed
        /// check leaves array untouched: with Count 4, index 2 and count 3, 2+3 = 5 exceeds 4 and
        /// it throws. Each element comes from getitemcopy, so array entries are separate owned
        /// copies.
        /// </summary>
        public void CopyTo(int index, RealInterval[] array, int arrayIndex, int count)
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

        /// <summary>
        /// Sizes the array from Count and copies; CopyTo reads Count again, so a size change
        /// between the two reads makes CopyTo throw or leave trailing nulls.
        /// </summary>
        public RealInterval[] ToArray() {
          RealInterval[] array = new RealInterval[this.Count];
          this.CopyTo(array);
          return array;
        }

        /// <summary>
        /// Generic interface path; returns the same enumerator type as the public GetEnumerator.
        /// </summary>
        System.Collections.Generic.IEnumerator<RealInterval> System.Collections.Generic.IEnumerable<RealInterval>.GetEnumerator() {
          return new RealIntervalVectorEnumerator(this);
        }

        /// <summary>
        /// Non-generic interface path for code that sees the vector only as IEnumerable.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
          return new RealIntervalVectorEnumerator(this);
        }

        /// <summary>
        /// foreach on a variable typed RealIntervalVector binds to this public method and gets the
        /// concrete enumerator rather than the interface.
        /// </summary>
        public RealIntervalVectorEnumerator GetEnumerator() {
          return new RealIntervalVectorEnumerator(this);
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class RealIntervalVectorEnumerator : System.Collections.IEnumerator
        , System.Collections.Generic.IEnumerator<RealInterval>
        {
          /// <summary>
          /// The vector being walked; the enumerator reads it live on every MoveNext.
          /// </summary>
          private RealIntervalVector collectionRef;
          /// <summary>
          /// -1 means MoveNext has not yet succeeded; otherwise it is the index of the current
          /// element.
          /// </summary>
          private int currentIndex;
          /// <summary>
          /// Element fetched by the last successful MoveNext; null when not positioned or after a
          /// failed move.
          /// </summary>
          private object currentObject;
          /// <summary>
          /// Count captured at construction; any later size difference is treated as a
          /// modification.
          /// </summary>
          private int currentSize;

          /// <summary>
          /// Captures the size once, so elements added or removed after this call are detected by
          /// MoveNext and Reset.
          /// </summary>
          public RealIntervalVectorEnumerator(RealIntervalVector collection) {
            collectionRef = collection;
            currentIndex = -1;
            currentObject = null;
            currentSize = collectionRef.Count;
          }

          // Type-safe iterator Current
          public RealInterval Current {
            // Checks run in order: not started, then past the last index, then no fetched element.
            get {
              if (currentIndex == -1)
                throw new InvalidOperationException("Enumeration not started.");
              if (currentIndex > currentSize - 1)
                throw new InvalidOperationException("Enumeration finished.");
              if (currentObject == null)
                throw new InvalidOperationException("Collection modified.");
              return (RealInterval)currentObject;
            }
          }

          // Type-unsafe IEnumerator.Current
          object System.Collections.IEnumerator.Current {
            // Forwards to the typed Current so both views share the same checks.
            get {
              return Current;
            }
          }

          /// <summary>
          /// Advances only when the next index is below the live size and that size still equals
          /// the snapshot: with a snapshot of 3, removing one element makes size 2, so this returns
          /// false and clears currentObject instead of throwing. Each step fetches the element
          /// through the indexer, creating a new wrapper.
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
          /// The position is cleared before the size check, so the enumerator is rewound even when
          /// it throws; the snapshot is not refreshed, so after a size change every Reset keeps
          /// throwing.
          /// </summary>
          public void Reset() {
            currentIndex = -1;
            currentObject = null;
            if (collectionRef.Count != currentSize) {
              throw new InvalidOperationException("Collection modified.");
            }
          }

          /// <summary>
          /// Only clears the position; neither the vector nor any fetched element is disposed.
          /// </summary>
          public void Dispose() {
              currentIndex = -1;
              currentObject = null;
          }
        }

        /// <summary>
        /// Creates an empty native vector owned by this wrapper; the enumerable constructors chain
        /// here.
        /// </summary>
        public RealIntervalVector() : this(kcorePINVOKE.new_RealIntervalVector__SWIG_0(), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Copies other into a new owned native vector; a null other is passed as a zero handle.
        /// </summary>
        public RealIntervalVector(RealIntervalVector other) : this(kcorePINVOKE.new_RealIntervalVector__SWIG_1(RealIntervalVector.getCPtr(other)), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Empties the native vector; live enumerators see the size change on their next MoveNext.
        /// </summary>
        public void Clear() {
            kcorePINVOKE.RealIntervalVector_Clear(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes x's handle to the native vector; x keeps its own wrapper and ownership flag.
        /// </summary>
        public void Add(RealInterval x) {
            kcorePINVOKE.RealIntervalVector_Add(swigCPtr, RealInterval.getCPtr(x));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Native element count as uint; public members cast it to int.
        /// </summary>
        private uint size() {
            uint ret = kcorePINVOKE.RealIntervalVector_size(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private bool empty() {
            bool ret = kcorePINVOKE.RealIntervalVector_empty(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Native capacity as uint, read by the Capacity getter.
        /// </summary>
        private uint capacity() {
            uint ret = kcorePINVOKE.RealIntervalVector_capacity(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Reached only through the Capacity setter, after it has checked the value against the
        /// size.
        /// </summary>
        private void reserve(uint n) {
            kcorePINVOKE.RealIntervalVector_reserve(swigCPtr, n);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes capacity straight to the native constructor; unlike the Capacity setter, no range
        /// check is made here.
        /// </summary>
        public RealIntervalVector(int capacity) : this(kcorePINVOKE.new_RealIntervalVector__SWIG_2(capacity), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Returns an owned copy of one element; CopyTo uses this so the array does not share
        /// wrappers with the vector.
        /// </summary>
        private RealInterval getitemcopy(int index) {
            RealInterval ret = new RealInterval(kcorePINVOKE.RealIntervalVector_getitemcopy(swigCPtr, index), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Backs the indexer getter; the returned wrapper is created with ownership true.
        /// </summary>
        private RealInterval getitem(int index) {
            RealInterval ret = new RealInterval(kcorePINVOKE.RealIntervalVector_getitem(swigCPtr, index), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Backs the indexer setter, passing val's handle, or a zero handle for null.
        /// </summary>
        private void setitem(int index, RealInterval val) {
            kcorePINVOKE.RealIntervalVector_setitem(swigCPtr, index, RealInterval.getCPtr(val));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Appends the elements of values; a null values is passed as a zero handle.
        /// </summary>
        public void AddRange(RealIntervalVector values) {
            kcorePINVOKE.RealIntervalVector_AddRange(swigCPtr, RealIntervalVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// A zero native pointer becomes null instead of a wrapper; a nonzero one is owned by the
        /// returned vector. Wrapping happens before the pending check, so on failure the finalizer
        /// can still delete the result.
        /// </summary>
        public RealIntervalVector GetRange(int index, int count) {
            IntPtr cPtr = kcorePINVOKE.RealIntervalVector_GetRange(swigCPtr, index, count);
            RealIntervalVector ret = (cPtr == IntPtr.Zero) ? null : new RealIntervalVector(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Inserts x's handle at index; index checking is left to the native call.
        /// </summary>
        public void Insert(int index, RealInterval x) {
            kcorePINVOKE.RealIntervalVector_Insert(swigCPtr, index, RealInterval.getCPtr(x));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Inserts all of values at index in one native call.
        /// </summary>
        public void InsertRange(int index, RealIntervalVector values) {
            kcorePINVOKE.RealIntervalVector_InsertRange(swigCPtr, index, RealIntervalVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Removes one element; an enumerator over this vector then stops at its next MoveNext.
        /// </summary>
        public void RemoveAt(int index) {
            kcorePINVOKE.RealIntervalVector_RemoveAt(swigCPtr, index);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Removes count elements starting at index in one native call.
        /// </summary>
        public void RemoveRange(int index, int count) {
            kcorePINVOKE.RealIntervalVector_RemoveRange(swigCPtr, index, count);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Builds a new owned vector holding count entries of value; a zero pointer yields null.
        /// </summary>
        public static RealIntervalVector Repeat(RealInterval value, int count) {
            IntPtr cPtr = kcorePINVOKE.RealIntervalVector_Repeat(RealInterval.getCPtr(value), count);
            RealIntervalVector ret = (cPtr == IntPtr.Zero) ? null : new RealIntervalVector(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Reverses the whole vector in place; the size is unchanged, so running enumerators do not
        /// detect it.
        /// </summary>
        public void Reverse() {
            kcorePINVOKE.RealIntervalVector_Reverse__SWIG_0(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Reverses only count elements starting at index.
        /// </summary>
        public void Reverse(int index, int count) {
            kcorePINVOKE.RealIntervalVector_Reverse__SWIG_1(swigCPtr, index, count);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overwrites elements from index with values; the size check in enumerators does not see
        /// such overwrites.
        /// </summary>
        public void SetRange(int index, RealIntervalVector values) {
            kcorePINVOKE.RealIntervalVector_SetRange(swigCPtr, index, RealIntervalVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

    }
}

namespace LANDALIA.klib.kcore {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// List-like wrapper over a native vector of connection elements with the same surface as
    /// RealIntervalVector, except that its ownership flag is private, there is no swigRelease, and
    /// the indexer hands out non-owning wrappers.
    /// </summary>
    public class SignalsVector : IDisposable , System.Collections.IEnumerable
    , System.Collections.Generic.IEnumerable<connection>
 {
        /// <summary>
        /// Handle to the native vector; zeroed by Dispose.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// Ownership flag; private here, so ownership can only be set through the constructors.
        /// </summary>
        private bool swigCMemOwnBase;

        /// <summary>
        /// Wraps an existing pointer; GetRange and Repeat pass ownership true.
        /// </summary>
        internal SignalsVector(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Maps null to a zero handle for native calls.
        /// </summary>
        internal static HandleRef getCPtr(SignalsVector obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Finalizer path, used only when Dispose was never called.
        /// </summary>
        ~SignalsVector() {
            Dispose(false);
        }

        /// <summary>
        /// Explicit release, then finalization is suppressed.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Once-only release under a lock: delete only when owned, then zero the handle.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwnBase) {
                        swigCMemOwnBase = false;
                        kcorePINVOKE.delete_SignalsVector(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Appends each element after casting it to connection; a foreign element throws after
        /// earlier ones were added.
        /// </summary>
        public SignalsVector(System.Collections.IEnumerable c) : this() {
          if (c == null)
            throw new ArgumentNullException("c");
          foreach (connection element in c) {
            Add(element);
          }
        }

        /// <summary>
        /// Typed overload; a null c throws before the native vector gets any element.
        /// </summary>
        public SignalsVector(System.Collections.Generic.IEnumerable<connection> c) : this() {
          if (c == null)
            throw new ArgumentNullException("c");
          foreach (connection element in c) {
            Add(element);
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
        /// Each read builds a new non-owning wrapper through getitem; writes go through setitem.
        /// </summary>
        public connection this[int index]  {
          get {
            return getitem(index);
          }
          set {
            setitem(index, value);
          }
        }

        /// <summary>
        /// Same rule as RealIntervalVector.Capacity: negatives and values below the current size
        /// throw, anything else calls reserve.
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
        /// Native uint size cast to int; the enumerator snapshot and CopyTo checks use it.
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

        public void CopyTo(connection[] array)
        {
          CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(connection[] array, int arrayIndex)
        {
          CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// Same validation and order as RealIntervalVector.CopyTo; elements come from getitemcopy,
        /// so the array holds owned copies.
        /// </summary>
        public void CopyTo(int index, connection[] array, int arrayIndex, int count)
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

        /// <summary>
        /// Array sized from Count, then filled by CopyTo, which reads Count again.
        /// </summary>
        public connection[] ToArray() {
          connection[] array = new connection[this.Count];
          this.CopyTo(array);
          return array;
        }

        System.Collections.Generic.IEnumerator<connection> System.Collections.Generic.IEnumerable<connection>.GetEnumerator() {
          return new SignalsVectorEnumerator(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
          return new SignalsVectorEnumerator(this);
        }

        /// <summary>
        /// Concrete enumerator used by foreach on a SignalsVector variable.
        /// </summary>
        public SignalsVectorEnumerator GetEnumerator() {
          return new SignalsVectorEnumerator(this);
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class SignalsVectorEnumerator : System.Collections.IEnumerator
        , System.Collections.Generic.IEnumerator<connection>
        {
          /// <summary>
          /// The vector being walked, read live on each MoveNext.
          /// </summary>
          private SignalsVector collectionRef;
          private int currentIndex;
          private object currentObject;
          /// <summary>
          /// Count snapshot used to detect size changes.
          /// </summary>
          private int currentSize;

          public SignalsVectorEnumerator(SignalsVector collection) {
            collectionRef = collection;
            currentIndex = -1;
            currentObject = null;
            currentSize = collectionRef.Count;
          }

          // Type-safe iterator Current
          public connection Current {
            // Same check order as the RealInterval enumerator; the element returned is the
            // non-owning wrapper from the indexer.
            get {
              if (currentIndex == -1)
                throw new InvalidOperationException("Enumeration not started.");
              if (currentIndex > currentSize - 1)
                throw new InvalidOperationException("Enumeration finished.");
              if (currentObject == null)
                throw new InvalidOperationException("Collection modified.");
              return (connection)currentObject;
            }
          }

          // Type-unsafe IEnumerator.Current
          object System.Collections.IEnumerator.Current {
            get {
              return Current;
            }
          }

          /// <summary>
          /// Advances only while the next index is in range and the live size equals the snapshot;
          /// otherwise it returns false and clears the current element.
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
          /// Rewinds first, then throws if the size differs from the snapshot, which Reset never
          /// refreshes.
          /// </summary>
          public void Reset() {
            currentIndex = -1;
            currentObject = null;
            if (collectionRef.Count != currentSize) {
              throw new InvalidOperationException("Collection modified.");
            }
          }

          /// <summary>
          /// Clears the position only; the vector is left alone.
          /// </summary>
          public void Dispose() {
              currentIndex = -1;
              currentObject = null;
          }
        }

        /// <summary>
        /// Creates an empty owned native vector; the enumerable constructors chain here.
        /// </summary>
        public SignalsVector() : this(kcorePINVOKE.new_SignalsVector__SWIG_0(), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Copies other into a new owned native vector.
        /// </summary>
        public SignalsVector(SignalsVector other) : this(kcorePINVOKE.new_SignalsVector__SWIG_1(SignalsVector.getCPtr(other)), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void Clear() {
            kcorePINVOKE.SignalsVector_Clear(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes x's handle, or a zero handle for null, to the native vector.
        /// </summary>
        public void Add(connection x) {
            kcorePINVOKE.SignalsVector_Add(swigCPtr, connection.getCPtr(x));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        private uint size() {
            uint ret = kcorePINVOKE.SignalsVector_size(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private bool empty() {
            bool ret = kcorePINVOKE.SignalsVector_empty(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private uint capacity() {
            uint ret = kcorePINVOKE.SignalsVector_capacity(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void reserve(uint n) {
            kcorePINVOKE.SignalsVector_reserve(swigCPtr, n);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes capacity unchanged to the native constructor with no range check.
        /// </summary>
        public SignalsVector(int capacity) : this(kcorePINVOKE.new_SignalsVector__SWIG_2(capacity), true) {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Owned copy of one element, used by CopyTo and ToArray.
        /// </summary>
        private connection getitemcopy(int index) {
            connection ret = new connection(kcorePINVOKE.SignalsVector_getitemcopy(swigCPtr, index), true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private connection getitem(int index) {
            // The wrapper is created without ownership, so disposing or finalizing it only drops
            // its handle and leaves the native element to the vector.
            connection ret = new connection(kcorePINVOKE.SignalsVector_getitem(swigCPtr, index), false);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void setitem(int index, connection val) {
            kcorePINVOKE.SignalsVector_setitem(swigCPtr, index, connection.getCPtr(val));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void AddRange(SignalsVector values) {
            kcorePINVOKE.SignalsVector_AddRange(swigCPtr, SignalsVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// A zero native pointer yields null; otherwise the returned vector owns its native copy.
        /// </summary>
        public SignalsVector GetRange(int index, int count) {
            IntPtr cPtr = kcorePINVOKE.SignalsVector_GetRange(swigCPtr, index, count);
            SignalsVector ret = (cPtr == IntPtr.Zero) ? null : new SignalsVector(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Insert(int index, connection x) {
            kcorePINVOKE.SignalsVector_Insert(swigCPtr, index, connection.getCPtr(x));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void InsertRange(int index, SignalsVector values) {
            kcorePINVOKE.SignalsVector_InsertRange(swigCPtr, index, SignalsVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveAt(int index) {
            kcorePINVOKE.SignalsVector_RemoveAt(swigCPtr, index);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveRange(int index, int count) {
            kcorePINVOKE.SignalsVector_RemoveRange(swigCPtr, index, count);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Builds a new owned vector of count entries of value, or null when the native side
        /// returns a zero pointer.
        /// </summary>
        public static SignalsVector Repeat(connection value, int count) {
            IntPtr cPtr = kcorePINVOKE.SignalsVector_Repeat(connection.getCPtr(value), count);
            SignalsVector ret = (cPtr == IntPtr.Zero) ? null : new SignalsVector(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Reverse() {
            kcorePINVOKE.SignalsVector_Reverse__SWIG_0(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Reverses count elements starting at index, in place.
        /// </summary>
        public void Reverse(int index, int count) {
            kcorePINVOKE.SignalsVector_Reverse__SWIG_1(swigCPtr, index, count);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overwrites elements from index with values; enumerators detect only size changes, not
        /// this.
        /// </summary>
        public void SetRange(int index, SignalsVector values) {
            kcorePINVOKE.SignalsVector_SetRange(swigCPtr, index, SignalsVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

    }
}
