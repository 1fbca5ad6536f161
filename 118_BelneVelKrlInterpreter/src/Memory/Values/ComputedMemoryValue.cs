namespace BelneVel.KrlInterpreter.Memory.Values
{
    using System;
    using Krl2.Contracts;

    /// <summary>
    /// Represents a "computed" variable that does not reside in memory but whose
    /// value is computed every time it is read.
    /// </summary>
    public class ComputedMemoryValue : IMemoryValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComputedMemoryValue"/> class.
        /// </summary>
        /// <param name="name">The fully qualified name of the memory value.</param>
        /// <param name="scope">The scope of the memory value.</param>
        /// <param name="readValue">The function called when the value is read.</param>
        /// <param name="variableDeclaration">The declaration of the variable.</param>
        public ComputedMemoryValue(string name, IMemoryScope scope, Func<IRequester, object> readValue, IVariableDeclaration variableDeclaration)
            : this(name, scope, readValue, writeValue: null, variableDeclaration: variableDeclaration)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComputedMemoryValue"/> class.
        /// </summary>
        /// <param name="name">The fully qualified name of the memory value.</param>
        /// <param name="scope">The scope of the memory value.</param>
        /// <param name="readValue">The function called when the value is read.</param>
        /// <param name="writeValue">The function called when a value is written.</param>
        /// <param name="variableDeclaration">The declaration of the variable.</param>
        public ComputedMemoryValue(string name, IMemoryScope scope, Func<IRequester, object> readValue, Action<object, IRequester> writeValue, IVariableDeclaration variableDeclaration)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Scope = scope ?? throw new ArgumentNullException(nameof(scope));
            ReadValue = readValue ?? throw new ArgumentNullException(nameof(readValue));
            WriteValue = writeValue;
            Declaration = variableDeclaration;
            // With no write delegate the value is read-only, so a write is refused by the access
            // rule before the null delegate is called.
            this.AccessRule = WriteValue == null ? BelneVel.KrlInterpreter.Memory.Rules.AccessRules.ReadOnly : BelneVel.KrlInterpreter.Memory.Rules.AccessRules.ReadAndWrite;
        }

        /// <summary>
        /// Occurs when the memory value or any of its sub values have changed.
        /// </summary>
        public event EventHandler Changed;

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public void SetValue(object value, IRequester requester)
        {
            // The access check runs before the delegate, so a refused write neither calls it nor
            // raises Changed.
            this.AccessRule?.EnsureWriteAccess(requester, this.Name, value, null);
            WriteValue(value, requester);
            // Changed is raised after every permitted write, even when the delegate stored nothing
            // new, since there is no previous value to compare against.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
        }

        public IKrlDeclaration Declaration { get; }

        public IMemoryScope Scope { get; }

        public IAccessRule AccessRule { get; }

        /// <inheritdoc />
        public MemoryValueState GetState(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, null);
            // A computed value has nothing to be uninitialized, so once read access is granted the
            // state is always Initialized.
            return MemoryValueState.Initialized;
        }

        /// <inheritdoc />
        public object GetValue(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, null);
            // The read delegate is passed null rather than the requester; permission has already
            // been checked here.
            return ReadValue(null);
        }

        /// <inheritdoc />
        public T GetValue<T>(IRequester requester)
        {
            // The conversion is applied to each freshly computed result; nothing is cached between
            // reads.
            return KrlConvert.ChangeType<T>(GetValue(requester));
        }

        /// <summary>
        /// Gets the function called when the value is read.
        /// </summary>
        internal Func<IRequester, object> ReadValue { get; }

        /// <summary>
        /// Gets the function called when a value is written.
        /// </summary>
        internal Action<object, IRequester> WriteValue { get; }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        public virtual void RaiseChanged()
        {
            // Lets owners announce that the computed result may differ now, because no write path
            // tracks changes of the source.
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
