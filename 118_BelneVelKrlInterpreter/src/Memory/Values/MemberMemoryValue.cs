namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using System.Collections.Generic;
    using Krl2.Contracts;

    /// <summary>
    /// Provides access to a component of a structure that is contained in another memory value.
    /// </summary>
    internal class MemberMemoryValue : IMemberMemoryValue, IMemoryValuePointer, ILazyInitializedMemoryValue
    {
        private bool disposed;
        private bool registeredStructureEvents;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberMemoryValue" /> class.
        /// </summary>
        /// <param name="structureMemoryValue">The memory value containing the structure.</param>
        /// <param name="componentName">The name of the component.</param>
        public MemberMemoryValue(IMemoryValue structureMemoryValue, string componentName)
        {
            // Name is built with a dot from the owner's name, e.g. "A.B" for component "B" of "A".
            this.Name = structureMemoryValue.Name + '.' + componentName;
            this.MemoryValue = structureMemoryValue;
            this.ComponentName = componentName;

            // The owner structure is captured once at construction; later replacements of the
            // owner are not seen unless SetValue or EnsureInitialized reassign it.
            this.Structure = GetOwnerStructure(structureMemoryValue, out var isInitialized);
            this.IsUnitializedStructure = !isInitialized;
            this.registeredStructureEvents = false;
        }

        /// <inheritdoc/>
        event EventHandler IMemoryValue.Changed
        {
            add
            {
                Changed += value;

                // Registers the intent to listen even with no structure yet, so SetValue can hook
                // the structure it creates later.
                if (!registeredStructureEvents)
                {
                    registeredStructureEvents = true;

                    if (Structure != null)
                    {
                        Structure.ValueChanged += OnStructureValueChanged;
                    }
                }
            }

            remove
            {
                Changed -= value;

                if (registeredStructureEvents && Changed == null)
                {
                    registeredStructureEvents = false;

                    if (Structure != null)
                    {
                        Structure.ValueChanged -= OnStructureValueChanged;
                    }
                }
            }
        }

        private event EventHandler Changed;

        /// <summary>
        /// Ensures that the memory value is initialized when the value is accessed; otherwise, it throws an exception.
        /// </summary>
        /// <exception cref="InvalidOperationException">The memory value is uninitialized.</exception>
        public void EnsureInitialized()
        {
            if (this.IsUnitializedStructure)
            {
                if (registeredStructureEvents && this.Structure != null)
                {
                    this.Structure.ValueChanged -= OnStructureValueChanged;
                }

                this.Structure = EnsureNestedStructure();

                if (registeredStructureEvents)
                {
                    this.Structure.ValueChanged += OnStructureValueChanged;
                }

                this.IsUnitializedStructure = false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the memory value is initialized.
        /// </summary>
        public bool IsInitialized => !this.IsUnitializedStructure;

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public void SetValue(object value, IRequester requester)
        {
            // Access is checked against the owner's rule, with the component name as the detail.
            this.AccessRule?.EnsureWriteAccess(requester, this.Name, value, this.ComponentName);

            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            if (!IsUnitializedStructure)
            {
                // Structures are stored as clones so the member does not share the caller's
                // instance.
                Structure[ComponentName] = EnsureClonedValue(value);
            }
            else
            {
                // Writing into an uninitialized owner first builds the nested path from the root
                // down.
                Structure = EnsureNestedStructure();
                Structure[ComponentName] = EnsureClonedValue(value);

                // Listeners that subscribed before the structure existed are hooked to the new one
                // now.
                if (registeredStructureEvents)
                {
                    Structure.ValueChanged += OnStructureValueChanged;
                }

                IsUnitializedStructure = false;
            }
        }

        private object EnsureClonedValue(object value)
        {
            if (value is IStructure structure)
            {
                return structure.Clone();
            }

            return value;
        }

        /// <inheritdoc />
        public IKrlDeclaration Declaration => MemoryValue.Declaration;

        /// <inheritdoc />
        public IMemoryScope Scope => MemoryValue.Scope;

        /// <inheritdoc />
        public IMemoryValue MemoryValue { get; }

        /// <inheritdoc />
        public string ComponentName { get; }

        /// <inheritdoc />
        public IStructure Structure { get; private set; }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public IAccessRule AccessRule => MemoryValue.AccessRule;

        /// <inheritdoc />
        public MemoryValueState GetState(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, this.ComponentName);

            if (disposed)
            {
                return MemoryValueState.Disposed;
            }

            if (IsUnitializedStructure)
            {
                return MemoryValueState.Uninitialized;
            }

            return MemoryValue.GetState(requester);
        }

        /// <inheritdoc />
        public object GetValue(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, this.ComponentName);

            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            // Any read from an uninitialized owner fails as an uninitialized component, whatever
            // the component holds.
            if (IsUnitializedStructure || Structure == null)
            {
                // If the structure we are referencing is not initialized, the robot controller will report to the user that, the looked upon
                // component is not initialized. It does not matter if there is an actual value and it may even not
                // have to be initialized in all cases, it only cares about the fact that we are trying to access a 
                // property of an uninitialized structure.
                throw new MemoryException(InterpreterError.ComponentNotInitialized(this.Name));
            }

            return this.Structure[this.ComponentName];
        }

        /// <inheritdoc />
        public T GetValue<T>(IRequester requester)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("The memory value was already disposed.");
            }

            object value = GetValue(requester);

            // Structures and arrays are cast directly and never converted.
            if (value is IStructure || value is IArray)
            {
                return (T)value;
            }

            return KrlConvert.ChangeType<T>(value);
        }

        /// <summary>
        /// Gets a value indicating whether the structure contained in the <see cref="MemberMemoryValue.MemoryValue"/> is uninitialized or null.
        /// </summary>
        public bool IsUnitializedStructure { get; private set; }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.ToFormattedString(MemoryValueStringFormat.FullWithoutValue);
        }

        internal int ComputeArraySize(int dimension)
        {
            // The user tried to index a structure component without an initialized index. In that case, the robot controller
            // initializes the array and returns the array size of the array.
            var structure = EnsureNestedStructure();
            // Asking for the size creates the nested structures; the array itself comes from the
            // component's default.
            return structure.GetValue<IArray>(ComponentName).GetLength(dimension);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing && registeredStructureEvents && Structure != null)
            {
                Structure.ValueChanged -= OnStructureValueChanged;
            }

            this.disposed = true;
        }

        private IStructure EnsureNestedStructure()
        {
            var rootStructure = GetRootStructure(out var components);

            foreach (string component in components)
            {
                rootStructure = EnsureNestedStructure(rootStructure, component);
            }

            return rootStructure;
        }

        private IStructure EnsureNestedStructure(IStructure structure, string componentName)
        {
            // An existing component is reused so that values already set are not overwritten.
            if (structure.IsComponentInitialized(componentName))
            {
                return structure.GetValue<IStructure>(componentName);
            }

            var dataType = structure.GetComponentType(componentName);
            if (structure.TypeInfo == null || dataType == null)
            {
                throw new MemoryException("Missing type info for structure component " + componentName + ".");
            }

            // A missing component is filled with the prototype of its declared type taken from the
            // structure's scope.
            var clone = (IStructure)structure.TypeInfo.MemoryScope.GetType(dataType.GetName()).GetProtoType();
            structure.SetValue(componentName, clone);
            // Read back after setting because the stored instance may differ from the prototype
            // passed in.
            return structure.GetValue<IStructure>(componentName);
        }

        private IStructure GetOwnerStructure(IMemoryValue structureMemoryValue, out bool isInitialized)
        {
            // In case the containing memory value is a struct we reference, we ask it for the referenced value
            if (structureMemoryValue is IMemberMemoryValue nestedStructureReference)
            {
                var owningStructure = nestedStructureReference.Structure;
                if (owningStructure != null)
                {
                    // A nested owner counts as initialized only when its component has been set in
                    // the parent.
                    if (owningStructure.IsComponentInitialized(nestedStructureReference.ComponentName))
                    {
                        isInitialized = true;
                        return owningStructure.GetValue<IStructure>(nestedStructureReference.ComponentName);
                    }

                    isInitialized = false;
                    return null;
                }

                isInitialized = false;
                return null;
            }

            // Checked first so that reading an uninitialized variable does not throw.
            if (structureMemoryValue.GetState(Requesters.System) == MemoryValueState.Uninitialized)
            {
                isInitialized = false;
                return null;
            }

            var structure = structureMemoryValue.GetValue<IStructure>(Requesters.System);
            // A prototype structure counts as uninitialized even though it is not null.
            isInitialized = structure != null && !structure.IsPrototype;
            return structure;
        }

        private IStructure GetRootStructure(out List<string> components)
        {
            components = new List<string>(3); // most cases refer at most 3 level
            IMemoryValue memoryValue = this.MemoryValue;

            while (memoryValue is IMemberMemoryValue member)
            {
                components.Add(member.ComponentName);
                memoryValue = member.MemoryValue;
            }

            // Components are collected from innermost outwards, so they are reversed to walk from
            // the root down.
            components.Reverse();
            // Read with system rights; the root must already hold a structure.
            IStructure structure = memoryValue.GetValue<IStructure>(Requesters.System);
            return structure;
        }

        private void OnStructureValueChanged(object sender, EventArgs valueChangedEventArgs)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
