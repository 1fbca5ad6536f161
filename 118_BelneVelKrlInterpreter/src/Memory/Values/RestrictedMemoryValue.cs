/*
 * Wraps another memory value and applies its own access rule before each read, state query or
 * write, then delegates to the wrapped value, which may run its own checks as well. Name,
 * Declaration and Scope come from the wrapped value, so access checks are reported under the
 * original name. Change notifications are relayed with this wrapper as sender, and the
 * subscription to the original exists only while at least one handler is attached.
 */
namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using Krl2.Contracts;

    /// <summary>
    /// Represents a restricted view on a memory value that can have different access rights than the original value.
    /// </summary>
    internal class RestrictedMemoryValue : IMemoryValue
    {
        /// <summary>
        /// True while OnChanged is attached to the wrapped value's Changed event; it keeps the
        /// wrapper from subscribing twice and tells Dispose whether to detach.
        /// </summary>
        private bool changeRegistered;
        private bool disposed;

        public RestrictedMemoryValue(IMemoryValue originalMemoryValue, IAccessRule accessRule)
        {
            MemoryValue = originalMemoryValue;
            AccessRule = accessRule;
            changeRegistered = false;
        }

        /// <inheritdoc />
        event EventHandler IMemoryValue.Changed
        {
            add
            {
                Changed += value;

                // Subscribing to the original only on the first handler means an unobserved
                // wrapper leaves no handler on the original's event.
                if (!changeRegistered)
                {
                    changeRegistered = true;
                    MemoryValue.Changed += OnChanged;
                }
            }

            remove
            {
                Changed -= value;

                // Detaching once the last handler is gone stops the original's event from
                // referencing this wrapper.
                if (changeRegistered && Changed == null)
                {
                    changeRegistered = false;
                    MemoryValue.Changed -= OnChanged;
                }
            }
        }

        private event EventHandler Changed;

        /// <inheritdoc />
        public string Name
        {
            get { return MemoryValue.Name; }
        }

        /// <inheritdoc />
        public MemoryValueState GetState(IRequester requester)
        {
            AccessRule?.EnsureReadAccess(requester, this.Name, null);
            return MemoryValue.GetState(requester);
        }

        /// <inheritdoc />
        public object GetValue(IRequester requester)
        {
            AccessRule?.EnsureReadAccess(requester, this.Name, null);
            return MemoryValue.GetValue(requester);
        }

        /// <inheritdoc />
        public T GetValue<T>(IRequester requester)
        {
            AccessRule?.EnsureReadAccess(requester, this.Name, null);
            return MemoryValue.GetValue<T>(requester);
        }

        /// <inheritdoc />
        public void SetValue(object value, IRequester requester)
        {
            AccessRule?.EnsureWriteAccess(requester, this.Name, value, null);
            MemoryValue.SetValue(value, requester);
        }

        /// <inheritdoc />
        public IKrlDeclaration Declaration => MemoryValue.Declaration;

        /// <inheritdoc />
        public IMemoryScope Scope => MemoryValue.Scope;

        /// <inheritdoc />
        public IAccessRule AccessRule { get; }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the memory value.
        /// </summary>
        public IMemoryValue MemoryValue { get; }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Detaches only when a subscription exists; a second Dispose call does nothing more.
            if (!disposed && disposing && changeRegistered)
            {
                MemoryValue.Changed -= OnChanged;
            }

            disposed = true;
        }

        private void OnChanged(object sender, EventArgs e)
        {
            // The original event arguments are passed through unchanged; only the sender is
            // replaced.
            Changed?.Invoke(this, e);
        }
    }
}
