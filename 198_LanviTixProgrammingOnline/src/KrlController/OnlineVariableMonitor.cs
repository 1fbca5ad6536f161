/*
 * Keeps one variable of a shared variable watcher under observation and exposes its latest value
 * or error. The constructor registers the variable, refreshes the watcher, subscribes to
 * VariablesChanged and loads the initial value; later batches are filtered to this variable and
 * passed through UpdateVariable, which raises Changed. A static, lock-guarded count shared by all
 * monitors decides which Dispose call removes the variable from the watcher.
 */
using System;
using System.Collections.Generic;
using BelneVel.Contracts.DataAccess;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Memory;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online.KrlController
{
    internal class OnlineVariableMonitor : IVariableMonitor
    {
        // Number of live monitors per watcher and variable that was added to the watcher by a monitor.
        private static readonly Dictionary<(IVariableWatcher, string), int> AddedCounts = new();

        private readonly DataIdentifier dataIdentifier;
        private readonly IVariableWatcher variableWatcher;
        /// <summary>
        /// True when the variable was in the watcher before any monitor counted it; such a monitor
        /// never touches the count or removes the variable.
        /// </summary>
        private readonly bool alreadyRegistered;
        private bool disposed;

        public OnlineVariableMonitor(
            DataIdentifier dataIdentifier,
            IVariableWatcher variableWatcher)
        {
            this.dataIdentifier = dataIdentifier;
            this.Identifier = new VariableIdentifier(dataIdentifier.Name, dataIdentifier.Path);
            this.variableWatcher = variableWatcher;

            // A variable that was already in the watcher without a monitor adding it is remembered
            // so that Dispose does not remove it; variables added by monitors are counted so that
            // only the last of them removes the entry.
            lock (AddedCounts)
            {
                var key = (variableWatcher, dataIdentifier.FullName);
                var counted = AddedCounts.TryGetValue(key, out var count);
                this.alreadyRegistered = !counted && variableWatcher.Contains(dataIdentifier);
                if (!this.alreadyRegistered)
                {
                    if (!counted)
                    {
                        variableWatcher.AddVariable(dataIdentifier);
                    }
                    // Example: two monitors for a variable not yet in the watcher: the first adds
                    // it and stores 1, the second finds the entry, skips AddVariable and stores 2;
                    // disposing them lowers the count to 1, then removes both the entry and the
                    // variable.
                    AddedCounts[key] = count + 1;
                }
            }

            // The initial value is read after Refresh; Changed raised by this first update has no
            // handlers yet because the constructor has not returned.
            variableWatcher.Refresh();
            variableWatcher.VariablesChanged += OnVariablesChanged;
            this.UpdateVariable(variableWatcher.GetVariable(dataIdentifier));
        }

        public event EventHandler? Changed;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public VariableIdentifier Identifier { get; }

        public string? ErrorMessage { get; private set; }

        public IVariable? Variable { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            // A false argument and repeated calls only set the flag, so the handler and the count
            // are released at most once per monitor.
            if (this.disposed || !disposing)
            {
                this.disposed = true;
                return;
            }

            this.variableWatcher.VariablesChanged -= OnVariablesChanged;
            if (!this.alreadyRegistered)
            {
                lock (AddedCounts)
                {
                    var key = (this.variableWatcher, this.dataIdentifier.FullName);
                    AddedCounts.TryGetValue(key, out var count);
                    // A missing key reads as 0 and is handled like the last holder.
                    if (count <= 1)
                    {
                        AddedCounts.Remove(key);
                        this.variableWatcher.RemoveVariable(this.dataIdentifier);
                    }
                    else
                    {
                        AddedCounts[key] = count - 1;
                    }
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Null and empty strings become null, a ComplexType becomes a StructureWrapper whose
        /// elements are wrapped recursively by this same method, and an array whose element type is
        /// exactly ComplexType is rebuilt as an IStructureValue array; all other values, including
        /// arrays of other types, are returned unchanged.
        /// </summary>
        private static object? GetWrappedValue(object? value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is string s && s == string.Empty)
            {
                return null;
            }

            if (value is ComplexType structure)
            {
                return new StructureWrapper(structure, GetWrappedValue);
            }

            if (value is Array array && array.GetType().GetElementType() == typeof(ComplexType))
            {
                return ConvertStructureArray(array);
            }

            return value;
        }

        /// <summary>
        /// Builds an IStructureValue array with the same rank and lengths, e.g. a 2x3 source gives
        /// a 2x3 result, and fills each position yielded by ArrayIndicesResolver with the wrapped
        /// item at the same indices.
        /// </summary>
        private static object ConvertStructureArray(Array array)
        {
            var dimensions = GetLengths(array);
            var wrappedArray = Array.CreateInstance(typeof(IStructureValue), dimensions);
            foreach (var indices in ArrayIndicesResolver.GetAllIndices(array))
            {
                var item = array.GetValue(indices);
                var wrappedItem = GetWrappedValue(item);
                wrappedArray.SetValue(wrappedItem, indices);
            }
            return wrappedArray;
        }

        private static int[] GetLengths(Array array)
        {
            var lengths = new int[array.Rank];
            for (int i = 0; i < array.Rank; i++)
            {
                lengths[i] = array.GetLength(i);
            }
            return lengths;
        }

        private void OnVariablesChanged(object? sender, VariablesChangedEventArgs? e)
        {
            // The watcher is shared, so a batch can hold other variables; only entries whose full
            // name matches this one, ignoring case, are applied.
            foreach (var changedVariable in e!.ChangedVariables)
            {
                if (!this.IsCurrentIdentifier(changedVariable.Identifier))
                {
                    continue;
                }
                this.UpdateVariable(changedVariable);
            }
        }

        private bool IsCurrentIdentifier(DataIdentifier? variableIdentifier)
        {
            if (variableIdentifier == null)
            {
                return false;
            }
            return this.dataIdentifier.FullName.Equals(variableIdentifier.FullName,
                StringComparison.InvariantCultureIgnoreCase);
        }

        private void UpdateVariable(DataValue? variable)
        {
            try
            {
                // Both properties are cleared first, so a missing variable leaves both null and an
                // error leaves Variable null.
                this.ErrorMessage = null;
                this.Variable = null;

                if (variable == null || !variable.Exists)
                {
                    return;
                }

                if (variable.Error != null)
                {
                    this.ErrorMessage = variable.Error.Message;
                    return;
                }

                this.Variable = new OnlineVariable(GetWrappedValue(variable.CurrentValue?.Value), this);
            }
            finally
            {
                // Raised from finally, so listeners hear of every update, including one whose
                // conversion throws.
                this.Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        private class OnlineVariable : IVariable
        {
            private readonly OnlineVariableMonitor onlineVariableMonitor;

            public OnlineVariable(object? value, OnlineVariableMonitor onlineVariableMonitor)
            {
                this.onlineVariableMonitor = onlineVariableMonitor;
                this.Value = value;
                // An empty string is wrapped to null and therefore also reports Undefined.
                this.State = value == null ? VariableState.Undefined : VariableState.Defined;
            }

            public VariableIdentifier Identifier => this.onlineVariableMonitor.Identifier;

            public VariableState State { get; }

            public object Value { get; }
        }
    }
}
