/*
 * Stores a KRL array in a CLR array whose element type comes from the declared KRL type, and
 * converts the 1-based KRL indices to 0-based ones on every access. Writes become
 * ChangeDescription objects and pass through ProcessChange, which takes the writer lock.
 * ProcessChange applies a change at once, or collects it while a Transaction opened by BeginEdit
 * is current; Commit then applies the collected batch. Each applied batch raises one cancellable
 * ValueChanging before it and one ValueChanged after it. Structure elements are stored as clones
 * inside a StructureWrapper, which forwards their member changes. Char arrays also work as
 * strings: an index list whose last entry is null reads or writes a whole row as text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// Cells that were never written hold null and count as uninitialised, so reading one through
    /// GetValue throws IndexNotInitializedException.
    /// </summary>
    public class KrlArray : IArray, ICloneable, IDisposable
    {
        public KrlArray(params int[] lengths)
            : this(declaration: null, elementType: typeof(object), defaultValue: null, lengths: lengths)
        {
        }

        public KrlArray(Type elementType, params int[] lengths)
            : this(declaration: null, elementType: elementType, defaultValue: null, lengths: lengths)
        {
        }

        /// <summary>
        /// The element type comes from ComputeElementType, so only an ArrayOf a base type gets a
        /// typed CLR array; any other type gives an untyped object array.
        /// </summary>
        public KrlArray(IKrlDataType dataType, params int[] lengths)
            : this(declaration: null, elementType: ComputeElementType(dataType), defaultValue: null, lengths: lengths)
        {
        }

        public KrlArray(IVariableDeclaration declaration, params int[] lengths)
            : this(declaration: declaration, elementType: ComputeElementType(declaration), defaultValue: null, lengths: lengths)
        {
        }
        /// <summary>
        /// Lengths are element counts per dimension, as for Array.CreateInstance; e.g. lengths {3,
        /// 80} give a 3 x 80 array that KRL addresses as [1..3, 1..80].
        /// </summary>
        public KrlArray(
            IVariableDeclaration declaration, Type elementType, object defaultValue, params int[] lengths)
        {
            if (lengths == null) throw new ArgumentNullException("lengths");

            Declaration = declaration;
            ElementType = elementType ?? throw new ArgumentNullException("elementType");
            Array = System.Array.CreateInstance(ElementType, lengths);

            // Without a default every cell stays null. With one, SetDefaultValues writes straight
            // into the backing array, with no events and no lock.
            if (defaultValue != null) SetDefaultValues(defaultValue, lengths);
        }
        public KrlArray(IVariableDeclaration declaration, object defaultValue, params int[] lengths)
            : this(declaration: declaration, elementType: ComputeElementType(declaration), defaultValue: defaultValue, lengths: lengths)
        {
        }

        /// <summary>
        /// Raised once per applied batch, and also by Clear and by each member change inside a
        /// stored structure.
        /// </summary>
        public event EventHandler<ArrayChangedEventArgs> ValueChanged;

        /// <summary>
        /// Handlers can set Cancel to stop the whole batch before any cell is written.
        /// </summary>
        public event EventHandler<ArrayChangingEventArgs> ValueChanging;

        public int Length { get { return Array.Length; } }

        public int Rank { get { return Array.Rank; } }

        /// <summary>
        /// Writes straight into the backing array rather than through ProcessChange, so an open
        /// transaction does not collect these writes; both events carry empty change lists.
        /// </summary>
        public bool Clear(params int?[] indices)
        {
            var tempChangingArgs = new ArrayChangingEventArgs(System.Array.Empty<IChangeDescription>());
            ValueChanging?.Invoke(this, tempChangingArgs);
            if (tempChangingArgs.Cancel)
            {
                // Cancel.
                return false;
            }

            // No indices, or a null first index, empties the whole array.
            if (indices == null || indices.Length == 0 || !indices[0].HasValue) System.Array.Clear(Array, 0, Array.Length);
            else
            {
                // Otherwise indices[0] picks a row: with two indices this is the length of
                // dimension 1, and every cell of that row is set to null; e.g. Clear(2, null)
                // empties KRL row 2.
                var length = Array.GetLength(indices.Length - 1);
                for (var i = 0; i < length; ++i)
                {
                    // Krl array starts with index 1, but our array starts with zero.
                    Array.SetValue(null, indices[0].Value - 1, i);
                }
            }

            var args = new ArrayChangedEventArgs(new List<ChangeInfo>());
            ValueChanged?.Invoke(this, args);
            return true;
        }

        /// <summary>
        /// dimension is 1-based, so GetLength(1) gives the length of the first dimension.
        /// </summary>
        public int GetLength(int dimension)
        {
            // Krl dimension starts with index 1, but our array starts with zero.
            return Array.GetLength(dimension - 1);
        }

        /// <summary>
        /// A full index list reads one cell; a trailing null reads the selected row, or the whole
        /// array, as a string.
        /// </summary>
        public object GetValue(params int?[] indicesWhereLastCanBeNull)
        {
            if (TryGetNormalIndices(indicesWhereLastCanBeNull, out var indices))
            {
                return GetValue(indices);
            }
            return GetStringValue(indicesWhereLastCanBeNull);
        }

        public object GetValue(params int[] indices)
        {
            // KRL indices [2, 5] read CLR cell [1, 4]. An out-of-range index becomes a
            // MemoryException with InvalidFieldIndex.
            var zeroBased = ConvertKrlToZeroBasedIndices(indices);
            var value = GetPlainArrayValue(zeroBased);

            if (value == null)
            {
                throw new IndexNotInitializedException(indices);
            }
            // A structure cell returns the stored clone rather than its wrapper, so changes made
            // to the returned object affect the cell itself.
            return Unwrap(value);
        }

        public T GetValue<T>(params int?[] indices)
        {
            // Asking for IArray returns this array when every index is null; otherwise it returns
            // an ArrayReference onto the indexed part.
            if (typeof(T) == typeof(IArray))
            {
                var allNull = indices.All(i => !i.HasValue);
                if (allNull) return (T)(object)this;

                return (T)(object)new ArrayReference(this, indices);
            }
            if (typeof(T) == typeof(string))
            {
                if (ElementType == null
                    || ElementType == typeof(char?)
                    || ElementType == typeof(char)
                    || ElementType == typeof(object))
                {
                    return (T)(object)GetStringValue(indices);
                }
                throw new NotSupportedException("Only arrays of with element type char can be converted to a string.");
            }
            // Other types read through the int?[] overload and then convert with KrlConvert, so a
            // trailing null converts the row's text.
            return KrlConvert.ChangeType<T>(GetValue(indices));
        }

        /// <summary>
        /// Reads 1-based row index of a two-dimensional array and yields its non-null cells in
        /// order, skipping uninitialised ones.
        /// </summary>
        public IEnumerable<T> GetValues<T>(int index)
        {
            for (var i = 0; i < Array.GetLength(1); ++i)
            {
                var x = Array.GetValue(index - 1, i);
                if (x != null)
                yield return (T)Unwrap(x);
            }
        }

        public T[] GetValueRange<T>(int[] indices)
        {
            if (Rank > 1)
            {
                throw new NotSupportedException("GetValueRange is only supported for one dimensional arrays");
            }

            var values = new T[indices.Length];

            try
            {
                // One reader lock spans all the reads, so no batch applied under the writer lock
                // can land between them. AcquireReaderLock throws if the lock is not granted
                // within 30 seconds.
                changingLock.AcquireReaderLock(30000);
                for (var i = 0; i < indices.Length; ++i)
                {
                    // Each int becomes a one-element int?[], so every entry is a 1-based position.
                    values[i] = GetValue<T>(indices[i]);
                }
            }
            finally
            {
                changingLock.ReleaseReaderLock();
            }

            return values;
        }

        public virtual void SetValue(object value, params int[] indices)
        {
            var zeroBased = ConvertKrlToZeroBasedIndices(indices);
            // The old value is read unwrapped so that it can be compared with, and reported as,
            // the same kind of value the caller passes.
            var oldValue = Unwrap(GetPlainArrayValue(zeroBased));

            // Writing an equal value does nothing: no change description is made and no events are
            // raised.
            if (object.Equals(oldValue, value))
            {
                return;
            }

            // The caller's structure is never stored itself: an empty cell gets a wrapped clone,
            // and a filled cell has its content exchanged.
            if (value is IStructure valueAsStructure)
            {
                SetStructureValue((IStructure)oldValue, valueAsStructure, zeroBased, indices);
                return;
            }

            SetPlainValue(oldValue, value, zeroBased, indices);
        }

        public virtual void SetValue(object value, params int?[] indicesWhereLastCanBeNull)
        {
            if (TryGetNormalIndices(indicesWhereLastCanBeNull, out var indices))
            {
                SetValue(value, indices);
                return;
            }
            // A trailing null index means the value is text, or another enumerable, spread along
            // the last dimension.
            SetStringValue(value, indicesWhereLastCanBeNull, indices);
        }

        public IVariableDeclaration Declaration { get; }

        /// <summary>
        /// Yields every cell in row-major order with structures unwrapped; null cells are yielded
        /// too.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (var item in Array)
            {
                yield return Unwrap(item);
            }
        }

        /// <summary>
        /// Unlike enumeration, this copies the stored cells as they are, without unwrapping
        /// structures.
        /// </summary>
        public void CopyTo(System.Array array, int index)
        {
            Array.CopyTo(array, index);
        }

        public int Count { get { return Array.Length; } }

        public object SyncRoot { get { return Array.SyncRoot; } }

        public bool IsSynchronized { get { return Array.IsSynchronized; } }

        public IArrayTransaction BeginEdit()
        {
            return BeginEdit("NoDescription");
        }

        /// <summary>
        /// Takes the writer lock and holds it until the returned transaction is committed,
        /// cancelled or disposed. The same thread may nest calls because ReaderWriterLock writer
        /// locks are reentrant; each nested transaction keeps a link to its parent.
        /// </summary>
        public IArrayTransaction BeginEdit(string description)
        {
            changingLock.AcquireWriterLock(30000);
            currentTransaction = new Transaction(description, this, currentTransaction);
            return currentTransaction;
        }

        /// <summary>
        /// Returns the backing array itself, so writes made to it skip events, transactions and
        /// locking.
        /// </summary>
        public System.Array GetClrArray()
        {
            return Array;
        }

        /// <summary>
        /// E.g. KRL {1, 3} becomes {0, 2}; there is no bounds check here, and reads report bad
        /// indices in GetPlainArrayValue.
        /// </summary>
        private static int[] ConvertKrlToZeroBasedIndices(int[] oneBasedKrlIndices)
        {
            var zeroBased = new int[oneBasedKrlIndices.Length];
            for (var i = 0; i < oneBasedKrlIndices.Length; ++i)
            {
                zeroBased[i] = oneBasedKrlIndices[i] - 1;
            }
            return zeroBased;
        }

        private static int[] ConvertZeroBasedToKrlIndices(int[] zeroBasedIndices)
        {
            int[] krlIndices = new int[zeroBasedIndices.Length];
            for (var i = 0; i < zeroBasedIndices.Length; ++i)
            {
                krlIndices[i] = zeroBasedIndices[i] + 1;
            }
            return krlIndices;
        }

        private static Type ComputeElementType(IVariableDeclaration declaration)
        {
            return ComputeElementType(declaration?.Type);
        }

        private static Type ComputeElementType(IKrlDataType type)
        {
            // A missing or unknown type, or anything other than an ArrayOf a base type, gives an
            // untyped array.
            if (type == null || type.IsUnknown()) return typeof(object);

            if (type is ArrayOf arrayOfType && arrayOfType.ElementType is IKrlBaseDataType baseType)
            {
                switch (baseType.Type)
                {
                    case BaseTypeEnum.Integer:
                    case BaseTypeEnum.UNSIGNED_INTEGER: return typeof(object);
                    case BaseTypeEnum.Bool: return typeof(bool?);
                    case BaseTypeEnum.Char: return typeof(char?);
                    case BaseTypeEnum.INTEGER: return typeof(int?);
                    case BaseTypeEnum.Real: return typeof(double?);
                    case BaseTypeEnum.String: return typeof(string);
                    // These structure types get StructureWrapper cells, so a write of a whole
                    // value can be told apart from a write to a member.
                    case BaseTypeEnum.Frame:
                    case BaseTypeEnum.ASYNCHRONOUS_PATH_FILE:
                    case BaseTypeEnum.BASE_DATA:
                    case BaseTypeEnum.ENTRY_TYPE:
                    case BaseTypeEnum.E6Axis:
                    case BaseTypeEnum.E6Pos:
                    case BaseTypeEnum.KRLMSG_T:
                    case BaseTypeEnum.LOAD: return typeof(StructureWrapper);
                    default: return typeof(object);
                }
            }
            return typeof(object);
        }

        /// <summary>
        /// Splits a flat row-major position into 0-based indices, with the last dimension varying
        /// fastest; e.g. index 5 with sizes {2, 3} gives 5 % 3 = 2, then 1 % 2 = 1, so {1, 2}.
        /// </summary>
        private static int[] SingleIndexToMulti(int index, int[] dimensionSizes)
        {
            var indices = new int[dimensionSizes.Length];
            for (int i = dimensionSizes.Length - 1; i >= 0; i--)
            {
                indices[i] = index % dimensionSizes[i];
                index /= dimensionSizes[i];
            }
            return indices;
        }

        /// <summary>
        /// Returns true with every value copied when no entry is null, and false when only the last
        /// entry is null; a null anywhere else throws. E.g. {2, null} gives false and leaves
        /// indices as {2, 0}, while {null, 3} throws.
        /// </summary>
        private static bool TryGetNormalIndices(int?[] indicesWhereLastCanBeNull, out int[] indices)
        {
            indices = new int[indicesWhereLastCanBeNull.Length];
            for (var i = 0; i < indicesWhereLastCanBeNull.Length; ++i)
            {
                var item = indicesWhereLastCanBeNull[i];
                if (!item.HasValue)
                {
                    if (i != indices.Length - 1)
                    {
                        throw new ArgumentOutOfRangeException("indicesWhereLastCanBeNull", "Only the last index can be null.");
                    }
                    return false;
                }
                indices[i] = item.Value;
            }
            return true;
        }

        private static object Unwrap(object value)
        {
            if (value is StructureWrapper wrapper)
            {
                return wrapper.Structure;
            }
            return value;
        }

        private void SetStructureValue(IStructure currentValue, IStructure value, int[] internalIndices, int[] indices)
        {
            // An empty cell gets a wrapped clone of value that is subscribed for member changes,
            // so the array keeps an instance of its own.
            if (currentValue == null)
            {
                var wrapper = CloneWrapAndRegisterStructureValue(value, indices);

                // The lambda runs only when the change is executed, so inside a transaction
                // nothing is written before Commit.
                var change = new ChangeDescription(null, value, indices, array =>
                {
                    array.SetValue(wrapper, internalIndices);
                    return new ChangeInfo(null, value, indices);
                });
                ProcessChange(change);
            }
            else
            {
                // A filled cell keeps its wrapper and subscription and only its content is
                // exchanged; a clone of the old content is kept for the change report.
                var copiedOldStructure = currentValue.Clone();
                var change = new ChangeDescription(copiedOldStructure, value, indices, _ =>
                {
                    Structure.ExchangeStructureContent(currentValue, value);
                    return new ChangeInfo(copiedOldStructure, currentValue, indices);
                });
                ProcessChange(change);
            }
        }

        private void SetPlainValue(object oldValue, object value, int[] internalIndices, int[] indices)
        {
            var change = new ChangeDescription(oldValue, value, indices, array =>
            {
                array.SetValue(value, internalIndices);
                return new ChangeInfo(oldValue, value, indices);
            });
            ProcessChange(change);
        }

        private void ProcessChange(ChangeDescription changeDescription)
        {
            // When begin edit is called or ExecuteChange is called, writer lock is acquired.
            // This method can be called by begin edit (!= null) which already acquired the writer lock or
            // by other calls which require to acquire the lock.
            // ExecuteChange is executed within the lock.
            changingLock.AcquireWriterLock(30000);
            try
            {
                if (currentTransaction != null)
                {
                    // Lock remains while within transaction.
                    currentTransaction.AddChange(changeDescription);
                    // Change description is collected and will be executed in batch on .Commit,
                    // or just dropped on call to .Dispose() or .Cancel();
                    return;
                }

                // Outside a transaction a single change is applied at once, with its own
                // ValueChanging/ValueChanged pair.
                ExecuteChanges(new[] { changeDescription });
            }
            finally
            {
                // Inside a transaction this only undoes this call's extra writer-lock count; the
                // lock taken by BeginEdit stays held.
                changingLock.ReleaseWriterLock();
            }
        }

        private object GetPlainArrayValue(int[] zeroBased)
        {
            try
            {
                return Array.GetValue(zeroBased);
            }
            catch (IndexOutOfRangeException exception)
            {
                // Only out-of-range indices are translated here; a wrong number of indices
                // surfaces as the ArgumentException thrown by Array.GetValue.
                throw new MemoryException(InterpreterError.InvalidFieldIndex, exception);
            }
        }

        private void SetDefaultValues(object defaultValue, int[] lengths)
        {
            // Product of all lengths; e.g. {3, 80} gives 240 cells, and any zero length gives
            // none.
            var allLength = lengths.Aggregate(1, (x, result) => x * result);
            var defaultIsStructure = defaultValue as IStructure;
            for (int i = 0; i < allLength; ++i)
            {
                var zeroBasedIndex = SingleIndexToMulti(i, lengths);
                if (defaultIsStructure != null)
                {
                    // Every cell gets its own clone of a structure default, registered under that
                    // cell's KRL indices.
                    Array.SetValue(CloneWrapAndRegisterStructureValue(defaultIsStructure, ConvertZeroBasedToKrlIndices(zeroBasedIndex)), zeroBasedIndex);
                }
                else
                {
                    // A default that is not a structure is stored as the same object in every
                    // cell.
                    Array.SetValue(defaultValue, zeroBasedIndex);
                }
            }
        }

        private StructureWrapper CloneWrapAndRegisterStructureValue(IStructure structure, int[] krlIndices)
        {
            // The wrapper keeps the clone together with the KRL indices it reports in
            // ValueChanged, and the array subscribes OnValueChanged to it.
            var wrapper = new StructureWrapper((IStructure)structure.Clone(), krlIndices);
            wrapper.ValueChanged += OnValueChanged;
            return wrapper;
        }

        public string GetStringValue(params int?[] indices)
        {
            // The number of indices must equal Rank; passing no indices at all is accepted only
            // for one-dimensional arrays.
            EnsureCorrectIndexSize(indices);

            // if all indices are set get the single character representation
            if (indices != null && indices.Length > 0 && indices.All(i => i.HasValue)) return GetValue(indices).ToString();

            // if no index is set build the string representation of the whole array
            if (indices == null || indices.Length == 0 || !indices[0].HasValue) return GetString();

            // if last index is not set build string representation of this dimension
            if (indices.Length > 2)
            {
                if (indices.Last() == null)
                {
                    if (indices.Take(indices.Length - 1).All(i => i.HasValue))
                    {
                        return GetString(indices);
                    }
                }
            }

            // if intermediate indices are not set throw exception
            if (indices.Length > 2) throw new NotSupportedException();

            // use get values which returns the characters of the given dimension and join it together.
            return string.Join(string.Empty, GetValues<char>(indices[0].Value));
        }

        private void SetStringValue(object value, int?[] indicesWhereLastCanBeNull, int[] indices)
        {
            if (value == null)
            {
                // A null value clears the target row or the whole array and writes nothing else.
                Clear(indicesWhereLastCanBeNull);
                return;
            }
            if (value is IArrayPointer)
            {
                // A pointer source clears the target first; its elements are then written one by
                // one.
                Clear(indicesWhereLastCanBeNull);
            }
            if (!(value is IEnumerable enumerableValue)) throw new ArgumentException("value");

            // Lock the array for just this thread. No further notifications are sent while executing the string change.
            // Begin edit is used to ensure that in the cases of string the SetValue call inside is executed in a event free operation.
            // We collect the changes and execute it afterwards at once.
            using (var transaction = BeginEdit("SetStringValue"))
            {
                // KRL position that replaces the null index, starting at 1.
                int i = 1;
                // Only iterate over the values of the string.
                foreach (var item in enumerableValue)
                {
                    // Text longer than the last dimension throws before Commit; disposing the
                    // transaction then drops the character writes collected so far.
                    if (i > GetLength(indices.Length)) throw new StringToLongException(string.Join(string.Empty, enumerableValue), GetLength(indicesWhereLastCanBeNull.Length));
                    // A null element ends the text early.
                    if (item == null) break;
                    // E.g. indices {2, null} with i = 3 give {2, 3}, the third character of row 2.
                    indices = indicesWhereLastCanBeNull.Select(x => x ?? i).ToArray();
                    SetValue(item, indices);
                    ++i;
                }
                // When this is the outermost transaction, all character writes are applied as one
                // batch with a single ValueChanging and a single ValueChanged.
                transaction.Commit();
            }
        }

        private void EnsureCorrectIndexSize(int?[] indices)
        {
            var indicesLength = indices == null || indices.Length == 0 ? 1 : indices.Length;
            if (Rank != indicesLength)
            {
                throw new ArgumentOutOfRangeException("indices");
            }
        }

        /// <summary>
        /// Concatenates every non-null cell of the whole array in row-major order.
        /// </summary>
        private string GetString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            foreach (var item in this)
            {
                if (item != null) stringBuilder.Append(item);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Fixes every index but the last (converted from KRL to 0-based) and concatenates the
        /// non-null cells along the last dimension.
        /// </summary>
        private string GetString(int?[] indicesWithLastNull)
        {
            var zeroBased = new int[indicesWithLastNull.Length];
            for (int i = 0; i < indicesWithLastNull.Length - 1; i++)
            {
                zeroBased[i] = (indicesWithLastNull[i] ?? 1) - 1;
            }
            var stringBuilder = new System.Text.StringBuilder();
            for (var i = 0; i < Array.GetLength(Array.Rank - 1); ++i)
            {
                zeroBased[zeroBased.Length - 1] = i;
                var item = Array.GetValue(zeroBased);
                if (item != null) stringBuilder.Append(item);
            }
            return stringBuilder.ToString();
        }

        private void ExecuteChanges(IReadOnlyList<ChangeDescription> changeDescriptions)
        {
            var tempChangingArgs = new ArrayChangingEventArgs(changeDescriptions);
            ValueChanging?.Invoke(this, tempChangingArgs);
            // A cancelled ValueChanging drops the whole batch: no cell is written and no
            // ValueChanged follows.
            if (tempChangingArgs.Cancel)
            {
                // Cancel.
                return;
            }

            var changeInfos = new List<ChangeInfo>(changeDescriptions.Count);

            // Changes are applied in the order they were collected, so a later write to the same
            // cell wins.
            foreach (var item in changeDescriptions)
            {
                var changeInfo = item.Execute(Array);
                changeInfos.Add(changeInfo);
            }

            var args = new ArrayChangedEventArgs(changeInfos);
            ValueChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Wraps a <see cref="IStructure"/> to indicate that the value is part of a <see cref="KrlArray"/>.
        /// Without this object we can not distinguish between a set full structure value and a set struct member
        /// inside arrays.
        /// </summary>
        private sealed class StructureWrapper : IStructurePointer
        {
            public StructureWrapper(IStructure structure, int[] krlIndices)
            {
                Structure = structure ?? throw new ArgumentNullException("structure");
                KrlIndices = krlIndices ?? throw new ArgumentNullException("krlIndices");

                // Forwards the stored structure's member changes as this wrapper's ValueChanged,
                // so the array can tell which cell changed.
                Structure.ValueChanged += RaiseValueChanged;
            }

            private void RaiseValueChanged(object sender, EventArgs e)
            {
                ValueChanged?.Invoke(this, e);
            }

            public event EventHandler ValueChanged;

            public IStructure OriginalStructure => Structure;

            public int[] KrlIndices { get; }

            internal IStructure Structure { get; }
        }

        /// <summary>
        /// Member changes inside a stored structure bypass ProcessChange. They raise ValueChanged
        /// at once, with no ValueChanging and without waiting for a transaction, and give the same
        /// structure as both old and new value.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            var wrapper = (StructureWrapper)sender;
            var args = new ArrayChangedEventArgs(new ChangeInfo(wrapper.Structure, wrapper.Structure, wrapper.KrlIndices));
            ValueChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Collects change descriptions while the owner's writer lock is held; nested transactions
        /// form a chain through parentTransaction.
        /// </summary>
        private sealed class Transaction : IArrayTransaction
        {
            private readonly string description;
            private readonly KrlArray owner;
            private readonly Transaction parentTransaction;
            private readonly List<ChangeDescription> changes;
            private bool disposed;

            public Transaction(string description, KrlArray owner, Transaction parentTransaction)
            {
                this.description = description;
                this.owner = owner;
                this.parentTransaction = parentTransaction;
                changes = new List<ChangeDescription>();
            }

            public void Dispose()
            {
                // The disposed flag makes sure repeated Dispose, Cancel or Commit calls release
                // the writer lock only once.
                if (disposed) return;
                disposed = true;
                // Restoring the parent makes it the current transaction for the writes that
                // follow.
                owner.currentTransaction = parentTransaction;
                owner.changingLock.ReleaseWriterLock();
            }

            public void Cancel()
            {
                Dispose();
            }

            public void Commit()
            {
                try
                {
                    // Only the outermost transaction applies changes; a nested one hands its list
                    // to its parent, so nothing is written before the outermost Commit.
                    if (parentTransaction == null)
                    {
                        owner.ExecuteChanges(changes);
                        return;
                    }
                    parentTransaction.changes.AddRange(changes);
                }
                finally
                {
                    // Runs even when a handler or a change throws, so the lock is still released.
                    Dispose();
                }
            }

            public void AddChange(ChangeDescription change)
            {
                changes.Add(change);
            }

            public override string ToString()
            {
                if (parentTransaction != null) return description + "->" + parentTransaction.description;
                return description;
            }
        }

        public Type ElementType { get; }

        /// <summary>
        /// The private setter lets Clone swap in the copied backing array.
        /// </summary>
        public Array Array { get; private set; }

        private bool disposed;
        /// <summary>
        /// Held by ProcessChange for each change, and by an open transaction until it ends.
        /// </summary>
        private readonly ReaderWriterLock changingLock = new ReaderWriterLock();
        /// <summary>
        /// Innermost open transaction; while it is non-null, ProcessChange collects changes instead
        /// of applying them.
        /// </summary>
        private Transaction currentTransaction;

        /// <summary>
        /// Copies content into array at flat 1-based positions. Null elements are skipped but still
        /// advance the position, so the other elements keep their places. Content longer than the
        /// target throws StringToLongException before anything is written.
        /// </summary>
        public static void ExchangeArrayContent(IArray array, object content)
        {
            if (content is IArray contentAsArray)
            {
                if (contentAsArray.Length > array.Length) throw new StringToLongException(contentAsArray.GetStringValue(), array.Length);

                var index = 1;
                foreach (var element in contentAsArray)
                {
                    if (element != null) array.SetValue(element, index);
                    ++index;
                }
            }
            else
            {
                throw new NotSupportedException($"The given type {content?.GetType()} is not supported.");
            }
        }

        public static KrlArray FromString(string stringValue)
        {
            // Sizes the array to exactly the length of the text.
            return FromString(stringValue.Length, stringValue);
        }

        public static KrlArray FromString(int length, string stringValue)
        {
            var array = new KrlArray(typeof(char?), length);
            array.SetStringValue(stringValue);
            return array;
        }

        public override string ToString()
        {
            // One-dimensional arrays read as text; arrays of higher rank concatenate every
            // non-null cell.
            return Rank == 1 ? GetStringValue() : GetString();
        }

        public object Clone()
        {
            // The copy is built from the total Length as a single dimension. Elements are copied
            // shallowly, except wrapped structures, which are cloned and wrapped for the copy.
            var copy = new KrlArray(Declaration, Length)
            {
                Array = (System.Array)Array.Clone()
            };
            // The copy's wrappers are subscribed to the copy, so member changes made in the copy
            // raise the copy's ValueChanged and not this array's.
            foreach (var item in Array)
            {
                if (item is StructureWrapper wrapper)
                {
                    copy.Array.SetValue(copy.CloneWrapAndRegisterStructureValue(wrapper.Structure, wrapper.KrlIndices), ConvertKrlToZeroBasedIndices(wrapper.KrlIndices));
                }
            }
            return copy;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            disposed = true;
            if (!disposing) return;
            // Ends the innermost open transaction: its collected changes are dropped and its
            // writer lock is released.
            currentTransaction?.Dispose();
        }
    }
}
