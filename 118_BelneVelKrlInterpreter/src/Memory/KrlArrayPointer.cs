/*
 * Presents another IArray as a read-only view. Every reading member and property forwards to
 * OriginalArray, while Clear and both overloads of SetValue and BeginEdit throw
 * InvalidOperationException. The view's own ValueChanged and ValueChanging events are raised only
 * through the protected OnValueChanged and OnValueChanging methods; nothing here subscribes to the
 * wrapped array's events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class KrlArrayPointer : IArrayPointer
    {
        public KrlArrayPointer(IArray originalArray)
        {
            // The original is kept by reference, so reads always show its current content.
            OriginalArray = originalArray;
        }

        public event EventHandler<ArrayChangedEventArgs> ValueChanged;

        public event EventHandler<ArrayChangingEventArgs> ValueChanging;

        public IArray OriginalArray { get; }

        public int Length => OriginalArray.Length;

        public int Rank => OriginalArray.Rank;

        public bool Clear(params int?[] indices)
        {
            // Clearing counts as a write and is refused in the same way as SetValue.
            throw new InvalidOperationException("Array is write protected.");
        }

        public int GetLength(int dimension)
        {
            return OriginalArray.GetLength(dimension);
        }

        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            // Uses the original's own index handling, so a trailing null index reads text there as
            // well.
            return OriginalArray.GetValue(indicesWhereLastCanBeNull);
        }

        public T GetValue<T>(params int?[] indices)
        {
            return OriginalArray.GetValue<T>(indices);
        }

        public IEnumerable<T> GetValues<T>(int index)
        {
            return OriginalArray.GetValues<T>(index);
        }

        public T[] GetValueRange<T>(int[] indices)
        {
            return OriginalArray.GetValueRange<T>(indices);
        }

        public object GetValue(params int[] indices)
        {
            return OriginalArray.GetValue(indices);
        }

        public virtual void SetValue(object value, params int[] indices)
        {
            throw new InvalidOperationException("Array is write protected.");
        }

        public virtual void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            throw new InvalidOperationException("Array is write protected.");
        }

        public IVariableDeclaration Declaration => OriginalArray.Declaration;

        public IEnumerator GetEnumerator()
        {
            return OriginalArray.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            OriginalArray.CopyTo(array, index);
        }

        public int Count => OriginalArray.Count;

        public object SyncRoot => OriginalArray.SyncRoot;

        public bool IsSynchronized => OriginalArray.IsSynchronized;

        public IArrayTransaction BeginEdit()
        {
            throw new InvalidOperationException("Array is write protected.");
        }

        public IArrayTransaction BeginEdit(string description)
        {
            throw new InvalidOperationException("Array is write protected.");
        }

        /// <summary>
        /// Unlike the other members, this tolerates a null original and then returns null.
        /// </summary>
        public Array GetClrArray() => OriginalArray?.GetClrArray();

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        protected virtual void OnValueChanged(ArrayChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ValueChanging"/> event.
        /// </summary>
        protected virtual void OnValueChanging(ArrayChangingEventArgs e)
        {
            ValueChanging?.Invoke(this, e);
        }
    }
}
