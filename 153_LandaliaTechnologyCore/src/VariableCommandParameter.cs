/*
 * Holds four settings for the variable a command parameter refers to, and lets them change only
 * through one open transaction at a time. Each property setter opens a transaction named after
 * itself, writes the value and commits. Callers can instead use BeginEdit to set several values
 * and commit them together. Commit runs EndEdit, which records old and new values, copies only the
 * values marked as set, clears the open transaction and raises VariableChanged. Revert or Dispose
 * clears a transaction without applying anything.
 */
using System;
using System.Runtime.CompilerServices;
using BelneVel.Krl2.DataModel;
using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;

namespace Landalia.TechnologyCore
{
    public class VariableCommandParameter : CommandParameterBase, IVariableCommandParameter
    {
        /// <summary>
        /// Non-null while an edit is open. BeginEdit refuses a second edit, and EndEdit or the
        /// transaction's Dispose sets this back to null.
        /// </summary>
        private VariableTransaction currentTransaction;
        private bool disposed;
        private string modulePath;
        private string variableName;
        private bool variableRequired;
        private VariableModifiers variableModifiers = VariableModifiers.None;

        public VariableCommandParameter([NotNull] string name, [NotNull] Type type)
            : base(name, type)
        {
        }

        /// <summary>
        /// Raised once per Commit, after the fields are updated, even when no setting actually
        /// changed.
        /// </summary>
        public event EventHandler<VariableChangedEventArgs> VariableChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool VariableRequired
        {
            get { return variableRequired; }
            set
            {
                // Returns early when the value is unchanged. Otherwise the call throws
                // InvalidOperationException if a transaction is already open, for example when the
                // property is set inside a BeginEdit block.
                if (variableRequired == value)
                {
                    return;
                }

                using (var tran = BeginEdit(nameof(VariableRequired)))
                {
                    tran.VariableRequired = value;
                    tran.Commit();
                }
            }
        }

        public string VariableName
        {
            get { return variableName; }
            set
            {
                // This check is ordinal, but the transaction ignores case. Changing "abc" to "ABC"
                // therefore commits a transaction that applies nothing and raises VariableChanged
                // with HasChanged false.
                if (variableName == value)
                {
                    return;
                }

                using (var tran = BeginEdit(nameof(VariableName)))
                {
                    tran.VariableName = value;
                    tran.Commit();
                }
            }
        }

        public IVariableTransaction CurrentTransaction
        {
            get { return currentTransaction; }
        }

        public string ModulePath
        {
            get { return modulePath; }
            set
            {
                // Same case rule as VariableName: a change only in letter case reaches Commit but
                // leaves modulePath as it was.
                if (modulePath == value)
                {
                    return;
                }

                using (var tran = BeginEdit(nameof(ModulePath)))
                {
                    tran.ModulePath = value;
                    tran.Commit();
                }
            }
        }

        public VariableModifiers VariableModifiers
        {
            get { return variableModifiers; }
            set
            {
                if (variableModifiers == value)
                {
                    return;
                }

                using (var tran = BeginEdit(nameof(VariableModifiers)))
                {
                    tran.VariableModifiers = value;
                    tran.Commit();
                }
            }
        }

        /// <summary>
        /// transactionId defaults to the calling member's name, such as VariableName for that
        /// setter. It is used only as the name in exception messages.
        /// </summary>
        public IVariableTransaction BeginEdit([CallerMemberName] string transactionId = null)
        {
            if (transactionId == null)
            {
                throw new ArgumentNullException(nameof(transactionId));
            }

            if (CurrentTransaction != null)
            {
                throw new InvalidOperationException($"The transaction {transactionId} is already running.");
            }

            currentTransaction = new VariableTransaction(this, transactionId);
            return CurrentTransaction;
        }

        /// <summary>
        /// The open transaction's own Dispose is what clears currentTransaction.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    currentTransaction?.Dispose();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Copies only settings the transaction marked as set; other fields keep their values.
        /// </summary>
        private void ApplyChanges(VariableTransaction transaction)
        {
            if (transaction.TryGetVariableName(out var name))
            {
                variableName = name;
            }

            if (transaction.TryGetModulePath(out var path))
            {
                modulePath = path;
            }

            if (transaction.TryGetVariableModifiers(out var modifiers))
            {
                variableModifiers = modifiers;
            }

            if (transaction.TryGetVariableRequired(out var required))
            {
                variableRequired = required;
            }
        }

