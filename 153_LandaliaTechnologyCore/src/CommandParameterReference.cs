namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using BelneVel.Krl2.Annotations;
    using Landalia.TechnologyCore.ParameterAttributes;

    /// <summary>
    /// <para>Represents a parameter providing access to members of other parameters.</para>
    /// </summary>
    /// <seealso cref="ICommandParameterReference"/>
    [DebuggerDisplay("{Name}={Value}")]
    public class CommandParameterReference : ICommandParameterReference
    {
        #region Binding

        /// <summary>
        /// Gets or sets a function that returns the current value from the passed <see cref="ICommandParameter"/>.
        /// <para>
        /// The function should extract the return value from the passed parameter. Most commonly you simply return
        /// the <see cref="ICommandParameter.Value"/> property of the passed parameter, but you can also extract a
        /// struct member from it or retrieve information form some other properties.
        /// </para>
        /// </summary>
        /// <value> A function that returns the current value from the passed <see cref="ICommandParameter"/>. </value>
        /// <exception cref="ArgumentNullException"> <paramref name="value"/> is <see langword="null"/>. </exception>
        public Func<ICommandParameter, object> Getter
        {
            get => getter;
            set
            {
                // A null getter is rejected, so once assigned the Getter can never be null again.
                getter = value ?? throw new ArgumentNullException(nameof(value));
                // The cache is refreshed immediately and raises ParameterChanged if the read value
                // differs from the previous one.
                CurrentValue = getter(ReferencedParameter);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether setting a value equal to the current value is ignored.
        /// </summary>
        /// <value><see langword="true"/> if equal values are ignored; otherwise, <see langword="false"/>.</value>
        public bool IgnoreEqualValues { get; set; }

        /// <summary>
        /// Gets or sets an action that applies a certain value to the passed
        /// <see cref="ICommandParameter"/>.
        /// <para>
        /// The function should apply the passed value to the appropriate member of the struct, or use it to
        /// modify other properties of the passed parameter. If it is intended to make a reference parameter read
        /// only intentionally then <see langword="null"/> can be used.
        /// </para>
        /// </summary>
        /// <value>
        /// A function that applies a certain value to the passed <see cref="ICommandParameter"/>.
        /// </value>
        public Action<ICommandParameter, object> Setter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the validation should be enabled or not.
        /// <para>
        /// The validation occurs when the <see cref="Setter"/> property should be invoked and validates the value
        /// against the attributes of this parameter.
        /// </para>
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the validation before invoking the <see cref="Setter"/> should be enabled;
        /// otherwise, <see langword="false"/>.
        /// </value>
        public bool ValidationEnabled { get; set; }

        #endregion

        #region Implementation of ICommandParameter

        /// <inheritdoc cref="ICommandParameter.AttributeChanged"/>
        public event EventHandler<AttributeChangedEventArgs> AttributeChanged;

        /// <inheritdoc cref="ICommandParameter.ParameterChanged"/>
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        /// <inheritdoc cref="ICommandParameter.ParameterChanging"/>
        public event EventHandler<ParameterChangingEventArgs> ParameterChanging;

        #region Implementation of INamed

        /// <inheritdoc />
        public string Name { get; }

        #endregion

        #region Implementation of IOwnedCommandParameter

        /// <inheritdoc cref="ICommandParameter.Container"/>
        public IParameterContainer Container { get; private set; }

        #endregion

        #region Implementation of IReferenceProvider

        /// <inheritdoc />
        public Type Type { get; }

        #endregion

        #region Implementation of IValueProvider

        /// <inheritdoc />
        public IReadOnlyList<IParameterAttribute> Attributes => attributes;

        /// <inheritdoc />
        public object Value
        {
            get
            {
                // Until a Getter is assigned, reading Value throws.
                if (Getter == null)
                    throw new InvalidOperationException($"No getter was provided for the parameter {Name} "
                    + $"to get the value from it's referenced parameter {ReferencedParameter.Name}");

                // Value always reads live from the referenced parameter rather than from the
                // cached CurrentValue.
                return Getter(ReferencedParameter);
            }
            // Writes go through Setter; a null Setter makes the reference read-only and writing
            // throws.
            set => SetValueInternal(value);
        }

        /// <inheritdoc/>
        public bool TryGetAttribute<T>(out T attribute)
        where T : class, IParameterAttribute
        {
            attribute = attributes.OfType<T>().FirstOrDefault();
            return attribute != null;
        }

        /// <inheritdoc />
        public string[] ValidateValue(object value,
                                      [NotNull] IParameterValidationContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            return ValidateValueInternal().ToArray();

            IEnumerable<string> ValidateValueInternal()
            {
                // Validation here uses this reference's own attributes, not those of the
                // referenced parameter.
                foreach (var validator in attributes.OfType<IParameterValidator>())
                {
                    var errorMessage = validator.Validate(value, context);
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
                validator.ValidateWithException(value, context);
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
            attributes.Remove(attribute);
            attribute.Parameter = null;
            return this;
        }

        /// <inheritdoc />
        public IParameterValidationContext ValidationContext { get; set; }

        #endregion

        /// <summary>
        /// Gets the referenced parameter.
        /// </summary>
        /// <value>The referenced parameter.</value>
        public ICommandParameter ReferencedParameter { get; }

        #region Implementation of IOwnedCommandParameter

        /// <inheritdoc />
        public void SetOwner(IParameterContainer owner) => Container = owner;

        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameterReference"/> class.
        /// </summary>
        /// <param name="name">The name of this parameter instance.</param>
        /// <param name="type">The type of the referenced object or member.</param>
        /// <param name="referencedParameter">The referenced parameter.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name"/>, <paramref name="type"/> or <paramref name="referencedParameter"/> refers to <see langword="null"/>.
        /// </exception>
        public CommandParameterReference([NotNull] string name,
                                         [NotNull] Type type,
                                         [NotNull] ICommandParameter referencedParameter)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Type = type ?? throw new ArgumentNullException(nameof(type));
            ReferencedParameter = referencedParameter ??
                                  throw new ArgumentNullException(nameof(referencedParameter));

            // Subscribing here ties this reference's lifetime to the referenced parameter, because
            // the parameter holds the handler; nothing in this class ever unsubscribes.
            AttachEvents();

            // enable validation to prevent invalid values to be queried for binding
            ValidationEnabled = true;
            // Equal values are skipped by default, unlike the unconditional equality check in the
            // other parameter types.
            IgnoreEqualValues = true;
            attributes = new List<IParameterAttribute>();

            // References are not persisted, since their value derives from the referenced
            // parameter.
            AddAttribute(new AccessibilityAttribute {IsPersistent = false});

            // set no validation context as default
            ValidationContext = NoValidationContext.Instance;
        }

        /// <summary>
        /// Sets the reference as position name for the <see cref="ReferencedParameter"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Only parameter references of type string can be set as position name.
        /// <para>-or-</para>
        /// No parameter attribute of type position was found.
        /// </exception>
        public void SetAsPositionName()
        {
            // The type must be exactly string; derived or assignable types are not accepted.
            if (Type != typeof(string))
                throw new InvalidOperationException($"Only parameter references of type string can be set as position name");

            // Registers this reference on the referenced parameter's position attribute,
            // overwriting any earlier position name parameter.
            if (ReferencedParameter.TryGetPositionAttribute(out var positionAttribute))
                positionAttribute.PositionNameParameter = this;
            else
                throw new InvalidOperationException($"The parameter {ReferencedParameter?.Name} does not contain the position attribute");
        }

        #region Event Handler Implementation

        private void OnVariableChanged(object sender, VariableChangedEventArgs e)
        {
            // Variable changes re-read the value the same way as parameter changes.
            UpdateValue();
        }

        private void OnAttributeChanged(object sender, PropertyChangedEventArgs e)
        {
            // inform listener that the attribute has changed
            if (sender is IParameterAttribute attribute)
                AttributeChanged?.Invoke(this, new AttributeChangedEventArgs(this, attribute));
        }

        /// <summary>
        /// Called when the referenced parameter has changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="ParameterChangedEventArgs"/> instance containing the event data.</param>
        private void OnReferencedParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            // Each referenced change re-reads through the Getter; a change in an unrelated part of
            // the value yields an equal result and raises nothing.
            UpdateValue();
        }

        #endregion

        private CommandParameterReference AddAttributeInternal(IParameterAttribute attribute)
        {
            // register event handler
            attribute.PropertyChanged += OnAttributeChanged;
            attributes.Add(attribute);
            attribute.Parameter = this;
            return this;
        }

        /// <summary>
        /// Attaches the events.
        /// </summary>
        private void AttachEvents()
        {
            ReferencedParameter.ParameterChanged += OnReferencedParameterChanged;

            if (ReferencedParameter is IVariableCommandParameter variableParameter)
                variableParameter.VariableChanged += OnVariableChanged;
        }

        /// <summary>
        /// Converts the passed <paramref name="value"/> based on the <see cref="Type"/> property.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The converted value, or <see langword="null"/> if <paramref name="value"/> is <see langword="null"/>.</returns>
        /// <exception cref="ArgumentException">
        /// The value can't be converted to the specified <see cref="Type"/>.
        /// </exception>
        private object ConvertValue(object value)
        {
            // Null passes through unconverted, so the Setter may receive null even for value
            // types.
            if (value == null)
                return null;

            var valueType = value.GetType();

            if (Type.IsAssignableFrom(valueType))
            {
                return value;
            }
            else
            {
                try
                {
                    // Conversion uses the invariant culture, so "1.5" parses the same on any
                    // machine.
                    return Convert.ChangeType(value, Type, CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {
                    // Only InvalidCastException is wrapped; format and overflow errors propagate
                    // unchanged.
                    throw new ArgumentException($"The parameter {Name} can not convert the value {value}(Type={valueType}) into" +
                        $" the type {Type.Name}.");
                }
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value to pass to the <see cref="Setter"/>.</param>
        private void SetValue(object value)
        {
            // The old value in the event args is the cached value, which can be stale if the
            // referenced parameter changed without raising an event.
            var arguments = new ParameterChangingEventArgs(CurrentValue, value);
            ParameterChanging?.Invoke(this, arguments);

            if (!arguments.Cancel)
            {
                // Setter must modify the referenced parameter; UpdateValue then reads back through
                // the Getter, so ParameterChanged reports what was actually stored.
                Setter(ReferencedParameter, value);
                UpdateValue();
            }
        }

        /// <summary>
        /// Sets the value internally.
        /// <para>Does all type checks and conversion.</para>
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetValueInternal(object value)
        {
            // Checked first, so a read-only reference fails before conversion or validation.
            if (Setter == null)
                throw new InvalidOperationException($"No setter was provided for the parameter {Name} " +
                                                    $"to set the value to it's referenced parameter {ReferencedParameter.Name}");

            var convertedValue = ConvertValue(value);

            // The comparison uses the cached value after conversion, for example "5" converted to
            // int 5 equals a cached 5 and is skipped.
            if (IgnoreEqualValues && Equals(CurrentValue, convertedValue))
                return;

            if (ValidationEnabled)
            {
                var errorMessage = ValidateValue(convertedValue, ValidationContext).FirstOrDefault();
                if (errorMessage != null)
                    throw new ParameterValidationException(this, errorMessage);
            }

            SetValue(convertedValue);
        }

        /// <summary>
        /// Forces the read of the referenced <see cref="ICommandParameter.Value"/>.
        /// <para>Raises the <see cref="ParameterChanged"/> event if the value has changed.</para>
        /// </summary>
        private void UpdateValue()
        {
            // Reading Value throws when no Getter was set.
            CurrentValue = Value;
        }

        private readonly List<IParameterAttribute> attributes;
        private object currentValue;
        private Func<ICommandParameter, object> getter;

        #region Properties

        /// <summary>
        /// Gets or sets the current data value.
        /// </summary>
        /// <value>The data.</value>
        private object CurrentValue
        {
            get => currentValue;

            set
            {
                // find the former data value
                var oldValue = currentValue;

                // Equals avoids events for equal boxed values, for example two boxed ints both
                // holding 3.
                if (Equals(value, oldValue))
                    return;

                currentValue = value;

                // raise event
                ParameterChanged?.Invoke(this, new ParameterChangedEventArgs(this, oldValue, currentValue));
            }
        }

        #endregion
    }
}
