/*
 * Exposes the stop state of each KRL timer as a one-dimensional boolean array, where true means
 * stopped and a timer with no entry reads as stopped. Reads go straight to the owning
 * TimerManager. A write is wrapped in a ChangeDescription and offered to ValueChanging
 * subscribers, who may cancel it; otherwise it is executed against the manager and announced
 * through ValueChanged. Indices are 1-based and limited to the length fixed at construction.
 */
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Timers
{
    internal class TimerStopArray : IArray
    {
        #region Constructors

        public TimerStopArray(
            TimerManager manager,
            int length,
            IVariableDeclaration variableDeclaration)
        {
            Manager = manager;
            Length = length;
            SyncRoot = new object();
            // Count always equals Length; the size does not change after construction.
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
            // Yields stop states for KRL indices 1 to Length, each queried from the manager when
            // reached.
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
            // Convert.ChangeType turns the boxed bool into T.
            return (T)Convert.ChangeType(GetValue(indices), typeof(T));
        }

        public object GetValue(params int[] indices)
        {
            // Exactly one index within 1 to Length is accepted; otherwise InvalidFieldIndex is
            // thrown.
            if (indices.Length != 1 || indices[0] < 1 || indices[0] > Length)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            int krlIndex = indices[0];
            return Manager.GetTimerStop(krlIndex);
        }

        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            if (indicesWhereLastCanBeNull.Length != 1)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            // A null index becomes 0 and fails the range check.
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

            // indices[0] is krlIndex
            int krlIndex = indices[0];

            // The old value is read before conversion, so if KrlConvert throws, no event is raised
            // and the timer is unchanged.
            object oldValue = GetValue(krlIndex);
            bool newValue = KrlConvert.ChangeType<bool>(value);

            // The description records the raw value, while the deferred action and its ChangeInfo
            // use the converted bool; nothing is applied until Execute runs.
            var changeDescription = new ChangeDescription(
                oldValue,
                value,
                new[] { krlIndex },
                arg =>
                {
                    Manager.SetTimerStop(krlIndex, newValue);
                    return new ChangeInfo(oldValue, newValue, new[] { krlIndex });
                });

            var changingEventArgs = new ArrayChangingEventArgs(
                new[] { changeDescription });

            // Subscribers see the pending change first and can set Cancel to drop it.
            ValueChanging?.Invoke(this, changingEventArgs);

            if (changingEventArgs.Cancel)
            {
                return;
            }

            var changedEventArgs = ArrayChangedEventArgs.CreateEmpty();
            // Execute calls SetTimerStop, which may raise TimerChanged before ValueChanged fires
            // here. A repeated start or stop still produces a ValueChanged whose old and new
            // values are equal.
            changedEventArgs = changedEventArgs.AddChange(changeDescription.Execute(null));

            ValueChanged?.Invoke(this, changedEventArgs);
        }

        public void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            if (indicesWhereLastCanBeNull.Length != 1)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            // A null index maps to 0 and is rejected by the range check.
            SetValue(value, indicesWhereLastCanBeNull[0] ?? default(int));
        }

        public Array GetClrArray()
        {
            // KRL element j is stored in slot j - 1 of the 0-based result.
            var result = new bool?[Length];
            for (int j = 1; j <= Length; j++)
            {
                result[j - 1] = GetValue<bool>(j);
            }

            return result;
        }

        public TimerManager Manager { get; }

        #endregion IArray
    }
}
