/*
 * Wraps a natively held list of Path objects as a .NET collection: each member passes the handle
 * in swigCPtr to a matching kplanPINVOKE function, then rethrows any exception the native side
 * left pending. The ownership flag set at construction decides whether Dispose or the finalizer
 * deletes the native vector, and swigRelease hands that ownership away. The list members (indexer,
 * Count, Capacity, CopyTo, ToArray) rest on the private size, capacity, getitem, getitemcopy and
 * setitem calls. The nested enumerator walks the list by index and stops as soon as the native
 * size changes under it.
 */
namespace LANDALIA.klib.kplan {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class PathVector : IDisposable, IEnumerable, IEnumerable<Path> {
        /// <summary>
        /// HandleRef keeps this wrapper reachable while a native call that received the handle is
        /// still running; the handle becomes zero once the wrapper is disposed.
        /// </summary>
        private global::System.Runtime.InteropServices.HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native vector; Dispose and swigRelease clear it
        /// first, so the delete cannot run twice.
        /// </summary>
        protected bool swigCMemOwn;

        /// <summary>
        /// Adopts an existing native pointer, and cMemoryOwn says whether this wrapper takes over
        /// deleting it. The public constructors, GetRange and Repeat all pass true.
        /// </summary>
        internal PathVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
        }

