/*
 * Presents a native list of IXyzRgbAPointCloud handles through .NET collection interfaces. Each
 * element read or change is one kgeoPINVOKE call with the stored handle, and a pending exception
 * recorded by kgeoPINVOKE.SWIGPendingException is rethrown right after that call. The internal
 * constructor decides whether the instance owns the native list, and only an owning instance
 * deletes it on Dispose or finalization. Range and argument checks are done in managed code only
 * in CopyTo and the Capacity setter. The nested enumerator fetches items through the indexer and
 * compares Count with the value it recorded at creation to notice a size change.
 */
namespace LANDALIA.klib.kgeo {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds one native handle, and the public members are thin wrappers around calls that take it.
    /// </summary>
    public class XYzRgbAPointCloudVector : IDisposable, IEnumerable, IEnumerable<IXyzRgbAPointCloud> {
        /// <summary>
        /// HandleRef keeps this wrapper alive while a native call is running. Dispose replaces it
        /// with a zero handle.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// Ownership flag. It is set to false before the native delete, and the handle is zeroed
        /// too, so repeated disposal deletes nothing.
        /// </summary>
        private bool swigCMemOwnBase;

        /// <summary>
        /// Adopts a native pointer. GetRange, Repeat and the public constructors pass true, so
        /// those wrappers delete their list on disposal.
        /// </summary>
        internal XYzRgbAPointCloudVector(global::System.IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// A null list is turned into a zero handle so that it can still be passed to native calls.
        /// </summary>
        internal static HandleRef getCPtr(XYzRgbAPointCloudVector obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Reached only when Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~XYzRgbAPointCloudVector() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The native delete happens only for an owned list. The handle is zeroed whether or not
        /// the list was owned, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwnBase) {
                        swigCMemOwnBase = false;
                        kgeoPINVOKE.delete_XYzRgbAPointCloudVector(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// The chained this() builds an empty native list before c is checked for null. Each
        /// element is cast by foreach, and an element of the wrong type throws InvalidCastException
        /// once the earlier ones are already in the list.
        /// </summary>
        public XYzRgbAPointCloudVector(System.Collections.IEnumerable c) : this() {
            if (c == null)
              throw new ArgumentNullException("c");
            foreach (IXyzRgbAPointCloud element in c) {
                this.Add(element);
            }
        }

        /// <summary>
        /// The same steps as the untyped overload, with the element type checked at compile time.
        /// </summary>
        public XYzRgbAPointCloudVector(System.Collections.Generic.IEnumerable<IXyzRgbAPointCloud> c) : this() {
            if (c == null)
              throw new ArgumentNullException("c");
            foreach (IXyzRgbAPointCloud element in c) {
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
        /// getitem serves reads and setitem serves writes. Neither checks the index in managed
        /// code.
        /// </summary>
        public IXyzRgbAPointCloud this[int index]  {
            get {
                return getitem(index);
            }
            set {
                setitem(index, value);
            }
        }

        /// <summary>
        /// The negative test comes before the uint cast, since -1 would otherwise become a very
        /// large unsigned value and pass. Example: Count 2 rejects a Capacity of 1 and accepts 8,
        /// which calls reserve(8).
        /// </summary>
        public int Capacity {
            get {
                return (int)capacity();
            }
            set {
                if (value < 0 || (uint)value < size())
                    throw new ArgumentOutOfRangeException("Capacity");
                this.reserve((uint)value);
            }
        }

        public bool IsEmpty {
            get {
                return empty();
            }
        }

        /// <summary>
        /// Casts the unsigned native size to int. CopyTo, ToArray and the enumerator all read it.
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

        public void CopyTo(IXyzRgbAPointCloud[] array)
        {
            CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(IXyzRgbAPointCloud[] array, int arrayIndex)
        {
            CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// Every check runs before the first copy, so a rejected call leaves the array as it was.
        /// Example: Count 3, index 0, count 3, arrayIndex 1 and an array of length 3 gives 1+3 = 4
        /// &gt; 3, which throws ArgumentException. With arrayIndex 0 it fills slots 0 to 2.
        /// </summary>
        public void CopyTo(int index, IXyzRgbAPointCloud[] array, int arrayIndex, int count)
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
            // One native call per item, through getitemcopy. A zero pointer is stored as null.
            for (int i=0; i<count; i++)
              array.SetValue(getitemcopy(index+i), arrayIndex+i);
        }

        /// <summary>
        /// The array is sized from Count, and an empty list returns an empty array.
        /// </summary>
        public IXyzRgbAPointCloud[] ToArray() {
            IXyzRgbAPointCloud[] array = new IXyzRgbAPointCloud[this.Count];
            this.CopyTo(array);
            return array;
        }

        IEnumerator<IXyzRgbAPointCloud> IEnumerable<IXyzRgbAPointCloud>.GetEnumerator() {
            return new XYzRgbAPointCloudVectorEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return new XYzRgbAPointCloudVectorEnumerator(this);
        }

        /// <summary>
        /// foreach binds to this public overload and gets the concrete type. The explicit interface
        /// versions build the same enumerator.
        /// </summary>
        public XYzRgbAPointCloudVectorEnumerator GetEnumerator() {
            return new XYzRgbAPointCloudVectorEnumerator(this);
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class XYzRgbAPointCloudVectorEnumerator : IEnumerator
        , IEnumerator<IXyzRgbAPointCloud>
        {
            private XYzRgbAPointCloudVector collectionRef;
            private int currentIndex;
            /// <summary>
            /// Item from the last successful MoveNext. Reset, Dispose and a failed MoveNext set it
            /// to null, which makes Current throw.
            /// </summary>
            private object currentObject;
            /// <summary>
            /// Count at creation time. MoveNext and Reset compare the live Count with it.
            /// </summary>
            private int currentSize;

            /// <summary>
            /// The index starts at -1, so the first MoveNext moves to item 0.
            /// </summary>
            public XYzRgbAPointCloudVectorEnumerator(XYzRgbAPointCloudVector collection) {
                collectionRef = collection;
                currentIndex = -1;
                currentObject = null;
                currentSize = collectionRef.Count;
            }

            // Type-safe iterator Current
            public IXyzRgbAPointCloud Current {
                // Checks run in order: not started, past the recorded size, then no current item.
                get {
                    if (currentIndex == -1)
                        throw new InvalidOperationException("Enumeration not started.");
                    if (currentIndex > currentSize - 1)
                        throw new InvalidOperationException("Enumeration finished.");
                    if (currentObject == null)
                        throw new InvalidOperationException("Collection modified.");
                    return (IXyzRgbAPointCloud)currentObject;
                }
            }

            // Type-unsafe IEnumerator.Current
            object IEnumerator.Current {
                get {
                    return Current;
                }
            }

            /// <summary>
            /// Returns false when the end is reached or when the live Count no longer matches the
            /// recorded size. Example: the recorded size is 2 and an item is added during the loop.
            /// Count 3 differs, so MoveNext returns false and foreach stops quietly; Current would
            /// then throw "Collection modified."
            /// </summary>
            public bool MoveNext() {
                int size = collectionRef.Count;
                bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
                if (moveOkay) {
                    currentIndex++;
                    // Goes through the indexer, so each step wraps a new IXyzRgbAPointCloud from a
                    // native call.
                    currentObject = collectionRef[currentIndex];
                } else {
                    currentObject = null;
                }
                return moveOkay;
            }

            /// <summary>
            /// The position is cleared before the size check, so it is reset even when the
            /// exception is thrown.
            /// </summary>
            public void Reset() {
                currentIndex = -1;
                currentObject = null;
                if (collectionRef.Count != currentSize) {
                    throw new InvalidOperationException("Collection modified.");
                }
            }

            /// <summary>
            /// Clears only the position. It does not dispose the list or the last item.
            /// </summary>
            public void Dispose() {
                currentIndex = -1;
                currentObject = null;
            }
        }

        /// <summary>
        /// Makes an empty owned native list, and the constructors that take a sequence start from
        /// it.
        /// </summary>
        public XYzRgbAPointCloudVector() : this(kgeoPINVOKE.new_XYzRgbAPointCloudVector__SWIG_0(), true) {
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes the handle of other to the native constructor. A null other becomes a zero
        /// handle.
        /// </summary>
        public XYzRgbAPointCloudVector(XYzRgbAPointCloudVector other) : this(kgeoPINVOKE.new_XYzRgbAPointCloudVector__SWIG_1(XYzRgbAPointCloudVector.getCPtr(other)), true) {
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Clear() {
            kgeoPINVOKE.XYzRgbAPointCloudVector_Clear(swigCPtr);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// The item travels by handle, and null becomes a zero handle.
        /// </summary>
        public void Add(IXyzRgbAPointCloud x) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_Add(swigCPtr, IXyzRgbAPointCloud.getCPtr(x));
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Each private helper below makes one native call and rethrows any pending exception
        /// before returning.
        /// </summary>
        private uint size() {
            uint ret = kgeoPINVOKE.XYzRgbAPointCloudVector_size(swigCPtr);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private bool empty() {
            bool ret = kgeoPINVOKE.XYzRgbAPointCloudVector_empty(swigCPtr);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private uint capacity() {
            uint ret = kgeoPINVOKE.XYzRgbAPointCloudVector_capacity(swigCPtr);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void reserve(uint n) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_reserve(swigCPtr, n);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// capacity is passed as an int to the native constructor without a managed check.
        /// </summary>
        public XYzRgbAPointCloudVector(int capacity) : this(kgeoPINVOKE.new_XYzRgbAPointCloudVector__SWIG_2(capacity), true) {
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// CopyTo reads items through this method. A non-zero pointer becomes a new
        /// IXyzRgbAPointCloud created with ownership true, and a zero pointer gives null.
        /// </summary>
        private IXyzRgbAPointCloud getitemcopy(int index) {
      IntPtr cPtr = kgeoPINVOKE.XYzRgbAPointCloudVector_getitemcopy(swigCPtr, index);
      IXyzRgbAPointCloud ret = (cPtr == IntPtr.Zero) ? null : new IXyzRgbAPointCloud(cPtr, true);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Serves the indexer and the enumerator, and wraps its result exactly as getitemcopy does.
        /// </summary>
        private IXyzRgbAPointCloud getitem(int index) {
      IntPtr cPtr = kgeoPINVOKE.XYzRgbAPointCloudVector_getitem(swigCPtr, index);
      IXyzRgbAPointCloud ret = (cPtr == IntPtr.Zero) ? null : new IXyzRgbAPointCloud(cPtr, true);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void setitem(int index, IXyzRgbAPointCloud val) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_setitem(swigCPtr, index, IXyzRgbAPointCloud.getCPtr(val));
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public void AddRange(XYzRgbAPointCloudVector values) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_AddRange(swigCPtr, XYzRgbAPointCloudVector.getCPtr(values));
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Returns a separately owned wrapper, or null for a zero pointer. Disposing this list does
        /// not dispose the returned one.
        /// </summary>
        public XYzRgbAPointCloudVector GetRange(int index, int count) {
      IntPtr cPtr = kgeoPINVOKE.XYzRgbAPointCloudVector_GetRange(swigCPtr, index, count);
      XYzRgbAPointCloudVector ret = (cPtr == IntPtr.Zero) ? null : new XYzRgbAPointCloudVector(cPtr, true);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Insert(int index, IXyzRgbAPointCloud x) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_Insert(swigCPtr, index, IXyzRgbAPointCloud.getCPtr(x));
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public void InsertRange(int index, XYzRgbAPointCloudVector values) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_InsertRange(swigCPtr, index, XYzRgbAPointCloudVector.getCPtr(values));
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveAt(int index) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_RemoveAt(swigCPtr, index);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveRange(int index, int count) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_RemoveRange(swigCPtr, index, count);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Static, so no list handle is involved. value goes in by handle, and the result is an
        /// owned list or null.
        /// </summary>
        public static XYzRgbAPointCloudVector Repeat(IXyzRgbAPointCloud value, int count) {
      IntPtr cPtr = kgeoPINVOKE.XYzRgbAPointCloudVector_Repeat(IXyzRgbAPointCloud.getCPtr(value), count);
      XYzRgbAPointCloudVector ret = (cPtr == IntPtr.Zero) ? null : new XYzRgbAPointCloudVector(cPtr, true);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Reverse() {
            kgeoPINVOKE.XYzRgbAPointCloudVector_Reverse__SWIG_0(swigCPtr);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        public void Reverse(int index, int count) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_Reverse__SWIG_1(swigCPtr, index, count);
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// values goes in by handle, so a null values is passed as a zero handle, as in AddRange
        /// and InsertRange.
        /// </summary>
        public void SetRange(int index, XYzRgbAPointCloudVector values) {
            kgeoPINVOKE.XYzRgbAPointCloudVector_SetRange(swigCPtr, index, XYzRgbAPointCloudVector.getCPtr(values));
            if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
        }

    }

}
