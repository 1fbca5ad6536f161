namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using Krl2.Contracts;

    /// <summary>
    /// Stores a single KRL value.
    /// </summary>
    public class MemoryValue : IMemoryValue
    {
        private object currentValue;
        private MemoryValueState state;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryValue"/> class.
        /// </summary>
        /// <param name="name">The fully qualified name of the memory value.</param>
        /// <param name="scope">The scope of the memory value.</param>
        /// <param name="declaration">The KRL declaration of the memory value.</param>
        public MemoryValue(string name, IMemoryScope scope, IKrlDeclaration declaration)
            : this(name, scope, declaration, null, MemoryValueState.Uninitialized, Rules.AccessRules.ReadAndWrite)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryValue"/> class.
        /// </summary>
        /// <param name="name">The fully qualified name of the memory value.</param>
        /// <param name="scope">The scope of the memory value.</param>
        /// <param name="declaration">The KRL declaration of the memory value.</param>
        /// <param name="currentValue">The initial value.</param>
        public MemoryValue(string name, IMemoryScope scope, IKrlDeclaration declaration, object currentValue)
            : this(name, scope, declaration, currentValue, MemoryValueState.Initialized, Rules.AccessRules.ReadAndWrite)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryValue"/> class.
        /// </summary>
        /// <param name="name">The fully qualified name of the memory value.</param>
        /// <param name="scope">The scope of the memory value.</param>
        /// <param name="declaration">The KRL declaration of the memory value.</param>
        /// <param name="currentValue">The initial value.</param>
        /// <param name="accessRule">The access rule to apply.</param>
        public MemoryValue(string name, IMemoryScope scope, IKrlDeclaration declaration, object currentValue, IAccessRule accessRule)
            : this(name, scope, declaration, currentValue, MemoryValueState.Initialized, accessRule)
        {
        }

        private MemoryValue(string name, IMemoryScope scope, IKrlDeclaration declaration, object currentValue, MemoryValueState state, IAccessRule accessRule)
        {
            Name = name;
            Scope = scope;
            Declaration = declaration;
            AccessRule = accessRule;

            this.currentValue = currentValue;
            this.state = state;

            // A structure or array given as the initial value is watched from the start so inner
            // edits raise Changed.
            RegisterEvents(currentValue, register: true);
        }

        /// <summary>
        /// Occurs when the memory value or any of its sub values have changed.
        /// </summary>
        public event EventHandler Changed;

        /// <inheritdoc />
        public virtual IAccessRule AccessRule { get; }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public IKrlDeclaration Declaration { get; }

        /// <inheritdoc />
        public IMemoryScope Scope { get; }

        /// <inheritdoc />
        public MemoryValueState GetState(IRequester requester)
        {
            AccessRule?.EnsureReadAccess(requester, Name, null);
            return state;
        }

        /// <inheritdoc />
        public object GetValue(IRequester requester)
        {
            AccessRule?.EnsureReadAccess(requester, Name, null);

            if (state == MemoryValueState.Initialized)
            {
                return currentValue;
            }

            if (state == MemoryValueState.Uninitialized)
            {
                // Reading before the first write throws; only the disposed state is left after
                // this test.
                throw new VariableNotInitializedException(Name);
            }

            throw new ObjectDisposedException("The memory value was already disposed.");
        }

        /// <inheritdoc />
        public T GetValue<T>(IRequester requester)
        {
            return KrlConvert.ChangeType<T>(GetValue(requester));
        }

        /// <inheritdoc />
        public void SetValue(object value, IRequester requester)
        {
            AccessRule?.EnsureWriteAccess(requester, Name, value, null);

            if (state == MemoryValueState.Disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            // Writing the same instance again changes nothing and raises no event.
            if (ReferenceEquals(value, currentValue))
            {
                return;
            }

            // For structures and arrays the content is copied into the existing instance, so
            // currentValue stays the same object.
            object oldValue = ExchangeValue(value);

            // Unhooking and then rehooking the same instance leaves exactly one subscription after
            // an in-place exchange.
            RegisterEvents(oldValue, register: false);
            RegisterEvents(currentValue, register: true);

            // A successful write always leaves the value initialized.
            this.state = MemoryValueState.Initialized;

            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.ToFormattedString(MemoryValueStringFormat.Full);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the memory value is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">Whether the object is being disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (state != MemoryValueState.Disposed && disposing)
            {
                object oldValue = this.currentValue;
                this.currentValue = null;
                this.state = MemoryValueState.Disposed;

                RegisterEvents(oldValue, register: false);

                // Listeners are told about disposal once; a second dispose changes no state and
                // raises nothing.
                Changed?.Invoke(this, EventArgs.Empty);
            }

            this.state = MemoryValueState.Disposed;
        }

        private object ExchangeValue(object newValue)
        {
            object oldValue = currentValue;

            // KRL structures can replace their internal content
            if (currentValue is IStructure structure)
            {
                // The new value is assumed to be a structure when the current one is; any other
                // type makes this cast throw.
                var newStructure = (IStructure)newValue;
                Structure.ExchangeStructureContent(structure, newStructure);
                return oldValue;
            }

            // KRL arrays can replace their internal content
            if (currentValue is IArray array)
            {
                KrlArray.ExchangeArrayContent(array, newValue);
                return oldValue;
            }

            this.currentValue = newValue;
            return oldValue;
        }

        private void OnArrayValueChanged(object sender, ArrayChangedEventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void OnStructureValueChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void RegisterEvents(object structureCandidate, bool register)
        {
            if (structureCandidate is IStructure currentStructure)
            {
                if (register)
                {
                    currentStructure.ValueChanged += OnStructureValueChanged;
                }
                else
                {
                    currentStructure.ValueChanged -= OnStructureValueChanged;
                }
            }

            if (structureCandidate is IArray currentArray)
            {
                if (register)
                {
                    currentArray.ValueChanged += OnArrayValueChanged;
                }
                else
                {
                    currentArray.ValueChanged -= OnArrayValueChanged;
                }
            }
        }
    }
}
