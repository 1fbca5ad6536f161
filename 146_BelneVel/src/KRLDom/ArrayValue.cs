/*
 * Keeps an ordered list of KRL values that must all share one KRL type, and renders them as KRL
 * text. The typed members Add, Insert and Remove route through the IList view of the same object,
 * so they run OnValidate and the paired before and after hooks. The inner ArrayList is created
 * only when first touched. The first Add on an empty list fixes the element type that every later
 * Add must match.
 */
using System;
using System.Collections;
using System.Text;

namespace BelneVel.KRLDom
{
	public class ArrayValue : ADSValue, IList
	{
		/// <summary>
		/// Copy constructor with additional parent object
		/// </summary>
		/// <param name="value">ArrayValue object to copy</param>
		public ArrayValue(ArrayValue value, ADSVariable parent) : base(parent)
		{
			// Re-adds each element of the source through Add, so the type check runs again; the
			// same element objects are shared, not cloned, and keep their own Parent.
			AddRange(value);
		}

		/// <param name="value">Array of ADSValue objects</param>
		public ArrayValue(ADSValue[] value, ADSVariable parent) : base(parent)
		{
			AddRange(value);
		}

		/// <summary>
		/// Element KRL type, null until the first Add; Clear leaves it set, but the next Add on an
		/// empty list overwrites it, so KRLType of a fresh empty array is null.
		/// </summary>
		string elementType;

		public int Count
		{
			get
			{
				// Reads the field directly so that asking for Count on an unused array does not
				// allocate the list.
				if (list != null)
					return list.Count;
				else 
					return 0;
			}
		}

		public override bool IsArray
		{
			get	{ return true; }
		}

		public override string KRLType {
			get { return elementType; }
		}

		public override object Value
		{
			// Returns the live ArrayList, so changes made through it skip the hooks and the type
			// check.
			get { return InnerList; }
		}

		ArrayList list;

		protected ArrayList InnerList
		{
			get {
				// Lazy creation; every member that needs storage goes through here except Count.
				if (list == null)
				{
					list = new ArrayList();
				}
				return list;
			}
		}

		protected IList List
		{
			// Returning this typed as IList makes calls such as List.Add dispatch to the explicit
			// IList members below, which carry the hooks.
			get { return this; }
		}

		bool IList.IsFixedSize
		{
			get { return InnerList.IsFixedSize; }
		}

		bool IList.IsReadOnly
		{
			get { return InnerList.IsReadOnly; }
		}

		bool ICollection.IsSynchronized
		{
			get { return InnerList.IsSynchronized; }
		}

		object	ICollection.SyncRoot
		{
			get { return InnerList.SyncRoot; }
		}

		public ADSValue this[int index]
		{
			get { return (ADSValue)InnerList[index]; }
			// Writes straight to the inner list, with no OnValidate, no OnSet hooks and no
			// element-type check.
			set { InnerList[index] = value; }
		}

		object IList.this[int index]
		{
			get
			{
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("ArgumentOutOfRange_Index");
				return InnerList[index];
			}
			set
			{
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("ArgumentOutOfRange_Index");
				OnValidate(value);
				// The old value is kept so that it can be restored if OnSetComplete throws.
				object oldValue = InnerList[index];
				OnSet(index, oldValue, value);
				InnerList[index] = value;
				try 
				{
					OnSetComplete(index, oldValue, value);
				}
				catch (Exception)
				{
					InnerList[index] = oldValue;
					throw;
				}
			}
		}

		public int Add(ADSValue value)
		{
			// Example: adding an INT value and then a REAL value sets elementType to INT and then
			// throws ArgumentException, leaving one element in the list.
			if (this.List.Count == 0) 
				elementType = value.KRLType;
			else if (elementType != value.KRLType)
				throw new ArgumentException("Invalid ADSValue Type");
			return List.Add(value);
		}

		public void AddRange(ADSValue[] value)
		{
			for (int i=0; i < value.Length; i++)
			{
				// Stops at the first element whose type differs; the elements added before it stay
				// in the list.
				Add(value[i]);
			}
		}

		public void AddRange(ArrayValue value)
		{
			for (int i=0; i < value.Count; i++)
			{
				Add(value[i]);
			}
		}

		public bool Contains(ADSValue value)
		{
			return List.Contains(value);
		}

