namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using BelneVel.Krl2.DataModel;
    using BelneVel.Krl2.Annotations;
    using Landalia.TechnologyCore.ParameterAttributes;

    /// <summary>
    /// Base implementation of the interface <see cref="ICommandParameter"/>.
    /// <seealso cref="CommandParameter"/>
    /// <seealso cref="CommandParameterGroup"/>
    /// <seealso cref="CommandParameterReference"/>
    /// </summary>
    [DebuggerDisplay("{Name}={Value}")]
    public abstract class CommandParameterBase : ICommandParameter, IOwnedCommandParameter, IRequiresValidationContext
    {
        /// <inheritdoc />
        public event EventHandler<AttributeChangedEventArgs> AttributeChanged;

        /// <inheritdoc />
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        /// <inheritdoc />
        public event EventHandler<ParameterChangingEventArgs> ParameterChanging;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameterBase"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the parameters.
        /// <para> This is the name to access the parameter e.g, via the <c>ParameterContainerExtensions.GetParameter</c> method. </para>
        /// </param>
        /// <param name="type">
        /// The type of the parameter. After a <see cref="Value"/> has been set, a cast to this type will be performed.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name"/> is <see langword="null"/>.-or- <paramref name="type"/> is
        /// <see langword="null"/>.
        /// </exception>
        protected CommandParameterBase([NotNull] string name, [NotNull] Type type)
        {
            // Name is the lookup key in the container, so it is fixed at construction and cannot
            // change afterwards.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            this.Type = type ?? throw new ArgumentNullException(nameof(type));
            attributes = new List<IParameterAttribute>();

            // Every parameter starts with an accessibility attribute, so callers can expect
            // TryGetAttribute for it to succeed unless it was removed.
            AddAttribute(new AccessibilityAttribute());

            // set no validation context as default
            ValidationContext = NoValidationContext.Instance;
        }

        /// <inheritdoc />
        public IReadOnlyList<IParameterAttribute> Attributes => attributes;

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc cref="ICommandParameter.Container"/>
        public IParameterContainer Container { get; private set; }

        /// <inheritdoc />
        public Type Type { get; }

        /// <summary>
        /// Gets or sets the current value.
        /// <para> A property should access this property and cast the value into the required value.</para>
        /// </summary>
        /// <value>The value.</value>
        protected object CurrentValue { get; set; }

        /// <summary>
        /// Sets the value internally without type check.
        /// </summary>
        /// <param name="value">The value.</param>
        protected void SetValueInternal(object value)
        {
            // Setting an equal value is a no-op: no validation runs and no Changing or Changed
            // event is raised.
            if (Equals(CurrentValue, value))
                return;

            // Only the first validation error is reported; the value is rejected before listeners
            // are asked, so a ParameterChanging handler never sees an invalid value.
            var errorMessage = ValidateValue(value, ValidationContext).FirstOrDefault();
            if (errorMessage != null)
                throw new ParameterValidationException(this, errorMessage);

            // indicate next change
            if (RaiseParameterChanging(new ParameterChangingEventArgs(CurrentValue, value)))
                return;

            // The old value is captured before the swap so that it can be detached and reported in
            // ParameterChanged.
            var oldValue = CurrentValue;

            // remove owner informations about this parameter on former value
            if (oldValue is ICommandParameterValue oldParameterValue)
                oldParameterValue.Owner = null;

            // unregister previous event handler
            if (oldValue is INotifyComponentChanged oldNotifier)
                oldNotifier.ComponentChanged -= OnStructComponentChanged;

            // change the value contained in the current parameter
            CurrentValue = value;

            // inform the new value about this parameter as its owner
            if (CurrentValue is ICommandParameterValue newParameterValue)
                newParameterValue.Owner = this;

            // connect the event handler
            if (CurrentValue is INotifyComponentChanged newNotifier)
                newNotifier.ComponentChanged += OnStructComponentChanged;

            // The event carries the raw value passed in, which for Value is already converted to
            // Type.
            RaiseParameterChanged(new ParameterChangedEventArgs(this, oldValue, value));
        }

        /// <summary>
        /// Called when a component of a <see cref="INotifyComponentChanged"/> has changed, e.g. when a property of a <see cref="IKrlStruct"/> has changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="StructComponentChangedEventArgs"/> instance containing the event data.</param>
        private void OnStructComponentChanged(object sender, StructComponentChangedEventArgs e)
        {
            // The old state is rebuilt by cloning the current struct and restoring the changed
            // component, for example a struct whose X went from 5 to 7 is cloned and X set back to
            // 5. If the value is not cloneable, the old value is reported as null.
            var oldValue = (IKrlStruct)(CurrentValue as ICloneable)?.Clone();

            // ComponentName must be a valid indexer key of the struct, or the restore step throws.
            if (oldValue != null)
                oldValue[e.ComponentName] = e.OldValue;

            // inform listener that the attribute has changed
            RaiseParameterChanged(new ParameterChangedEventArgs(this, oldValue, CurrentValue));
        }

        #region Implementation of ICommandParameter

        /// <inheritdoc />
        public virtual object Value
        {
            get => CurrentValue;

            set
            {
                // A null value gives a null type, and IsAssignableFrom(null) is false, so null
                // always goes through Convert.ChangeType; for value types this throws, and for
                // reference types the result is null.
                var valueType = value?.GetType();
                if (Type.IsAssignableFrom(valueType))
                {
                    SetValueInternal(value);
                }
                else
                {
                    // Only InvalidCastException is mapped to ArgumentException; FormatException or
                    // OverflowException from ChangeType, for example "abc" into int, propagate
                    // unchanged.
                    try
                    {
                        // convert the value if possible
                        var convertedValue =
                        Convert.ChangeType(value, Type, System.Globalization.CultureInfo.InvariantCulture);
                        SetValueInternal(convertedValue);
                    } catch (InvalidCastException)
                    {
                        var typeName = value?.GetType().Name ?? "null";
                        throw new ArgumentException($"The parameter {Name} can not convert the value {value}(Type={typeName}) into the type {Type.Name}. " + "Make sure that custom types are registered in a the static constructor of the technology.");
                    }
                }
            }
        }

        /// <inheritdoc />
        public ICommandParameter AddAttribute(IParameterAttribute attribute) => AddAttributeInternal(attribute);

        /// <inheritdoc />
        public ICommandParameter RemoveAttribute([NotNull] IParameterAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException(nameof(attribute));

            // unregister event handler
            attribute.PropertyChanged -= OnAttributeChanged;
            // Remove compares by reference identity unless the attribute overrides Equals, and
            // removing an attribute that is not present only detaches the handler.
            attributes.Remove(attribute);
            attribute.Parameter = null;
            return this;
        }

        /// <inheritdoc />
        public bool TryGetAttribute<T>(out T attribute)
        where T : class, IParameterAttribute
        {
            // When several attributes of the same type exist, only the first one added is
            // returned.
            attribute = attributes.OfType<T>().FirstOrDefault();
            return attribute != null;
        }

        /// <inheritdoc />
        public string[] ValidateValue(object value,
                                      [NotNull] IParameterValidationContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            // The iterator is materialised here, so every validator runs even if the caller only
            // needs the first message.
            return ValidateValueInternal().ToArray();

            IEnumerable<string> ValidateValueInternal()
            {
                foreach (var validator in attributes.OfType<IParameterValidator>())
                {
                    var errorMessage = validator.Validate(value, context);
                    // Whitespace or empty messages from a validator count as success.
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                        yield return errorMessage;
                }
            }
        }

        /// <inheritdoc />
        public string[] ValidateValue(object value) => ValidateValue(value, ValidationContext);

        /// <inheritdoc />
        public void ValidateWithException(object value, IParameterValidationContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            foreach (var validator in attributes.OfType<IParameterValidator>())
            {
                // The first validator to throw stops the loop; later validators are not run.
                validator.ValidateWithException(value, context);
            }
        }

        /// <inheritdoc />
        public IParameterValidationContext ValidationContext { get; set; }

        #endregion

        #region Implementation of IOwnedCommandParameter

        /// <inheritdoc />
        public void SetOwner(IParameterContainer owner) => Container = owner;

        #endregion

        /// <summary>
        /// Raises the <see cref="ParameterChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ParameterChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void RaiseParameterChanged(ParameterChangedEventArgs e)
        {
            // Subscribers run synchronously on the setter's thread, after the new value and
            // ownership are already in place.
            ParameterChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ParameterChanging"/> event.
        /// </summary>
        /// <param name="args">The <see cref="ParameterChangingEventArgs"/> instance containing the event data.</param>
        /// <returns><see langword="true"/> if the <see cref="ParameterChanged"/> event should be canceled;
        /// otherwise <see langword="false"/>.</returns>
        protected virtual bool RaiseParameterChanging(ParameterChangingEventArgs args)
        {
            ParameterChanging?.Invoke(this, args);
            // Handlers cancel by setting Cancel; when several handlers run, the last one to write
            // the flag wins.
            return args.Cancel;
        }

        /// <summary>
        /// Internal implementation of the <see cref="AddAttribute"/> method. Ensures a fluent style while deriving.
        /// </summary>
        private ICommandParameter AddAttributeInternal(IParameterAttribute attribute)
        {
            // register event handler
            attribute.PropertyChanged += OnAttributeChanged;
            // Adding the same attribute twice stores it twice and subscribes twice, so each of its
            // changes raises AttributeChanged twice.
            attributes.Add(attribute);
            // Back-reference to the owner; RemoveAttribute clears it again.
            attribute.Parameter = this;
            return this;
        }

        #region Event Handler Implementations

        /// <summary>
        /// Non-attribute senders are ignored so that AttributeChangedEventArgs never receives a
        /// null attribute.
        /// </summary>
        private void OnAttributeChanged(object sender, PropertyChangedEventArgs e)
        {
            // inform listener that the attribute has changed
            if (sender is IParameterAttribute attribute)
                AttributeChanged?.Invoke(this, new AttributeChangedEventArgs(this, attribute));
        }

        #endregion

        private readonly List<IParameterAttribute> attributes;
    }
}
