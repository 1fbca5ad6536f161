/*
 * Wraps another array as a view tied to a fixed set of indices. Size, rank, declaration, copying,
 * range reads and edit transactions are forwarded to the wrapped array. Reads go through Original,
 * while writing and clearing through this view throw NotSupportedException. Enumeration depends on
 * rank: a one-dimensional original is enumerated whole, and a multi-dimensional one yields only
 * the single element addressed by Indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Contracts = BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class ArrayReference : IArray
    {
        public ArrayReference(IArray original, int?[] indices)
        {
            Original = original ?? throw new ArgumentNullException(nameof(original));
            Indices = indices ?? throw new ArgumentNullException(nameof(indices));
        }

        public event EventHandler<ArrayChangedEventArgs> ValueChanged;

        public event EventHandler<ArrayChangingEventArgs> ValueChanging;

        public IEnumerator GetEnumerator()
        {
            if (Original.Rank == 1)
            {
                foreach (var item in Original)
                {
                    yield return item;
                }
            }
            else
            {
                // A null index is replaced by 1 before the lookup, so Indices {2, null} reads
                // element [2, 1] of the original.
                yield return Original.GetValue(Indices.Select(x => x.GetValueOrDefault(1)).ToArray());
            }
        }

        public void CopyTo(Array array, int index)
        {
            Original.CopyTo(array, index);
        }

        public Contracts.IVariableDeclaration Declaration => Original.Declaration;

        public int Length => Original.Length;

        public int Rank => Original.Rank;

        public IArray Original { get; }

        public int?[] Indices { get; }

        public IArrayTransaction BeginEdit()
        {
            // The edit is labelled with the declaration's identifier name. The explicit cast
            // throws if the declaration is not an identifier declaration, and a null declaration
            // gives a null description.
            return Original.BeginEdit(((Contracts.IIdentifierDeclaration) Declaration)?.Identifier?.Name);
        }

        public IArrayTransaction BeginEdit(string description)
        {
            return Original.BeginEdit(description);
        }

        public bool Clear(params int?[] indices)
        {
            throw new NotSupportedException();
        }

        public int GetLength(int dimension)
        {
            return Original.GetLength(dimension);
        }

        public T GetValue<T>(params int?[] indices)
        {
            return (T)(object)Original.GetValue<string>(Indices);
        }

        public object GetValue(params int[] indices)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This overload forwards the caller's indices, not the stored Indices, while the int[]
        /// overload is refused.
        /// </summary>
        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            return Original.GetValue(indicesWhereLastCanBeNull);
        }

        public IEnumerable<T> GetValues<T>(int index)
        {
            return Original.GetValues<T>(index);
        }

        public T[] GetValueRange<T>(int[] indices)
        {
            return Original.GetValueRange<T>(indices);
        }

        public void SetValue(object value, params int[] indices)
        {
            throw new NotSupportedException();
        }

        public void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            throw new NotSupportedException();
        }

        public Array GetClrArray()
        {
            return Original.GetClrArray();
        }
        
        public int Count => Original.Count;

        public object SyncRoot => Original.SyncRoot;

        public bool IsSynchronized => Original.IsSynchronized;
    }
}