        internal static global::System.Runtime.InteropServices.HandleRef getCPtr(PathVector obj) {
            // A null wrapper maps to a zero handle, so the native function receives a null pointer
            // instead of this line throwing NullReferenceException.
            return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Gives obj's native pointer to a callee that will own it. The flag is cleared before
        /// Dispose, so Dispose only zeroes obj's handle without deleting, and the old handle is
        /// returned. Throws if obj never owned its memory; null yields a zero handle.
        /// </summary>
        internal static global::System.Runtime.InteropServices.HandleRef swigRelease(PathVector obj) {
            if (obj != null) {
                if (!obj.swigCMemOwn)
                    throw new global::System.ApplicationException("Cannot release ownership as memory is not owned");
                global::System.Runtime.InteropServices.HandleRef ptr = obj.swigCPtr;
                obj.swigCMemOwn = false;
                obj.Dispose();
                return ptr;
            } else {
                return new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~PathVector() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A zero handle means the wrapper is already disposed, so repeated calls do nothing. A
        /// wrapper that does not own its memory just forgets the pointer without deleting it.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if (swigCPtr.Handle != global::System.IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        kplanPINVOKE.delete_PathVector(swigCPtr);
                    }
                    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Starts from an empty native vector through the parameterless constructor, then adds the
        /// elements in order. An element that is not a Path makes the foreach cast throw
        /// InvalidCastException, and the elements added before it stay in the list.
        /// </summary>
        public PathVector(System.Collections.IEnumerable c) : this() {
          if (c == null)
            throw new ArgumentNullException("c");
          foreach (Path element in c) {
            this.Add(element);
          }
        }

        /// <summary>
        /// Typed counterpart of the constructor above; it adds the elements in enumeration order.
        /// </summary>
        public PathVector(System.Collections.Generic.IEnumerable<Path> c) : this() {
          if (c == null)
            throw new ArgumentNullException("c");
          foreach (Path element in c) {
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

        public Path this[int index]  {
          get {
            return getitem(index);
          }
          set {
            setitem(index, value);
          }
        }

        /// <summary>
        /// The setter compares value with the current Count: with 3 items, 2 throws and 5 reserves
        /// room for 5. Negative values are rejected before the uint cast, which would otherwise
        /// turn -1 into 4294967295.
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

        /// <summary>
        /// Casts the native unsigned size to int.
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

        public void CopyTo(Path[] array)
        {
          CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(Path[] array, int arrayIndex)
        {
          CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// All arguments are checked before anything is copied, so an invalid call leaves array
        /// untouched. Each element is fetched with getitemcopy and stored as an owning Path.
        /// Example: index 1, count 2, arrayIndex 0 on a 4-item list puts items 1 and 2 into
        /// array[0] and array[1].
        /// </summary>
        public void CopyTo(int index, Path[] array, int arrayIndex, int count) {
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
        /// The array is sized from Count, and CopyTo reads Count again, so both reads must agree
        /// for the copy to fill the array exactly.
        /// </summary>
        public Path[] ToArray() {
          Path[] array = new Path[this.Count];
          this.CopyTo(array);
          return array;
        }

#pragma warning disable 1591 

        IEnumerator<Path> IEnumerable<Path>.GetEnumerator() {
            return new PathVectorEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return new PathVectorEnumerator(this);
        }

        /// <summary>
        /// foreach on a PathVector binds to this public typed method; the two interface versions
        /// above return the same enumerator type.
        /// </summary>
        public PathVectorEnumerator GetEnumerator() {
            return new PathVectorEnumerator(this);
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class PathVectorEnumerator : IEnumerator, IEnumerator<Path>, IDisposable {
            private PathVector collectionRef;
            private int currentIndex;
            /// <summary>
            /// Holds the element fetched by the last successful MoveNext, or null after a move
            /// fails; Current throws on null.
            /// </summary>
            private object currentObject;
            /// <summary>
            /// Count captured when the enumerator is created; any later difference stops MoveNext
            /// and makes Reset throw.
            /// </summary>
            private int currentSize;

            /// <summary>
            /// Starts before the first element, so Current throws until MoveNext succeeds.
            /// </summary>
            public PathVectorEnumerator(PathVector collection) {
                collectionRef = collection;
                currentIndex = -1;
                currentObject = null;
                currentSize = collectionRef.Count;
            }

            // Type-safe iterator Current
            public Path Current {
                // The checks run in order: not started, past the end, then no element held. Trace
                // with 2 items: after a third MoveNext fails, the index stays at 1, so the
                // past-the-end check passes and the null currentObject check throws.
                get {
                    if (currentIndex == -1)
                        throw new InvalidOperationException("Enumeration not started.");
                    if (currentIndex > currentSize - 1)
                        throw new InvalidOperationException("Enumeration finished.");
                    if (currentObject == null)
                        throw new InvalidOperationException("Collection modified.");
                    return (Path)currentObject;
                }
            }

            // Type-unsafe IEnumerator.Current
            object IEnumerator.Current {
                get {
                    return Current;
                }
            }

            /// <summary>
            /// Reads Count afresh on every call and will not advance when it differs from
            /// currentSize. An add or remove during enumeration therefore ends the loop early
            /// instead of throwing. Each step fetches the element through the indexer, which uses
            /// getitem.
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
            /// Rewinds before checking the size, so even when it throws, the enumerator is back
            /// before the first element.
            /// </summary>
            public void Reset() {
                currentIndex = -1;
                currentObject = null;
                if (collectionRef.Count != currentSize) {
                    throw new InvalidOperationException("Collection modified.");
                }
            }

            /// <summary>
            /// Only rewinds this enumerator; the collection itself stays alive.
            /// </summary>
            public void Dispose() {
                currentIndex = -1;
                currentObject = null;
            }
        }

#pragma warning restore 1591

        /// <summary>
        /// Each native call in this class is followed by the same check, which throws any exception
        /// the call left pending.
        /// </summary>
        public PathVector() : this(kplanPINVOKE.new_PathVector__SWIG_0(), true) {
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Builds a new owned native vector from other; a null other is passed as a zero handle.
        /// </summary>
        public PathVector(PathVector other) : this(kplanPINVOKE.new_PathVector__SWIG_1(PathVector.getCPtr(other)), true) {
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Clear() {
            kplanPINVOKE.PathVector_Clear(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Add(Path x) {
            kplanPINVOKE.PathVector_Add(swigCPtr, klib.kplan.Path.getCPtr(x));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// The private primitives size, empty, capacity and reserve back Count, IsEmpty and
        /// Capacity.
        /// </summary>
        private uint size() {
            uint ret = kplanPINVOKE.PathVector_size(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private bool empty() {
            bool ret = kplanPINVOKE.PathVector_empty(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private uint capacity() {
            uint ret = kplanPINVOKE.PathVector_capacity(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void reserve(uint n) {
            kplanPINVOKE.PathVector_reserve(swigCPtr, n);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// capacity is passed unchecked to the native constructor.
        /// </summary>
        public PathVector(int capacity) : this(kplanPINVOKE.new_PathVector__SWIG_2(capacity), true) {
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        private Path getitemcopy(int index) {
            global::System.IntPtr cPtr = kplanPINVOKE.PathVector_getitemcopy(swigCPtr, index);
            // A zero pointer maps to null; otherwise the Path is created as owning (true) the
            // native object it wraps.
            Path ret = (cPtr == global::System.IntPtr.Zero) ? null : new Path(cPtr, true);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private Path getitem(int index) {
            global::System.IntPtr cPtr = kplanPINVOKE.PathVector_getitem(swigCPtr, index);
            // Backs the indexer getter and MoveNext, and wraps the result the same way as
            // getitemcopy.
            Path ret = (cPtr == global::System.IntPtr.Zero) ? null : new Path(cPtr, true);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void setitem(int index, Path val) {
            // Backs the indexer setter; only val's native handle is passed.
            kplanPINVOKE.PathVector_setitem(swigCPtr, index, klib.kplan.Path.getCPtr(val));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void AddRange(PathVector values) {
            kplanPINVOKE.PathVector_AddRange(swigCPtr, PathVector.getCPtr(values));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public PathVector GetRange(int index, int count) {
            global::System.IntPtr cPtr = kplanPINVOKE.PathVector_GetRange(swigCPtr, index, count);
            // GetRange and Repeat return a new vector owned by the caller, or null when the native
            // side returns a zero pointer.
            PathVector ret = (cPtr == global::System.IntPtr.Zero) ? null : new PathVector(cPtr, true);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Insert(int index, Path x) {
            kplanPINVOKE.PathVector_Insert(swigCPtr, index, klib.kplan.Path.getCPtr(x));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void InsertRange(int index, PathVector values) {
            kplanPINVOKE.PathVector_InsertRange(swigCPtr, index, PathVector.getCPtr(values));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveAt(int index) {
            kplanPINVOKE.PathVector_RemoveAt(swigCPtr, index);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveRange(int index, int count) {
            kplanPINVOKE.PathVector_RemoveRange(swigCPtr, index, count);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public static PathVector Repeat(Path value, int count) {
            global::System.IntPtr cPtr = kplanPINVOKE.PathVector_Repeat(klib.kplan.Path.getCPtr(value), count);
            PathVector ret = (cPtr == global::System.IntPtr.Zero) ? null : new PathVector(cPtr, true);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Reverse() {
            kplanPINVOKE.PathVector_Reverse__SWIG_0(swigCPtr);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Reverse(int index, int count) {
            kplanPINVOKE.PathVector_Reverse__SWIG_1(swigCPtr, index, count);
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

        public void SetRange(int index, PathVector values) {
            kplanPINVOKE.PathVector_SetRange(swigCPtr, index, PathVector.getCPtr(values));
            if (kplanPINVOKE.SWIGPendingException.Pending) throw kplanPINVOKE.SWIGPendingException.Retrieve();
        }

    }

}
