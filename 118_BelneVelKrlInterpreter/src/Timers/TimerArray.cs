/*
 * Exposes the timers held by a TimerManager as a one-dimensional, 1-based array, so the
 * interpreter's memory layer can read and write them like any other array variable. Reads and
 * writes go to the manager by index. Writes first raise ValueChanging with a change description
 * that listeners may cancel, then execute it and raise ValueChanged. Edit transactions, clearing,
 * copying and range reads throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Timers
{
    internal class TimerArray : IArray
    {
        public TimerArray(TimerManager manager, int length, IVariableDeclaration variableDeclaration)
        {
            this.Manager = manager;
            this.Length = length;
            this.SyncRoot = new object();
            this.Count = length;
            this.Declaration = variableDeclaration;
        }

        public event EventHandler<ArrayChangedEventArgs> ValueChanged;

        public event EventHandler<ArrayChangingEventArgs> ValueChanging;

        public IEnumerator GetEnumerator()
        {
            // KRL indices are 1-based, so enumeration runs from 1 to Length inclusive.
            for (var index = 1; index <= this.Length; index++)
            {
                yield return this.GetValue(index);
            }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count { get; }

        public bool IsSynchronized => false;

        public object SyncRoot { get; }

        public IVariableDeclaration Declaration { get; }

        public int Length { get; }

        public int Rank => 1;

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
            // There is only one dimension, so every dimension reports Length.
            return this.Length;
        }

        public T GetValue<T>(params int?[] indices)
        {
            // Converts the manager's timer value with Convert.ChangeType, so T must be a type that
            // value can be converted to.
            return (T)Convert.ChangeType(this.GetValue(indices), typeof(T));
        }

        public object GetValue(params int[] indices)
        {
            // Exactly one index in 1..Length is accepted; e.g. with Length 4, an index of 0 or 5
            // throws InvalidFieldIndex.
            if (indices.Length != 1 || indices[0] < 1 || indices[0] > this.Length)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            var krlIndex = indices[0];
            return this.Manager.GetTimer(krlIndex);
        }

        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            if (indicesWhereLastCanBeNull.Length != 1)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            // A null index becomes 0, which the int overload then rejects as out of range.
            return this.GetValue(indicesWhereLastCanBeNull[0].GetValueOrDefault(0));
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
            if (indices.Length != 1 || indices[0] < 1 || indices[0] > this.Length)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            var krlIndex = indices[0];
            // The old value is read before the write so the change reports both values, and the
            // new value is converted to int before any event is raised.
            var oldValue = this.GetValue(krlIndex);
            var newValue = KrlConvert.ChangeType<int>(value);

            // The lambda performs the actual write only when the change is executed, so a
            // cancelled ValueChanging leaves the timer untouched.
            var change = new ChangeDescription(oldValue, value, new[] { krlIndex },
                arg =>
                {
                    this.Manager.SetTimer(krlIndex, newValue);
                    return new ChangeInfo(oldValue, newValue, new[] { krlIndex });
                });
            var args = new ArrayChangingEventArgs(new[] { change });
            this.ValueChanging?.Invoke(this, args);
            // If a listener sets Cancel, the write is skipped and no ValueChanged is raised.
            if (args.Cancel)
            {
                return;
            }

            var changedArgs = ArrayChangedEventArgs.CreateEmpty();
            changedArgs = changedArgs.AddChange(change.Execute(null));
            this.ValueChanged?.Invoke(this, changedArgs);
        }

        public void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            if (indicesWhereLastCanBeNull.Length != 1)
            {
                throw new MemoryException(InterpreterError.InvalidFieldIndex);
            }

            this.SetValue(value, indicesWhereLastCanBeNull[0].GetValueOrDefault(0));
        }

        public Array GetClrArray()
        {
            var values = new int?[this.Length];
            for (var index = 1; index <= this.Length; index++)
            {
                // Slot index - 1 holds timer index because the CLR array is 0-based; every slot is
                // filled and none is left null.
                values[index - 1] = this.GetValue<int>(index);
            }

            return values;
        }

        public TimerManager Manager { get; }

        /// <summary>
        /// Raises ValueChanged for a change made outside SetValue, with no ValueChanging before it,
        /// so the change cannot be cancelled.
        /// </summary>
        public void RaiseChanged(int krlIndex, int oldValue, int newValue)
        {
            this.ValueChanged?.Invoke(this, new ArrayChangedEventArgs(new ChangeInfo(oldValue, newValue, new[] { krlIndex })));
        }
    }
}
