/*
 * Exposes timer flags as a one-dimensional KRL array whose element i is true while timer i holds a
 * value above zero. It stores no values: each read asks the owning TimerManager. The manager calls
 * RaiseChanged when a flag flips, either during SetTimer or during its periodic poll. Indices are
 * 1-based and checked against the length fixed at construction. Transactions, copying, clearing
 * and range reads throw NotSupportedException.
 */
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Timers
{
    internal class TimerFlagArray : IArray
    {
        #region Constructors

        public TimerFlagArray(
            TimerManager manager,
            int length,
            IVariableDeclaration variableDeclaration)
        {
            Manager = manager;
            Length = length;
            SyncRoot = new object();
            // Count always equals Length; the manager takes the size from the first index of the
            // identifier on first request.
            Count = length;
            Declaration = variableDeclaration;
        }

        #endregion Constructors

        #region Events

        public event EventHandler<ArrayChangedEventArgs> ValueChanged;

        public event EventHandler<ArrayChangingEventArgs> ValueChanging;

        #endregion Events

        #region IEnumerable and ICollection

        public IEnumerator GetEnumerator()
        {
            // Walks KRL indices 1 to Length and queries the manager for each element, so every
            // value reflects the moment it is read.
            for (int i = 1; i <= Length; i++)
            {
                yield return GetValue(i);
            }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count { get; }

        public bool IsSynchronized => false;

        public object SyncRoot { get; }

        #endregion IEnumerable and ICollection

        #region IArray

        public IVariableDeclaration Declaration { get; }

        public int Length { get; }

        public int Rank => 1; // only 1D array

        public IArrayTransaction BeginEdit()
        {
            throw new NotSupportedException();
        }

        public IArrayTransaction BeginEdit(string description)
        {
            throw new NotSupportedException();
        }

        public bool Clear(params int?[] indices)
        {
            throw new NotSupportedException();
        }

        public int GetLength(int dimension)
        {
            return Length;
        }

        public T GetValue<T>(params int?[] indices)
        {
            // Convert.ChangeType turns the boxed bool into T, so T must be a type that a bool
            // converts to.
            return (T)Convert.ChangeType(GetValue(indices), typeof(T));
        }

        public object GetValue(params int[] indices)
        {
            // Only a single index within 1 to Length is accepted; anything else raises
            // InvalidFieldIndex.
            if (indices.Length != 1 || indices[0] < 1 || indices[0] > Length)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            int krlIndex = indices[0];
            return Manager.GetTimerFlag(krlIndex);
        }

        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            if (indicesWhereLastCanBeNull.Length != 1)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            // A null index becomes 0, which fails the range check and throws InvalidFieldIndex.
            return GetValue(indicesWhereLastCanBeNull[0] ?? default(int));
        }

        public IEnumerable<T> GetValues<T>(int index)
        {
            throw new NotSupportedException();
        }

        public T[] GetValueRange<T>(int[] indices)
        {
            throw new NotSupportedException();
        }

        public void SetValue(object value, params int[] indices)
        {
            if (indices.Length != 1 || indices[0] < 1 || indices[0] > Length)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }
        }

        public void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            if (indicesWhereLastCanBeNull.Length != 1)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            SetValue(value, indicesWhereLastCanBeNull[0] ?? default(int));
        }

        public Array GetClrArray()
        {
            // The CLR array is 0-based, so KRL element j goes to slot j - 1.
            var result = new bool?[Length];
            for (int j = 1; j <= Length; j++)
            {
                result[j - 1] = GetValue<bool>(j);
            }

            return result;
        }

        public TimerManager Manager { get; }

        public void RaiseChanged(int krlIndex, bool oldFlag, bool newFlag)
        {
            // The change info carries the single KRL index; this array keeps no previous value, so
            // the caller supplies both flags.
            ValueChanged?.Invoke(
                this,
                new ArrayChangedEventArgs(new ChangeInfo(oldFlag, newFlag, new[] { krlIndex })));
        }

        public void RaiseChanging(ArrayChangingEventArgs e)
        {
            // Lets the manager forward a ValueChanging notification to this array's subscribers.
            ValueChanging?.Invoke(this, e);
        }

        #endregion IArray
    }
}
