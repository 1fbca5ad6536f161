namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using Krl2.Contracts;

    /// <summary>
    /// Represents a value that references another memory value.
    /// </summary>
    internal class ReferencingMemoryValue : IReferencingMemoryValue, IMemoryValuePointer, ILazyInitializedMemoryValue
    {
        private bool disposed;

        public ReferencingMemoryValue(string name, IMemoryScope scope, IKrlDeclaration declaration, IMemoryValue referencedMemoryValue)
        {
            Name = name;
            Scope = scope;
            Declaration = declaration;
            MemoryValue = referencedMemoryValue ?? throw new ArgumentNullException(nameof(referencedMemoryValue));

            // Subscribes at construction, so the referenced value keeps this one alive until it is
            // disposed.
            this.MemoryValue.Changed += OnReferencedMemoryValueChanged;
        }

        /// <summary>
        /// Occurs when the memory value or any of its sub values have changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Ensures that the memory value is initialized when the value is accessed; otherwise, it throws an exception.
        /// </summary>
        /// <exception cref="InvalidOperationException">The memory value is uninitialized.</exception>
        public void EnsureInitialized()
        {
            (this.MemoryValue as ILazyInitializedMemoryValue)?.EnsureInitialized();
        }

        /// <summary>
        /// Gets a value indicating whether the memory value is initialized.
        /// </summary>
        public bool IsInitialized => (this.MemoryValue as ILazyInitializedMemoryValue)?.IsInitialized ?? true;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public IKrlDeclaration Declaration { get; }

        /// <inheritdoc/>
        public IMemoryScope Scope { get; }

        /// <inheritdoc/>
        public IMemoryValue MemoryValue { get; }

        /// <inheritdoc/>
        public MemoryValueState GetState(IRequester requester)
        {
            if (disposed)
            {
                return MemoryValueState.Disposed;
            }

            // No access check here; the referenced value applies its own rule for the requester.
            return MemoryValue.GetState(requester);
        }

        /// <inheritdoc/>
        public void SetValue(object value, IRequester requester)
        {
            // Writes go straight to the referenced value and its access rule, even after this
            // reference has been disposed.
            this.MemoryValue.SetValue(value, requester);
        }

        /// <inheritdoc/>
        public object GetValue(IRequester requester)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            return MemoryValue.GetValue(requester);
        }

        /// <inheritdoc/>
        public T GetValue<T>(IRequester requester)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            return MemoryValue.GetValue<T>(requester);
        }

        /// <inheritdoc />
        public IAccessRule AccessRule => MemoryValue.AccessRule;

        /// <inheritdoc />
        public override string ToString()
        {
            return this.ToFormattedString(MemoryValueStringFormat.Full) + " -> " + MemoryValue.ToFormattedString(MemoryValueStringFormat.FullWithoutValue);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // Unhooked only on the first dispose, so repeated calls are harmless.
                this.MemoryValue.Changed -= OnReferencedMemoryValueChanged;
            }

            disposed = true;
        }

        private void OnReferencedMemoryValueChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
