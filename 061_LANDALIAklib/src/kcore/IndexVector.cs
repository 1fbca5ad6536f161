/*
 * Presents a native vector of unsigned indices as a list-like .NET collection of uint. Element
 * access, sizing and range edits all call kcorePINVOKE and rethrow any pending exception. The
 * collection constructors, CopyTo, ToArray and the enumerator are built in managed code on top of
 * those calls. Ownership works as in the other wrappers, except that swigRelease can hand the
 * native pointer over so this wrapper stops deleting it. The nested enumerator reads elements by
 * index and detects changes in size, but not in element values.
 */
namespace LANDALIA.klib.kcore
{

    using System;
    using System.Runtime.InteropServices;

    public class IndexVector : IDisposable, System.Collections.IEnumerable
    , global::System.Collections.Generic.IEnumerable<uint>
     {
        private HandleRef swigCPtr;
        /// <summary>
        /// Protected rather than private, and swigRelease clears it to give up ownership without
        /// deleting.
        /// </summary>
        protected bool swigCMemOwn;

        /// <summary>
        /// Adopts a native pointer; true makes Dispose delete it.
        /// </summary>
        internal IndexVector(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IndexVector obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// Transfers ownership out: it returns the native pointer and leaves this wrapper disposed
        /// and no longer owning, so the receiver becomes responsible for freeing it. A null obj
        /// gives a zero handle.
        /// </summary>
        internal static HandleRef swigRelease(IndexVector obj)
        {
            if (obj != null) {
                // A borrowed pointer cannot be handed on as owned.
                if (!obj.swigCMemOwn)
                    throw new ApplicationException("Cannot release ownership as memory is not owned");
                HandleRef ptr = obj.swigCPtr;
                // Must be cleared before Dispose runs, or Dispose would delete the very pointer
                // being returned.
                obj.swigCMemOwn = false;
                obj.Dispose();
                return ptr;
            } else {
                return new HandleRef(null, IntPtr.Zero);
            }
        }

        ~IndexVector()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero)
                {
                    if (swigCMemOwn)
                    {
                        swigCMemOwn = false;
                        kcorePINVOKE.delete_IndexVector(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Starts from an empty native vector through this() and then appends items one native Add
        /// call at a time.
        /// </summary>
        public IndexVector(System.Collections.IEnumerable c) : this()
        {
          if (c == null) throw new ArgumentNullException("c");
          // foreach over a non-generic sequence unboxes each item to uint, so a boxed int or any
          // other type throws InvalidCastException partway through.
          foreach (uint element in c) {
            this.Add(element);
          }
        }

        /// <summary>
        /// Typed overload: no casts are involved, just one Add per element.
        /// </summary>
        public IndexVector(global::System.Collections.Generic.IEnumerable<uint> c) : this()
        {
          if (c == null) throw new ArgumentNullException("c");
          foreach (uint element in c) {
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
        /// The int index is forwarded to getitem and setitem without any managed range check.
        /// </summary>
        public uint this[int index]  {
          get {
            return getitem(index);
          }
          set {
            setitem(index, value);
          }
        }

        /// <summary>
        /// capacity() returns uint, and the value is cast to int for the list-style API.
        /// </summary>
        public int Capacity {
          get {
            return (int)capacity();
          }
          set {
            // Rejects negatives and any value below the current size: with 5 elements, 3 throws
            // and 10 calls reserve(10). The negative test comes first, so the uint cast never sees
            // a negative value.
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
        /// Casts the native uint size to int; IsEmpty asks the native empty() directly instead of
        /// comparing Count with zero.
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

        /// <summary>
        /// Both short overloads copy the whole vector from element 0 and rely on the checks in the
        /// full overload.
        /// </summary>
        public void CopyTo(uint[] array)
        {
          CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(uint[] array, int arrayIndex)
        {
          CopyTo(0, array, arrayIndex, this.Count);
        }

        public void CopyTo(int index, uint[] array, int arrayIndex, int count)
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
          // Both the source range and the destination slot must fit: with Count 4, index 2 and
          // count 3 would need elements 2 to 4, so it throws.
          if (index+count > this.Count || arrayIndex+count > array.Length)
            throw new ArgumentException("Number of elements to copy is too large.");
          // One getitemcopy native call per element, with the value written through the Array API.
          for (int i=0; i<count; i++)
            array.SetValue(getitemcopy(index+i), arrayIndex+i);
        }

        /// <summary>
        /// Sized from Count before copying; an empty vector yields a zero-length array because a
        /// count of 0 passes every check.
        /// </summary>
        public uint[] ToArray() {
          uint[] array = new uint[this.Count];
          this.CopyTo(array);
          return array;
        }

        /// <summary>
        /// Both interface forms return the same enumerator type as the public GetEnumerator.
        /// </summary>
        global::System.Collections.Generic.IEnumerator<uint> global::System.Collections.Generic.IEnumerable<uint>.GetEnumerator() {
          return new IndexVectorEnumerator(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
          return new IndexVectorEnumerator(this);
        }

        /// <summary>
        /// foreach over an IndexVector binds to this public method by pattern, so it uses the
        /// concrete enumerator without going through the interfaces.
        /// </summary>
        public IndexVectorEnumerator GetEnumerator() {
          return new IndexVectorEnumerator(this);
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class IndexVectorEnumerator : System.Collections.IEnumerator
        , global::System.Collections.Generic.IEnumerator<uint>
        {
          /// <summary>
          /// The vector being walked; the enumerator neither owns nor disposes it.
          /// </summary>
          private IndexVector collectionRef;
          /// <summary>
          /// Holds -1 before the first MoveNext, and afterward the position of the last element
          /// read.
          /// </summary>
          private int currentIndex;
          /// <summary>
          /// Boxed copy of the current element; null means there is no valid element to hand out.
          /// </summary>
          private object currentObject;
          /// <summary>
          /// Count captured at construction and compared on each step to detect the vector growing
          /// or shrinking.
          /// </summary>
          private int currentSize;

          public IndexVectorEnumerator(IndexVector collection) {
            collectionRef = collection;
            currentIndex = -1;
            currentObject = null;
            currentSize = collectionRef.Count;
          }

          // Type-safe iterator Current
          public uint Current {
            // The checks run in order: not started, past the end, and then no element held.
            get {
              if (currentIndex == -1)
                throw new InvalidOperationException("Enumeration not started.");
              if (currentIndex > currentSize - 1)
                throw new InvalidOperationException("Enumeration finished.");
              if (currentObject == null)
                throw new InvalidOperationException("Collection modified.");
              return (uint)currentObject;
            }
          }

          // Type-unsafe IEnumerator.Current
          object System.Collections.IEnumerator.Current {
            get {
              return Current;
            }
          }

          /// <summary>
          /// Re-reads Count on every step and advances only if another element exists and the size
          /// still equals the snapshot. For example, with a snapshot of 3, an Add after two moves
          /// makes Count 4, so the next call returns false and clears currentObject.
          /// </summary>
          public bool MoveNext() {
            int size = collectionRef.Count;
            bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
            if (moveOkay) {
              currentIndex++;
              // Reads the element through the indexer, one native call, and boxes it.
              currentObject = collectionRef[currentIndex];
            } else {
              currentObject = null;
            }
            return moveOkay;
          }

          /// <summary>
          /// State is cleared before the size check, so the enumerator is back at the start even
          /// when Reset throws.
          /// </summary>
          public void Reset() {
            currentIndex = -1;
            currentObject = null;
            if (collectionRef.Count != currentSize) {
              throw new InvalidOperationException("Collection modified.");
            }
          }

          /// <summary>
          /// Only resets the position; collectionRef is kept and nothing native is released.
          /// </summary>
          public void Dispose() {
              currentIndex = -1;
              currentObject = null;
          }
        }

        /// <summary>
        /// Empty, owned native vector; the collection-based constructors chain to this one.
        /// </summary>
        public IndexVector() : this(kcorePINVOKE.new_IndexVector__SWIG_0(), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Built natively from other's pointer; a null other is passed as a zero handle.
        /// </summary>
        public IndexVector(IndexVector other) : this(kcorePINVOKE.new_IndexVector__SWIG_1(IndexVector.getCPtr(other)), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void Clear()
        {
            kcorePINVOKE.IndexVector_Clear(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void Add(uint x)
        {
            kcorePINVOKE.IndexVector_Add(swigCPtr, x);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// size, empty and capacity are private and reached only through Count, IsEmpty and
        /// Capacity.
        /// </summary>
        private uint size()
        {
            uint ret = kcorePINVOKE.IndexVector_size(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private bool empty()
        {
            bool ret = kcorePINVOKE.IndexVector_empty(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private uint capacity()
        {
            uint ret = kcorePINVOKE.IndexVector_capacity(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Called only from the Capacity setter, after its range checks.
        /// </summary>
        private void reserve(uint n)
        {
            kcorePINVOKE.IndexVector_reserve(swigCPtr, n);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Passes capacity straight to the native constructor as an int, with no managed check of
        /// the kind the Capacity setter makes.
        /// </summary>
        public IndexVector(int capacity) : this(kcorePINVOKE.new_IndexVector__SWIG_2(capacity), true)
        {
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// getitemcopy serves CopyTo, while getitem serves the indexer and so the enumerator; both
        /// forward the index without a managed check.
        /// </summary>
        private uint getitemcopy(int index)
        {
            uint ret = kcorePINVOKE.IndexVector_getitemcopy(swigCPtr, index);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private uint getitem(int index)
        {
            uint ret = kcorePINVOKE.IndexVector_getitem(swigCPtr, index);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void setitem(int index, uint val)
        {
            kcorePINVOKE.IndexVector_setitem(swigCPtr, index, val);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// values is passed as a handle, so a null argument reaches native code as a zero pointer.
        /// </summary>
        public void AddRange(IndexVector values)
        {
            kcorePINVOKE.IndexVector_AddRange(swigCPtr, IndexVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public IndexVector GetRange(int index, int count)
        {
            IntPtr cPtr = kcorePINVOKE.IndexVector_GetRange(swigCPtr, index, count);
            // A zero pointer from the native side becomes null rather than a wrapper; a non-zero
            // result is a new owned vector the caller disposes.
            IndexVector ret = (cPtr == IntPtr.Zero) ? null : new IndexVector(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Insert(int index, uint x)
        {
            kcorePINVOKE.IndexVector_Insert(swigCPtr, index, x);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void InsertRange(int index, IndexVector values)
        {
            kcorePINVOKE.IndexVector_InsertRange(swigCPtr, index, IndexVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveAt(int index)
        {
            kcorePINVOKE.IndexVector_RemoveAt(swigCPtr, index);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveRange(int index, int count)
        {
            kcorePINVOKE.IndexVector_RemoveRange(swigCPtr, index, count);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Static builder that follows the same null-on-zero-pointer rule as GetRange.
        /// </summary>
        public static IndexVector Repeat(uint value, int count)
        {
            IntPtr cPtr = kcorePINVOKE.IndexVector_Repeat(value, count);
            IndexVector ret = (cPtr == IntPtr.Zero) ? null : new IndexVector(cPtr, true);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Reverse()
        {
            kcorePINVOKE.IndexVector_Reverse__SWIG_0(swigCPtr);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        public void Reverse(int index, int count)
        {
            kcorePINVOKE.IndexVector_Reverse__SWIG_1(swigCPtr, index, count);
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Overwrites from index onward with the elements of values, leaving all range handling to
        /// the native side.
        /// </summary>
        public void SetRange(int index, IndexVector values)
        {
            kcorePINVOKE.IndexVector_SetRange(swigCPtr, index, IndexVector.getCPtr(values));
            if (kcorePINVOKE.SWIGPendingException.Pending) throw kcorePINVOKE.SWIGPendingException.Retrieve();
        }

    }

}
