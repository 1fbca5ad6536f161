/*
 * Presents a KRL SIGNAL declaration as a memory value. A signal is either a constant held in
 * currentValue, or a view onto elements StartIndex to StopIndex of an array memory value. A
 * single-element view reads and writes one element. A range view reads its elements as the bits of
 * an integer, with the lowest index as bit 0, and writes an integer back bit by bit inside an
 * array transaction. Access is checked per covered index against the target's rule, and the
 * array's ValueChanged event is relayed as Changed until disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values
{
    internal class SignalMemoryValue : ISignalMemoryValue
    {
        /// <summary>
        /// Null for a constant signal; for an array signal it comes from the declaration, and a
        /// null there is read as index 1.
        /// </summary>
        private readonly int? startIndex;

        /// <summary>
        /// When set, the signal spans StartIndex to StopIndex and is handled as an integer; when
        /// null, it covers one element.
        /// </summary>
        private readonly int? stopIndex;

        /// <summary>
        /// A non-null value marks the signal as constant, and GetValue and SetValue then bypass the
        /// array entirely.
        /// </summary>
        private object currentValue;

        private bool disposed;

        /// <summary>
        /// Builds a constant signal: there is no target memory value, so AccessRule falls back to
        /// read-only, and no array event is subscribed.
        /// </summary>
        public SignalMemoryValue(IMemoryScope memoryScope, IKrlSignalDeclaration signalDeclaration)
        {
            this.Name = signalDeclaration.Identifier.Name;
            this.MemoryValue = null;
            this.Array = null;
            this.Declaration = signalDeclaration;
            this.Scope = memoryScope;

            this.startIndex = null;
            this.stopIndex = null;

            this.currentValue = signalDeclaration.GetConstantValue();
        }

        public SignalMemoryValue(
            IMemoryScope memoryScope,
            IKrlSignalDeclaration signalDeclaration,
            IMemoryValue arrayMemoryValue)
        {
            this.Name = signalDeclaration.Identifier.Name;
            this.MemoryValue = arrayMemoryValue;
            // Reads the array once as the System requester and keeps that IArray for all later
            // reads, writes and event handling.
            this.Array = arrayMemoryValue.GetValue<IArray>(Requesters.System);
            this.Declaration = signalDeclaration;
            this.Scope = memoryScope;

            this.startIndex = signalDeclaration.GetStartIndex();
            this.stopIndex = signalDeclaration.GetStopIndex();

            this.currentValue = null;

            // Removed in Dispose; until then, a change to any element of the array raises this
            // signal's Changed, since the event arguments are not inspected.
            this.Array.ValueChanged += this.OnArrayValueChanged;
        }

        public event EventHandler Changed;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string Name { get; }

        public IMemoryValue MemoryValue { get; }

        public IArray Array { get; }

        public IKrlDeclaration Declaration { get; }

        public IMemoryScope Scope { get; }

        public int? StartIndex
        {
            get { return this.startIndex; }
        }

        public int? StopIndex
        {
            get { return this.stopIndex; }
        }

        /// <summary>
        /// Write access is checked for each covered index before the disposed check. A constant
        /// signal simply replaces its value and raises Changed; otherwise SetArrayValue writes
        /// according to the value's type.
        /// </summary>
        public void SetValue(object value, IRequester requester)
        {
            this.EnsureWriteAccess(requester, value);

            if (this.disposed)
            {
                throw new ObjectDisposedException("The signal was already disposed.");
            }

            if (this.currentValue != null)
            {
                this.SetCurrentValue(value);
                return;
            }

            this.SetArrayValue(value);
        }

        public IAccessRule AccessRule
        {
            // A signal takes the access rule of the memory value it points to, and with none it is
            // read-only.
            get { return this.MemoryValue != null ? this.MemoryValue.AccessRule : Memory.Rules.AccessRules.ReadOnly; }
        }

        public MemoryValueState GetState(IRequester requester)
        {
            this.EnsureReadAccess(requester);
            if (this.disposed)
            {
                return MemoryValueState.Disposed;
            }

            return this.MemoryValue != null ? this.MemoryValue.GetState(requester) : MemoryValueState.Initialized;
        }

        public object GetValue(IRequester requester)
        {
            this.EnsureReadAccess(requester);
            if (this.disposed)
            {
                throw new ObjectDisposedException("The signal was already disposed.");
            }

            if (this.currentValue != null)
            {
                return this.currentValue;
            }

            // A range signal returns the integer assembled by ComputeIntegerValue. A single signal
            // returns the raw element at StartIndex, or at index 1 when no start is known.
            if (this.StopIndex.HasValue)
            {
                return this.ComputeIntegerValue(this.StartIndex ?? 1, this.StopIndex.Value);
            }

            return this.Array.GetValue(this.StartIndex ?? 1);
        }

        /// <summary>
        /// Checks disposal before converting with KrlConvert; the non-generic GetValue then repeats
        /// the access and disposal checks.
        /// </summary>
        public T GetValue<T>(IRequester requester)
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException("The signal was already disposed.");
            }

            return KrlConvert.ChangeType<T>(this.GetValue(requester));
        }

        public override string ToString()
        {
            if (this.MemoryValue == null)
            {
                return "SIGNAL " + this.ToFormattedString(MemoryValueStringFormat.Full) + " -> null";
            }

            return "SIGNAL " + this.ToFormattedString(MemoryValueStringFormat.Full) + " -> "
                   + this.MemoryValue.ToFormattedString(MemoryValueStringFormat.FullWithoutValue);
        }

        /// <summary>
        /// Detaches from the array only on the first Dispose(true), but sets disposed in every
        /// case. After that, GetValue and SetValue throw ObjectDisposedException and GetState
        /// reports Disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed & disposing)
            {
                if (this.Array != null)
                {
                    this.Array.ValueChanged -= this.OnArrayValueChanged;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Without a StartIndex there is one check with no index. Otherwise each index from
        /// GetIndices is checked in ascending order, so a range 3..5 triggers three checks.
        /// </summary>
        private void EnsureReadAccess(IRequester requester)
        {
            if (this.StartIndex == null)
            {
                this.AccessRule?.EnsureReadAccess(requester, this.Name, null);
                return;
            }

            foreach (int index in this.GetIndices())
            {
                this.AccessRule?.EnsureReadAccess(requester, this.Name, index);
            }
        }

        private void EnsureWriteAccess(IRequester requester, object value)
        {
            if (this.StartIndex == null)
            {
                this.AccessRule?.EnsureWriteAccess(requester, this.Name, value, null);
                return;
            }

            foreach (int index in this.GetIndices())
            {
                this.AccessRule?.EnsureWriteAccess(requester, this.Name, value, index);
            }
        }

        /// <summary>
        /// Yields StartIndex through StopIndex inclusive, or only StartIndex when StopIndex is
        /// null. It yields nothing when StartIndex is null or when StopIndex is below StartIndex.
        /// </summary>
        private IEnumerable<int> GetIndices()
        {
            if (this.StartIndex == null)
            {
                yield break;
            }

            int limit = this.StopIndex != null ? this.StopIndex.Value : this.StartIndex.Value;

            for (int i = this.StartIndex.Value; i <= limit; i++)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Writes bit number offset of intValue to element StartIndex plus offset, e.g. 6 (binary
        /// 110) over indices 3..5 sets 3 false, 4 true and 5 true. Bits beyond the range are
        /// dropped.
        /// </summary>
        private void SetIntegerValue(int intValue)
        {
            using (IArrayTransaction transaction = this.Array.BeginEdit(this.Name))
            {
                // When StopIndex is null only the start element is written, taking bit 0.
                for (int i = this.StartIndex ?? 1, offset = 0;
                    i <= (this.StopIndex ?? this.StartIndex ?? 1);
                    i++, offset++)
                {
                    bool value = ((intValue & (1 << (offset))) > 0);
                    this.Array.SetValue(value, i);
                }

                // Commit is reached only after every element has been set; if a SetValue throws
                // first, the transaction is disposed uncommitted.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Assembles an integer with element from as bit 0, e.g. true at 3, false at 4 and true at
        /// 5 gives 1 + 4 = 5.
        /// </summary>
        private int ComputeIntegerValue(int from, int to)
        {
            int value = 0;

            for (int i = from, offset = 0; i <= to; i++, offset++)
            {
                bool bitValue = this.Array.GetValue<bool>(i);

                value |= (bitValue ? 1 : 0) << offset;
            }

            return value;
        }

        private void OnArrayValueChanged(object sender, ArrayChangedEventArgs e)
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        private void SetCurrentValue(object value)
        {
            this.currentValue = value;
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A bool or double is accepted only for a single-element signal and goes straight to that
        /// element. An int is split into bits for either shape. Any other type, including null,
        /// throws IncompatibleDataTypeException.
        /// </summary>
        private void SetArrayValue(object value)
        {
            if (value is bool)
            {
                bool boolValue = (bool)value;

                if (this.StopIndex != null)
                {
                    throw new IncompatibleDataTypeException("The data type " + value.GetType().Name
                                                            + " is not compatible to the current memory value.");
                }

                this.Array.SetValue(boolValue, this.StartIndex ?? 1);
            }
            else if (value is int)
            {
                int intValue = (int)value;

                this.SetIntegerValue(intValue);
            }
            else if (value is double)
            {
                double doubleValue = (double)value;

                if (this.StopIndex != null)
                {
                    throw new IncompatibleDataTypeException("The data type " + value.GetType().Name
                                                            + " is not compatible to the current memory value.");
                }

                this.Array.SetValue(doubleValue, this.StartIndex ?? 1);
            }
            else
            {
                throw new IncompatibleDataTypeException("The data type " + (value?.GetType().Name ?? "null")
                                                        + " is not compatible to the current memory value.");
            }
        }
    }
}
