/*
 * Presents a native vector of OrthogonalAxes as a .NET list-like collection. It owns a native
 * pointer under the same HandleRef, ownership-flag and locked Dispose scheme as the other
 * wrappers. Every operation forwards to a kgeoPINVOKE entry followed by a pending-exception check.
 * The managed side covers argument checks in CopyTo and the Capacity setter, building from
 * enumerables by repeated Add, and a nested enumerator that snapshots the element count and stops
 * once Count changes. Element reads create new owning OrthogonalAxes wrappers: the indexer goes
 * through getitem, while copies into arrays go through getitemcopy.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace LANDALIA.klib.kgeo
{

	public class OrthogonalAxesVector : IDisposable, IEnumerable, IEnumerable<OrthogonalAxes>
	{
		private HandleRef swigCPtr;
		private bool swigCMemOwnBase;

		internal OrthogonalAxesVector(IntPtr cPtr, bool cMemoryOwn)
		{
			swigCMemOwnBase = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		internal static HandleRef getCPtr(OrthogonalAxesVector obj)
		{
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		~OrthogonalAxesVector()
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
			// This is the same once-only release as the other wrappers. The flag is cleared before
			// delete_OrthogonalAxesVector and the handle is zeroed after it, so repeat calls do
			// nothing.
			lock (this)
			{
				if (swigCPtr.Handle != IntPtr.Zero)
				{
					if (swigCMemOwnBase)
					{
						swigCMemOwnBase = false;
						kgeoPINVOKE.delete_OrthogonalAxesVector(swigCPtr);
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
			}
		}

		/// <summary>
		/// Starts from an empty native vector via this() and appends one element at a time. In this
		/// non-generic overload the foreach casts each item, so an element that is not
		/// OrthogonalAxes throws InvalidCastException after the earlier elements were already
		/// added.
		/// </summary>
		public OrthogonalAxesVector(IEnumerable c) : this()
		{
			if (c == null)
			  throw new ArgumentNullException("c");
			foreach (OrthogonalAxes element in c) {
				this.Add(element);
			}
		}

		public OrthogonalAxesVector(IEnumerable<OrthogonalAxes> c) : this()
		{
			if (c == null)
			  throw new ArgumentNullException("c");
			foreach (OrthogonalAxes element in c) {
				this.Add(element);
			}
		}

		/// <summary>
		/// The fixed false values here and in IsReadOnly and IsSynchronized report a growable,
		/// writable collection with no synchronization, matching the mutators below.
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
		/// Each read wraps the pointer from getitem in a new owning OrthogonalAxes, so two reads of
		/// one index yield two distinct wrapper objects. No managed bounds check is made here.
		/// </summary>
		public OrthogonalAxes this[int index]  {
			get {
				return getitem(index);
			}
			set {
				setitem(index, value);
			}
		}

		public int Capacity {
			get {
				// capacity() and size() return uint and are cast to int for these .NET-style
				// properties.
				return (int)capacity();
			}
			set {
				// Negative values are rejected before the uint cast so they cannot wrap around,
				// and a value below the current size also throws. Example: with 5 elements,
				// Capacity = 3 throws, while Capacity = 10 calls reserve(10).
				if (value < 0 || (uint)value < size())
					throw new ArgumentOutOfRangeException("Capacity");
				this.reserve((uint)value);
			}
		}

		public bool IsEmpty {
			get {
				return this.empty();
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
		/// Copies the contents of the vector to the given array.
		/// </summary>
		/// <param name="array">The array to copy the contents of the vector to.</param>
		public void CopyTo(OrthogonalAxes[] array)
		{
			CopyTo(0, array, 0, this.Count);
		}

		/// <summary>
		/// Copies the contents of the vector to the given array.
		/// </summary>
		/// <param name="array">The array to copy the contents of the vector to.</param>
		/// <param name="arrayIndex">The zero-based index in the array at which copying begins.</param>
		public void CopyTo(OrthogonalAxes[] array, int arrayIndex)
		{
			CopyTo(0, array, arrayIndex, this.Count);
		}

		/// <summary>
		/// Copies a range of elements from the vector to the given array.
		/// </summary>
		/// <param name="index">The zero-based index in the source vector at which copying begins.</param>
		/// <param name="array">The array to copy the contents of the vector to.</param>
		/// <param name="arrayIndex">The zero-based index in the array at which copying begins.</param>
		/// <param name="count">The number of elements to copy.</param>
		public void CopyTo(int index, OrthogonalAxes[] array, int arrayIndex, int count)
		{
			// All arguments are validated before any element is copied, so a failed check leaves
			// array untouched. Example: with Count 4, index 2 and count 3 give index+count = 5 > 4
			// and throw ArgumentException.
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
			// Elements come from getitemcopy, not the getitem used by the indexer, and each is
			// stored through Array.SetValue.
			for (int i=0; i<count; i++)
				array.SetValue(getitemcopy(index+i), arrayIndex+i);
		}

		public OrthogonalAxes[] ToArray() {
			// An empty vector yields a zero-length array, since CopyTo then copies zero elements.
			OrthogonalAxes[] array = new OrthogonalAxes[this.Count];
			this.CopyTo(array);
			return array;
		}

		IEnumerator<OrthogonalAxes> global::System.Collections.Generic.IEnumerable<LANDALIA.klib.kgeo.OrthogonalAxes>.GetEnumerator() {
			return new OrthogonalAxesVectorEnumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return new OrthogonalAxesVectorEnumerator(this);
		}

		/// <summary>
		/// This public overload returns the concrete enumerator type, so foreach over an
		/// OrthogonalAxesVector binds to it directly. The two explicit interface versions above
		/// serve code that sees only IEnumerable.
		/// </summary>
		public OrthogonalAxesVectorEnumerator GetEnumerator() {
			return new OrthogonalAxesVectorEnumerator(this);
		}

		// Type-safe enumerator
		/// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
		/// whenever the collection is modified. This has been done for changes in the size of the
		/// collection but not when one of the elements of the collection is modified as it is a bit
		/// tricky to detect unmanaged code that modifies the collection under our feet.
		public sealed class OrthogonalAxesVectorEnumerator : IEnumerator, IEnumerator<OrthogonalAxes>
		{
			/// <summary>
			/// collectionRef is read on every MoveNext and Reset. currentSize is the Count captured
			/// at construction and is the only means of spotting modification.
			/// </summary>
			private OrthogonalAxesVector collectionRef;
			private int currentIndex;
			/// <summary>
			/// Holds the wrapper last fetched by MoveNext; null means there is no valid current
			/// element.
			/// </summary>
			private object currentObject;
			private int currentSize;

			public OrthogonalAxesVectorEnumerator(OrthogonalAxesVector collection) {
				collectionRef = collection;
				currentIndex = -1;
				currentObject = null;
				currentSize = collectionRef.Count;
			}

			// Type-safe iterator Current
			public OrthogonalAxes Current {
				get {
					// The checks run in order, and before the first MoveNext the index is -1.
					// After MoveNext returns false, the index stays on the last element but
					// currentObject has been set to null, so that case throws
					// InvalidOperationException through the third check.
					if (currentIndex == -1)
						throw new InvalidOperationException("Enumeration not started.");
					if (currentIndex > currentSize - 1)
						throw new InvalidOperationException("Enumeration finished.");
					if (currentObject == null)
						throw new InvalidOperationException("Collection modified.");
					return (OrthogonalAxes)currentObject;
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
				// Advances only while the next index is inside the snapshot and Count still equals
				// it. Example: with 3 elements the calls return true for indices 0, 1 and 2, then
				// 3 < 3 fails and the call returns false. Had an Add raised Count to 4, the next
				// call would return false too.
				bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
				if (moveOkay) {
					currentIndex++;
					// The element is fetched through the indexer, so each step creates a new
					// owning OrthogonalAxes wrapper.
					currentObject = collectionRef[currentIndex];
				} else {
					currentObject = null;
				}
				return moveOkay;
				
			}

			/// <summary>
			/// State is reset before the size check, so even when Reset throws, the enumerator is
			/// back at the start position.
			/// </summary>
			public void Reset() {
				currentIndex = -1;
				currentObject = null;
				if (collectionRef.Count != currentSize) {
					throw new InvalidOperationException("Collection modified.");
				}
			}

			/// <summary>
			/// Only resets the position; it calls Dispose on neither the collection nor the current
			/// wrapper.
			/// </summary>
			public void Dispose() {
				currentIndex = -1;
				currentObject = null;
			}
		}

		public OrthogonalAxesVector() : this(kgeoPINVOKE.new_OrthogonalAxesVector__SWIG_0(), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public OrthogonalAxesVector(OrthogonalAxesVector other) : this(kgeoPINVOKE.new_OrthogonalAxesVector__SWIG_1(OrthogonalAxesVector.getCPtr(other)), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void Clear() {
			kgeoPINVOKE.OrthogonalAxesVector_Clear(swigCPtr);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void Add(OrthogonalAxes x) {
			kgeoPINVOKE.OrthogonalAxesVector_Add(swigCPtr, OrthogonalAxes.getCPtr(x));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		private uint size() {
			uint ret = kgeoPINVOKE.OrthogonalAxesVector_size(swigCPtr);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		private bool empty() {
			bool ret = kgeoPINVOKE.OrthogonalAxesVector_empty(swigCPtr);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		private uint capacity() {
			uint ret = kgeoPINVOKE.OrthogonalAxesVector_capacity(swigCPtr);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		private void reserve(uint n) {
			kgeoPINVOKE.OrthogonalAxesVector_reserve(swigCPtr, n);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		/// <summary>
		/// Unlike the Capacity setter, this constructor passes capacity to native code without a
		/// managed range check.
		/// </summary>
		public OrthogonalAxesVector(int capacity) : this(kgeoPINVOKE.new_OrthogonalAxesVector__SWIG_2(capacity), true)
		{
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		private OrthogonalAxes getitemcopy(int index) {
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxesVector_getitemcopy(swigCPtr, index);
			// Both item readers map a zero native pointer to null and otherwise hand back an
			// owning wrapper.
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		private OrthogonalAxes getitem(int index) {
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxesVector_getitem(swigCPtr, index);
			OrthogonalAxes ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxes(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		private void setitem(int index, OrthogonalAxes val) {
			// val goes through OrthogonalAxes.getCPtr, so a null value reaches the native setitem
			// as a zero handle.
			kgeoPINVOKE.OrthogonalAxesVector_setitem(swigCPtr, index, OrthogonalAxes.getCPtr(val));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void AddRange(OrthogonalAxesVector values) {
			kgeoPINVOKE.OrthogonalAxesVector_AddRange(swigCPtr, OrthogonalAxesVector.getCPtr(values));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public OrthogonalAxesVector GetRange(int index, int count) {
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxesVector_GetRange(swigCPtr, index, count);
			// A zero pointer from the native range call yields null; otherwise the new vector
			// wrapper owns the result, as with Repeat below.
			OrthogonalAxesVector ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxesVector(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public void Insert(int index, OrthogonalAxes x) {
			kgeoPINVOKE.OrthogonalAxesVector_Insert(swigCPtr, index, OrthogonalAxes.getCPtr(x));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void InsertRange(int index, OrthogonalAxesVector values) {
			kgeoPINVOKE.OrthogonalAxesVector_InsertRange(swigCPtr, index, OrthogonalAxesVector.getCPtr(values));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void RemoveAt(int index) {
			kgeoPINVOKE.OrthogonalAxesVector_RemoveAt(swigCPtr, index);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void RemoveRange(int index, int count) {
			kgeoPINVOKE.OrthogonalAxesVector_RemoveRange(swigCPtr, index, count);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public static OrthogonalAxesVector Repeat(OrthogonalAxes value, int count) {
			IntPtr cPtr = kgeoPINVOKE.OrthogonalAxesVector_Repeat(OrthogonalAxes.getCPtr(value), count);
			OrthogonalAxesVector ret = (cPtr == IntPtr.Zero) ? null : new OrthogonalAxesVector(cPtr, true);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
			return ret;
		}

		public void Reverse() {
			kgeoPINVOKE.OrthogonalAxesVector_Reverse__SWIG_0(swigCPtr);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void Reverse(int index, int count) {
			kgeoPINVOKE.OrthogonalAxesVector_Reverse__SWIG_1(swigCPtr, index, count);
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

		public void SetRange(int index, OrthogonalAxesVector values) {
			kgeoPINVOKE.OrthogonalAxesVector_SetRange(swigCPtr, index, OrthogonalAxesVector.getCPtr(values));
			if (kgeoPINVOKE.SWIGPendingException.Pending) throw kgeoPINVOKE.SWIGPendingException.Retrieve();
		}

	}

}
