/*
 * Presents a boolean I/O array as a read-only array of character digits. Reads go to the wrapped
 * array as booleans, and ToCharValue turns each into '1' or '0', or into '5' or '4' when the first
 * index is in the system index list. Counts, lengths, events and enumeration pass straight
 * through, so enumeration and change notifications show raw booleans. Writes throw
 * NotSupportedException, and Clear just returns false.
 */
namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Krl2.Contracts;

    internal class IoSimArray : IArray
    {
        private readonly IArray ioArray;
        /// <summary>
        /// Indices whose values become '5' or '4' instead of '1' or '0'; every read runs a linear
        /// Contains over this array.
        /// </summary>
        private readonly int[] systemIos;

        public IoSimArray(IArray ioArray, IVariableDeclaration declaration, int[] systemIos)
        {
            this.ioArray = ioArray ?? throw new ArgumentNullException(nameof(ioArray));
            this.systemIos = systemIos ?? throw new ArgumentNullException(nameof(systemIos));
            this.Declaration = declaration;
        }

        /// <summary>
        /// Handlers are attached to the wrapped array itself, so the sender and event arguments
        /// they receive come from that array and carry unconverted values.
        /// </summary>
        public event EventHandler<ArrayChangedEventArgs> ValueChanged
        {
            add { ioArray.ValueChanged += value; }
            remove { ioArray.ValueChanged -= value; }
        }

        public event EventHandler<ArrayChangingEventArgs> ValueChanging
        {
            add { ioArray.ValueChanging += value; }
            remove { ioArray.ValueChanging -= value; }
        }

        public IEnumerator GetEnumerator()
        {
            return ioArray.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count => ioArray.Count;

        public bool IsSynchronized => ioArray.IsSynchronized;
        public object SyncRoot => ioArray.SyncRoot;
        public IVariableDeclaration Declaration { get; }

        public int Length => ioArray.Length;
        public int Rank => ioArray.Rank;

        public IArrayTransaction BeginEdit()
        {
            throw new NotSupportedException("The IoSimArray is readonly");
        }

        public IArrayTransaction BeginEdit(string description)
        {
            throw new NotSupportedException("The IoSimArray is readonly");
        }

        public bool Clear(params int?[] indices)
        {
            return false;
        }

        public int GetLength(int dimension)
        {
            return ioArray.GetLength(dimension);
        }

        public T GetValue<T>(params int?[] indices)
        {
            // The read is always done as bool, and the boxed char is then cast to T, so T must be
            // a type a boxed char converts to, such as char or object; otherwise the cast throws
            // InvalidCastException.
            var ioValue = ioArray.GetValue<bool>(indices);
            return (T)ToCharValue(ioValue, indices.FirstOrDefault());
        }

        public object GetValue(params int[] indices)
        {
            var ioValue = ioArray.GetValue(indices);
            // With this non-nullable overload, an empty index list yields 0 from FirstOrDefault,
            // which fails the index > 0 test and gives '1' or '0'.
            return ToCharValue((bool) ioValue, indices.FirstOrDefault());
        }

        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            // This overload converts the raw boolean to its character digit like the others.
            // A null index returns what the wrapped array gives for it, unconverted.
            var ioValue = ioArray.GetValue(indicesWhereLastCanBeNull);
            return ioValue is bool boolValue ? ToCharValue(boolValue, indicesWhereLastCanBeNull.FirstOrDefault()) : ioValue;
        }

        public IEnumerable<T> GetValues<T>(int index)
        {
            var ioValues = ioArray.GetValues<bool>(index);
            foreach (var ioValue in ioValues)
            {
                // Every value in the sequence is checked against the same index argument, not
                // against its own position.
                yield return (T)ToCharValue(ioValue, index);
            }
        }

        public T[] GetValueRange<T>(int[] indices)
        {
            var ioValues = ioArray.GetValueRange<bool>(indices);
            // Each value of a range uses its own index for the system check.
            return ioValues.Select((x, i) => (T) ToCharValue(x, indices[i])).ToArray();
        }

        public void SetValue(object value, params int[] indices)
        {
            throw new NotSupportedException("The IoSimArray is readonly");
        }

        public void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            throw new NotSupportedException("The IoSimArray is readonly");
        }

        public Array GetClrArray()
        {
            throw new NotSupportedException("There is no real array behind the IoSimArray array");
        }

        private object ToCharValue(bool ioValue, int? index)
        {
            // Example: index 140 holding true gives '5', since 140 is in both lists, while index 2
            // holding true gives '1'.
            if (index != null && index > 0 && systemIos.Contains(index.Value))
            {
                return ioValue ? '5' : '4';
            }

            return ioValue ? '1' : '0';
        }
    }
}
