using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using static BelneVel.KrlInterpreter.InterpreterError;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    /// <summary>
    /// The base class for arrays which values are calculated on demand.
    /// </summary>
    internal abstract class CalculatedArrayBase : IArray
    {
        /// <summary>
        /// Scratch buffer with the original's element type and length. It is refilled on each read
        /// and holds 0-based CLR indices.
        /// </summary>
        private readonly Array clrArray;

        private readonly IArray originalValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedArrayBase"/> class.
        /// </summary>
        /// <param name="originalValue">The original value.</param>
        /// <exception cref="ArgumentNullException">originalValue is null.</exception>
        /// <exception cref="ArgumentException">Only array with rank 1 are supported.</exception>
        /// <exception cref="InvalidOperationException">Could not determine element type.</exception>
        protected CalculatedArrayBase(IArray originalValue)
        {
            this.originalValue = originalValue ?? throw new ArgumentNullException("originalValue");

            // Only the shape and element type of the original are copied here. Its values are
            // never read.
            Array clrOriginalArray = originalValue.GetClrArray();
            if (clrOriginalArray.Rank != 1)
                throw new ArgumentException("Only array with rank 1 are supported.");

            Type clrType = clrOriginalArray.GetType().GetElementType();
            if (clrType == null)
                throw new InvalidOperationException("Could not determine element type.");

            // If the original later changes length, this buffer keeps the length taken here.
            clrArray = Array.CreateInstance(clrType, clrOriginalArray.Length);
        }

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event because the value has changed.
        /// </summary>
        /// <param name="e">The <see cref="ArrayChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnValueChanged(ArrayChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Calculates the array item value at the specified KRL index.
        /// </summary>
        /// <param name="krlIndex">KRL index of the array element.</param>
        protected abstract object GetArrayItemValue(int krlIndex);

        /// <summary>
        /// Raises the <see cref="ValueChanging"/> event because the value is about to change.
        /// </summary>
        /// <param name="e">The <see cref="ArrayChangingEventArgs"/> instance containing the event data.</param>
        protected virtual void OnValueChanging(ArrayChangingEventArgs e)
        {
            ValueChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Updates the specified array element value in the cached CLR array.
        /// </summary>
        /// <param name="krlIndex">Index of the krl.</param>
        /// <exception cref="MemoryException"></exception>
        private void UpdateValue(int krlIndex)
        {
            // KRL indices are 1-based. For example, KRL index 3 is written to CLR slot 2. Index 0
            // or an index past the length becomes a MemoryException with InvalidFieldIndex.
            try
            {
                int clrIndex = krlIndex - 1;
                // A computed value whose type does not match the element type makes SetValue throw
                // InvalidCastException, which is not converted.
                clrArray.SetValue(GetArrayItemValue(krlIndex), clrIndex);
            }
            catch (IndexOutOfRangeException ex)
            {
                throw new MemoryException(InvalidFieldIndex, ex);
            }
        }

        #region IArray

        /// <summary>
        /// Occurs when the array value changes.
        /// </summary>
        public event EventHandler<ArrayChangedEventArgs> ValueChanged;
        /// <summary>
        /// Occurs when the array value changing.
        /// </summary>
        public event EventHandler<ArrayChangingEventArgs> ValueChanging;

        /// <summary>
        /// Gets the number of array elements.
        /// </summary>
        /// <value>Number of array elements.</value>
        public int Count => originalValue.Count;

        /// <summary>
        /// Gets a value indicating whether the access to the <see cref="ICollection" /> is synchronized (thread safe).
        /// </summary>
        /// <value>
        /// true if the access to the <see cref="ICollection" /> is synchronized (thread safe); otherwise, false.
        /// </value>
        public bool IsSynchronized => clrArray.IsSynchronized;

        /// <summary>
        /// Gets an object that can be used to synchronize the access to the <see cref="ICollection" />.
        /// </summary>
        /// <value>An object that can be used to synchronize the access to the <see cref="ICollection" />.</value>
        public object SyncRoot => clrArray.SyncRoot;

        /// <summary>
        /// Gets the value declaration.
        /// </summary>
        /// <value>The value declaration.</value>
        public IVariableDeclaration Declaration => originalValue.Declaration;

        /// <summary>
        /// Gets the array length.
        /// </summary>
        /// <value>The array length.</value>
        public int Length => originalValue.Length;

        /// <summary>
        /// Gets the number of dimensions in the array.
        /// </summary>
        /// <value>The number of dimensions in the array.</value>
        public int Rank => originalValue.Rank;

        /// <summary>
        /// Throws an exception because setting calculated array values is not supported.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Setting calculated values is not supported.</exception>
        public IArrayTransaction BeginEdit()
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Throws an exception because setting calculated array values is not supported.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Setting calculated values is not supported.</exception>
        public IArrayTransaction BeginEdit(string description)
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Throws an exception because setting calculated array values is not supported.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Setting calculated values is not supported.</exception>
        public bool Clear(params int?[] indices)
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Throws an exception because setting calculated array values is not supported.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Setting calculated values is not supported.</exception>
        public void SetValue(object value, params int[] indices)
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Throws an exception because setting calculated array values is not supported.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// Setting values of arrays is not supported by calculated arrays.
        /// </exception>
        public void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            throw new InvalidOperationException("Setting calculated values is not supported.");
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="IArray"/>.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> for the <see cref="IArray"/>.</returns>
        public IEnumerator GetEnumerator()
        {
            return GetClrArray().GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            GetClrArray().CopyTo(array, index);
        }

        /// <summary>
        /// Gets the array length in the specified dimension.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        public int GetLength(int dimension)
        {
            // The dimension is 1-based in KRL, so dimension 1 maps to CLR dimension 0.
            return clrArray.GetLength(dimension - 1);
        }

        /// <summary>
        /// Gets the array in CLR representation.
        /// </summary>
        /// <returns>The array in CLR representation.</returns>
        public Array GetClrArray()
        {
            // Every element is recomputed before the buffer is returned. Enumeration, CopyTo and
            // Clone therefore see fresh values, while holders of the returned array see later
            // refills.
            for (int i = 0; i < clrArray.Length; i++)
                UpdateValue(i + 1);

            return clrArray;
        }

        /// <summary>
        /// Gets the values of the array elements in the specified row.
        /// </summary>
        /// <typeparam name="T">Type of the array element.</typeparam>
        /// <param name="index">The row index.</param>
        public IEnumerable<T> GetValues<T>(int index)
        {
            // GetLength(1) requires a second dimension, and the constructor rejects anything other
            // than rank 1.
            Array tmpArray = GetClrArray();
            for (int i = 0; i < tmpArray.GetLength(1); i++)
            {
                var value = tmpArray.GetValue(index - 1, i);

                if (value != null)
                    yield return (T) value;
            }
        }

        /// <summary>
        /// Gets the value of the array which is specified by the given array.
        /// </summary>
        /// <param name="indicesWhereLastCanBeNull">
        /// An array of Integers that represent the indexes specifying the position
        /// of the <see cref="IArray"/> value to get. The last index can be <c>null</c>.
        /// </param>
        /// <returns>
        /// The value of the <see cref="IArray"/> at the specified position.
        /// </returns>
        /// <exception cref="MemoryException">
        /// indicesWhereLastCanBeNull is multi dimensional
        /// or
        /// indicesWhereLastCanBeNull is null.
        /// </exception>
        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            // A single null index returns the array itself, which stands for access to the whole
            // array.
            if (indicesWhereLastCanBeNull == null)
                throw new MemoryException(InvalidFieldIndex);

            if (indicesWhereLastCanBeNull.Length > 1)
                throw new MemoryException(InvalidFieldIndex);

            int? index = indicesWhereLastCanBeNull[0];
            if (!index.HasValue)
                return this;

            return GetValue(index.Value);
        }

        /// <summary>
        /// Gets the value at the specified array element.
        /// </summary>
        /// <typeparam name="T">Type of the array element.</typeparam>
        /// <param name="indices">
        /// An array of Integers that represent the indexes specifying the position
        /// of the <see cref="IArray"/> value to get.
        /// </param>
        /// <exception cref="MemoryException">
        /// indices is multi dimensional
        /// or
        /// indices is null
        /// or
        /// indices is multi dimensional.
        /// </exception>
        public T GetValue<T>(params int?[] indices)
        {
            if (indices == null)
                throw new MemoryException(InvalidFieldIndex);

            if (indices.Length > 1)
                throw new MemoryException(InvalidFieldIndex);

            int? index = indices[0];
            if (!index.HasValue)
                return (T) (object) this;

            return KrlConvert.ChangeType<T>(GetValue(index.Value));
        }

        /// <summary>
        /// Gets the value at the specified array element.
        /// </summary>
        /// <param name="indices">
        /// A one-dimensional array of 32-bit integers that represent the indexes specifying
        /// the position of the <see cref="IArray"/> value to get.
        /// </param>
        /// <returns>
        /// The value of the <see cref="IArray"/> at the specified position.
        /// </returns>
        /// <exception cref="MemoryException">
        /// indices is multi dimensional
        /// or
        /// indices is null.
        /// </exception>
        public object GetValue(params int[] indices)
        {
            if (indices == null)
                throw new MemoryException(InvalidFieldIndex);

            if (indices.Length > 1)
                throw new MemoryException(InvalidFieldIndex);

            // An empty index array throws IndexOutOfRangeException here rather than a
            // MemoryException.
            int index = indices[0];
            // Only the requested element is recomputed, not the whole array.
            UpdateValue(index);

            return clrArray.GetValue(index - 1);
        }

        /// <summary>
        /// Gets a range of values at the specified array elements.
        /// </summary>
        /// <typeparam name="T">Type of the array elements.</typeparam>
        /// <param name="indices">The indices.</param>
        public T[] GetValueRange<T>(int[] indices)
        {
            var values = new T[indices.Length];
            for (int i = 0; i < indices.Length; i++)
                values[i] = GetValue<T>(indices[i]);
            return values;
        }

        /// <summary>
        /// Creates a deep copy of the array. Have to be called in a cloned interpreter.
        /// </summary>
        /// <returns>A new <see cref="KrlArray" /> instance which is a deep copy of the current instance.</returns>
        public object Clone()
        {
            // The clone is a plain KrlArray with the current values frozen, not a calculated
            // array. Elements that implement ICloneable are cloned; all others are shared.
            var result = new KrlArray(Declaration, Length);

            Array clrOriginalArray = GetClrArray();
            Array clrClonedArray = result.Array;

            for (int i = 0; i < clrOriginalArray.Length; i++)
            {
                object value = clrOriginalArray.GetValue(i);
                clrClonedArray.SetValue((value as ICloneable)?.Clone() ?? value, i);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var result = new StringBuilder();

            // Null elements are skipped, and the rest are concatenated with no separator.
            foreach (var item in this)
            {
                if (item != null)
                    result.Append(item);
            }

            return result.ToString();
        }
    }
}