		public void CopyTo(ADSValue[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public ADSValueEnumerator GetEnumerator()
		{
			return new ADSValueEnumerator(this);
		}

		public int IndexOf(ADSValue value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, ADSValue value)
		{
			// Goes through IList.Insert, which accepts an index equal to Count (an append) but
			// does no element-type check.
			List.Insert(index, value);
		}

		public void Remove(ADSValue value)
		{
			// Unlike ArrayList.Remove, a value that is not in the list throws ArgumentException
			// from IList.Remove.
			List.Remove(value);
		}

		public override string ToADSString()
		{
			StringBuilder result = new StringBuilder();
			// Each element is followed by one space, so values 1 and 2 give "1 2 " and an empty
			// array gives an empty string.
			foreach (ADSValue o in InnerList)
			{
				result.Append(o.ToADSString());
				result.Append(" ");
			}
			return result.ToString();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
			// Each element ends with CRLF, so there is one element per line.
			foreach (ADSValue o in InnerList)
			{
				result.Append(o.ToString());
				result.Append("\r\n");
			}
			return result.ToString();
		}

		// ICollection/IEnumerable Members

		void ICollection.CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return InnerList.GetEnumerator();
		}

		public void Clear()
		{
			// Runs no OnValidate and leaves elementType as it was.
			OnClear();
			InnerList.Clear();
			OnClearComplete();
		}

		public void RemoveAt(int index)
		{
			if (index < 0 || (index >= InnerList.Count) )
				throw new ArgumentOutOfRangeException("ArgumentOutOfRange_Index");
			Object removedValue = InnerList[index];
			OnValidate(removedValue);
			OnRemove(index, removedValue);
			InnerList.RemoveAt(index);
			OnRemoveComplete(index, removedValue);
		}

		int IList.Add(Object value)
		{
			OnValidate(value);
			// OnInsert receives the index the value will get, which is the current count.
			OnInsert(InnerList.Count, value);
			int index = InnerList.Add(value);
			try 
			{
				OnInsertComplete(index, value);
			}
			catch (Exception)
			{
				// Undoes the add when the after-hook throws, then rethrows.
				InnerList.RemoveAt(index);
				throw;
			}
			return index;
		}

		bool IList.Contains(Object value)
		{
			return InnerList.Contains(value);
		}

		int IList.IndexOf(Object value)
		{
			return InnerList.IndexOf(value);
		}

		void IList.Insert(int index, Object value)
		{
			if (index < 0 || index > InnerList.Count)
				throw new ArgumentOutOfRangeException("ArgumentOutOfRange_Index");
			OnValidate(value);
			OnInsert(index, value);
			InnerList.Insert(index, value);
			try 
			{
				OnInsertComplete(index, value);
			}
			catch (Exception)
			{
				InnerList.RemoveAt(index);
				throw;
			}
		}

		void IList.Remove(Object value)
		{
			OnValidate(value);
			// IndexOf uses Equals, so the first element equal to value is the one removed.
			int index = InnerList.IndexOf(value);
			if (index < 0)
				throw new ArgumentException("Arg_RemoveArgNotFound");
			OnRemove(index, value);
			InnerList.RemoveAt(index);
			OnRemoveComplete(index, value);
		}

		protected virtual void OnClear()
		{
		}

		protected virtual void OnClearComplete()
		{
		}

		protected virtual void OnInsert(int index, Object value)
		{
		}

		protected virtual void OnInsertComplete(int index, Object value)
		{
		}
 
		protected virtual void OnRemove(int index, Object value)
		{
		}
 
		protected virtual void OnRemoveComplete(int index, Object value)
		{
		}
 
		protected virtual void OnSet(int index, Object oldValue, Object newValue)
		{
		}
 
		protected virtual void OnSetComplete(int index, Object oldValue, Object newValue)
		{
		}
 
		protected virtual void OnValidate(Object value)
		{
			// The only hook with behaviour: a null value throws ArgumentNullException on every
			// path that calls it.
			if (value==null) throw new ArgumentNullException("value");
		}

		/// <summary>
		/// Typed enumerator returned by the public GetEnumerator, which foreach prefers over the
		/// interface method; it wraps the inner ArrayList enumerator, so changing the array during
		/// enumeration makes MoveNext throw InvalidOperationException.
		/// </summary>
		public class ADSValueEnumerator : IEnumerator
		{
			private IEnumerator baseEnumerator;
			private IEnumerable source;

			public ADSValueEnumerator(ArrayValue mappings)
			{
				this.source = mappings;
				this.baseEnumerator = source.GetEnumerator();
			}

			public ADSValue Current
			{
				get
				{
					return ((ADSValue)(baseEnumerator.Current));
				}
			}

			object IEnumerator.Current
			{
				get{ return baseEnumerator.Current; }
			}

			public bool MoveNext()
			{
				return baseEnumerator.MoveNext();
			}
		    
			public void Reset()
			{
				baseEnumerator.Reset();
			}

			bool IEnumerator.MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			void IEnumerator.Reset()
			{
				baseEnumerator.Reset();
			}
		}
	}
}