        private void EndEdit(VariableTransaction transaction)
        {
            // Built before ApplyChanges so the original side holds the old fields. Strings compare
            // ignoring case; modifiers and the flag use Equals. A name changed from "a" to "b"
            // gives OriginalValue "a", CurrentValue "b" and HasChanged true.
            var args = new VariableChangedEventArgs
                       {
                           VariableName = new PropertyChangedInfo<string>(variableName, transaction.VariableName, !string.Equals(variableName, transaction.VariableName, StringComparison.OrdinalIgnoreCase)),
                           ModulePath = new PropertyChangedInfo<string>(modulePath, transaction.ModulePath, !string.Equals(modulePath, transaction.ModulePath, StringComparison.OrdinalIgnoreCase)),
                           VariableModifiers = new PropertyChangedInfo<VariableModifiers>(variableModifiers, transaction.VariableModifiers),
                           VariableRequired = new PropertyChangedInfo<bool>(variableRequired, transaction.VariableRequired)
                       };

            ApplyChanges(transaction);
            // Cleared before the event, so handlers can start a new edit, even through the
            // setters, without BeginEdit throwing.
            currentTransaction = null;
            VariableChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Edit buffer for one transaction. It starts as a copy of the owner's values and records,
        /// for each setting, whether a setter stored a different value.
        /// </summary>
        private class VariableTransaction : IVariableTransaction
        {
            private readonly string id;
            private readonly VariableCommandParameter variableCommandParameter;
            private bool disposed;
            private string modulePathField;
            private bool modulePathSpecified;
            private bool variableModifiersSpecified;
            private VariableModifiers variableModifiersValue;
            private string variableNameField;
            private bool variableNameSpecified;
            private bool variableRequiredField;
            private bool variableRequiredSpecified;

            /// <summary>
            /// Because of this snapshot, unset properties read back the owner's values, which
            /// EndEdit then reports as unchanged.
            /// </summary>
            public VariableTransaction(VariableCommandParameter variableCommandParameter, string id)
            {
                this.variableCommandParameter = variableCommandParameter ?? throw new ArgumentNullException(nameof(variableCommandParameter));
                this.id = id ?? throw new ArgumentNullException(nameof(id));

                variableNameField = variableCommandParameter.VariableName;
                modulePathField = variableCommandParameter.ModulePath;
                variableModifiersValue = variableCommandParameter.VariableModifiers;
                variableRequiredField = variableCommandParameter.VariableRequired;
            }

            public string VariableName
            {
                get { return variableNameField; }
                set
                {
                    // A change only in letter case is not marked as set. Setting a new value and
                    // then setting the old one back leaves the flag set, holding the original
                    // value.
                    if (string.Equals(variableNameField, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    variableNameSpecified = true;
                    variableNameField = value;
                }
            }

            public string ModulePath
            {
                get { return modulePathField; }
                set
                {
                    if (string.Equals(modulePathField, value, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    modulePathSpecified = true;
                    modulePathField = value;
                }
            }

            public VariableModifiers VariableModifiers
            {
                get { return variableModifiersValue; }
                set
                {
                    if (variableModifiersValue == value)
                    {
                        return;
                    }

                    variableModifiersSpecified = true;
                    variableModifiersValue = value;
                }
            }

            public bool VariableRequired
            {
                get { return variableRequiredField; }
                set
                {
                    if (variableRequiredField == value)
                    {
                        return;
                    }

                    variableRequiredSpecified = true;
                    variableRequiredField = value;
                }
            }

            public void Commit()
            {
                // A reverted or disposed transaction refuses Commit with ObjectDisposedException
                // named by id. Commit itself doesn't dispose the transaction; the setters' using
                // blocks do that afterwards.
                if (disposed)
                {
                    throw new ObjectDisposedException(id);
                }

                variableCommandParameter.EndEdit(this);
            }

            /// <summary>
            /// Reverting is disposal: pending values are dropped, nothing is applied and no event
            /// is raised.
            /// </summary>
            public void Revert()
            {
                Dispose();
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Each TryGet returns the buffered value plus whether a setter marked it as set, and
            /// ApplyChanges uses that flag to decide what to copy.
            /// </summary>
            public bool TryGetVariableRequired(out bool variableRequired)
            {
                variableRequired = VariableRequired;
                return variableRequiredSpecified;
            }

            internal bool TryGetModulePath(out string modulePath)
            {
                modulePath = ModulePath;
                return modulePathSpecified;
            }

            internal bool TryGetVariableModifiers(out VariableModifiers modifiers)
            {
                modifiers = VariableModifiers;
                return variableModifiersSpecified;
            }

            internal bool TryGetVariableName(out string variableName)
            {
                variableName = VariableName;
                return variableNameSpecified;
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        // Frees the owner for the next BeginEdit. The owner's fields change only
                        // if Commit ran first.
                        variableCommandParameter.currentTransaction = null;
                    }
                }

                disposed = true;
            }
        }
    }
}
