namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using System.Linq;
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Provides access to an element of an array that is contained in another memory value.
    /// </summary>
    internal class IndexedMemoryValue : IIndexedMemoryValue, IMemoryValue, IMemoryValuePointer, ILazyInitializedMemoryValue
    {
        private IArray array;
        private bool disposed;
        private bool registeredArrayEvents;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexedMemoryValue"/> class.
        /// </summary>
        /// <param name="arrayMemoryValue">The memory value containing the array.</param>
        /// <param name="requester">The requester of the memory account.</param>
        /// <param name="indices">The indices.</param>
        public IndexedMemoryValue(IMemoryValue arrayMemoryValue, IRequester requester, int?[] indices)
        {
            // Null indices come out as empty entries from string.Join, so a partial index of two
            // dimensions yields a name like "A[1, ]".
            this.Name = arrayMemoryValue.Name + "[" + string.Join(", ", indices) + "]";
            this.MemoryValue = arrayMemoryValue;
            this.Requester = requester;
            this.Indices = indices;
            this.registeredArrayEvents = false;
        }

        /// <inheritdoc/>
        event EventHandler IMemoryValue.Changed
        {
            add
            {
                Changed += value;
                // Subscribing only hooks the array once it has been loaded; Array hooks it later
                // if a listener is already present.
                RegisterArrayEvents(register: true);
            }

            remove
            {
                Changed -= value;

                // Unhooks from the array when the last listener leaves, so the array does not keep
                // this view alive.
                if (Changed == null)
                {
                    RegisterArrayEvents(register: false);
                }
            }
        }

        private event EventHandler Changed;

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public MemoryValueState GetState(IRequester requester)
        {
            // Access is checked before the disposed test, so a denied requester gets the access
            // error even on a disposed value.
            this.AccessRule?.EnsureReadAccess(requester, this.Name, this.Indices);

            if (disposed)
            {
                return MemoryValueState.Disposed;
            }

            return MemoryValue.GetState(requester);
        }

        /// <inheritdoc />
        public void SetValue(object value, IRequester requester)
        {
            this.AccessRule?.EnsureWriteAccess(requester, this.Name, value, this.Indices);
            SetValue(value);
        }

        /// <inheritdoc />
        public object GetValue(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, this.Indices);

            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            // With every index null the whole array is returned instead of an element.
            if (this.Indices.All(i => !i.HasValue))
            {
                return Array;
            }

            return Array.GetValue(Indices);
        }

        /// <inheritdoc />
        public T GetValue<T>(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, this.Indices);

            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            try
            {
                // The generic path does not take the whole-array shortcut used by the untyped
                // GetValue.
                return Array.GetValue<T>(Indices);
            }
            catch (IndexNotInitializedException)
            {
                // Convert index error to variable not initialized error.
                // The exception thrown by the IndexedMemoryValue is more specific.
                throw new VariableNotInitializedException(this.Name, this.Indices.Select(x => x ?? -1).ToArray());
            }
        }

        /// <inheritdoc />
        public IKrlDeclaration Declaration => MemoryValue.Declaration;

        /// <inheritdoc />
        public IMemoryScope Scope => MemoryValue.Scope;

        /// <inheritdoc />
        public IMemoryValue MemoryValue { get; }

        /// <inheritdoc />
        public IRequester Requester { get; }

        /// <inheritdoc />
        public int?[] Indices { get; }

        public IArray Array
        {
            get
            {
                if (this.array == null)
                {
                    // Loaded with the requester given at construction, not the one of the current
                    // call.
                    this.array = MemoryValue.GetValue<IArray>(Requester);
                    // Hooks change events only if someone subscribed before the array was loaded.
                    RegisterArrayEvents(register: true);
                }

                return this.array;
            }
        }

        /// <inheritdoc />
        public int GetLength()
        {
            // If the array is initialized, return its length
            if (this.array != null)
            {
                // The length comes from the dimension after the supplied indices, e.g. two indices
                // ask for dimension 2.
                return this.array.GetLength(Indices.Length);
            }

            // In order to ensure compatibility to the robot controller, we only can return the array size from a structure.
            // Since we don't have a value to ask for its length, we have to compute the length on our own.
            if (this.MemoryValue is MemberMemoryValue memberMemoryValue)
            {
                // Asking a member for its size creates any missing nested structures as a side
                // effect.
                return memberMemoryValue.ComputeArraySize(Indices.Length);
            }

            // Otherwise, return the length of the (newly initialized) array.
            return Array.GetLength(Indices.Length);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public IAccessRule AccessRule => this.MemoryValue.AccessRule;

        /// <summary>
        /// Ensures that the memory value is initialized when the value is accessed; otherwise, it throws an exception.
        /// </summary>
        /// <exception cref="InvalidOperationException">The memory value is uninitialized.</exception>
        public void EnsureInitialized()
        {
            if (this.MemoryValue is ILazyInitializedMemoryValue lazyMemoryValue)
            {
                lazyMemoryValue.EnsureInitialized();
            }

            // Reading the property is what loads and caches the array.
            var notUsedValue = Array;
        }

        /// <summary>
        /// Gets a value indicating whether the memory value is initialized.
        /// </summary>
        public bool IsInitialized => this.array != null;

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            // The array is only unhooked when it had been hooked, which also guarantees it is not
            // null here.
            if (!this.disposed && disposing && this.registeredArrayEvents)
            {
                this.array.ValueChanged -= OnArrayChanged;
            }

            this.disposed = true;
        }

        private void OnArrayChanged(object sender, ArrayChangedEventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void RegisterArrayEvents(bool register)
        {
            if (register)
            {
                // Registration needs both a loaded array and at least one listener; repeated calls
                // are ignored.
                if (this.array == null || this.registeredArrayEvents || Changed == null)
                {
                    return;
                }

                this.array.ValueChanged += OnArrayChanged;
                this.registeredArrayEvents = true;
            }
            else
            {
                if (this.array == null || !this.registeredArrayEvents)
                {
                    return;
                }

                this.array.ValueChanged -= OnArrayChanged;
                this.registeredArrayEvents = false;
            }
        }

        private void SetValue(object value)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            // Nested structures of an uninitialized owner are created first so the element has an
            // array to land in.
            EnsureInitialized();
            Array.SetValue(value, Indices);
        }
    }
}
