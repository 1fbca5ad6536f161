namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using BelneVel.Krl2.Annotations;
    using Landalia.TechnologyCore.ParameterAttributes;

    /// <summary>
    /// Represents a parameter that contains further nested parameters, also known as grouped parameters.
    /// <para>The type of this class is <see cref="ParameterContainer"/>.</para>
    /// </summary>
    /// <seealso cref="ICommandParameterGroup"/>
    [DebuggerDisplay("{Name}={Value}")]
    public class CommandParameterGroup : ICommandParameterGroup
    {
        /// <summary>
        /// Gets or sets the value contained by this parameter instance.
        /// </summary>
        /// <value>The value contained.</value>
        protected object CurrentValue { get; set; }

        /// <inheritdoc />
        public event EventHandler<AttributeChangedEventArgs> AttributeChanged;

        /// <inheritdoc />
        public event EventHandler<ParameterEventArgs> ParameterAdded;

        /// <inheritdoc />
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        /// <inheritdoc />
        public event EventHandler<ParameterChangingEventArgs> ParameterChanging;

        /// <inheritdoc />
        public event EventHandler<ParameterEventArgs> ParameterRemoved;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameterGroup"/> class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="type">The type of the parameter.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="name"/> refers to <see langword="null"/>.<para>-or-</para><paramref name="type"/> is
        /// <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="type"/> does not implement <see cref="IParameterContainer"/>.
        /// </exception>
        public CommandParameterGroup([NotNull] string name, Type type)
        {
            // Construction order matters: the type check runs before the attribute list exists, so
            // an invalid type fails before any state is built.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            this.Type = type ?? throw new ArgumentNullException(nameof(type));

            // ensure that the type implements IParameterContainer
            EnsureCorrectType(this.Type);

            attributes = new List<IParameterAttribute>();

            // As with other parameters, groups start with an accessibility attribute and no
            // validation context.
            AddAttribute(new AccessibilityAttribute());
            // set no validation context as default
            ValidationContext = NoValidationContext.Instance;
        }

        #region Implementation of INamed

        /// <inheritdoc />
        public string Name { get; }

        #endregion

        #region Implementation of IOwnedCommandParameter

        /// <inheritdoc cref="ICommandParameter.Container" />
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
            get => CurrentValue;
            // Unlike CommandParameterBase, there is no type conversion here; a value of any type
            // is accepted if validation passes.
            set => SetValueInternal(value);
        }

        #endregion

        #region Implementation of ICommandParameter

        /// <inheritdoc />
        public bool TryGetAttribute<TAttribute>(out TAttribute attribute)
        where TAttribute : class, IParameterAttribute
        {
            // Returns the first matching attribute only.
            attribute = attributes.OfType<TAttribute>().FirstOrDefault();
            return attribute != null;
        }

        /// <inheritdoc />
        public string[] ValidateValue(object value,
                                      [NotNull] IParameterValidationContext context)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            // All validators run; callers that want one message take the first.
            return ValidateValueInternal().ToArray();

            IEnumerable<string> ValidateValueInternal()
            {
                foreach (var validator in attributes.OfType<IParameterValidator>())
                {
                    var errorMessage = validator.Validate(value, context);
                    // Blank messages are treated as valid.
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
                // Stops at the first validator that throws.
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
            // The handler is detached before removal so the group stops reporting changes from
            // this attribute.
            attributes.Remove(attribute);
            attribute.Parameter = null;
            return this;
        }

        /// <inheritdoc />
        public IParameterValidationContext ValidationContext { get; set; }

        #endregion

        #region Implementation of IOwnedCommandParameter

        /// <inheritdoc />
        public void SetOwner(IParameterContainer owner) => Container = owner;

        #endregion

        /// <summary>
        /// Returns the concrete type so derived fluent calls keep the group type.
        /// </summary>
        private CommandParameterGroup AddAttributeInternal(IParameterAttribute attribute)
        {
            // register event handler
            attribute.PropertyChanged += OnAttributeChanged;
            attributes.Add(attribute);
            attribute.Parameter = this;
            return this;
        }

        /// <summary>
        /// Ensures that the <paramref name="type"/> implements <see cref="IParameterContainer"/>.
        /// </summary>
        /// <param name="type">The type to check.</param>
        /// <exception cref="ArgumentException"><paramref name="type"/> does not implement
        /// <see cref="IParameterContainer"/>.</exception>
        private void EnsureCorrectType(Type type)
        {
            // A null type never reaches here because the constructor checks for null first.
            if (!typeof(IParameterContainer).IsAssignableFrom(type))
                throw new ArgumentException($"The type {type.Name} must implement the {nameof(IParameterContainer)} interface.", nameof(type));
        }

        /// <summary>
        /// Exchanges the <see cref="CurrentValue"/> with the <paramref name="newValue"/>.
        /// </summary>
        /// <param name="newValue"> The new value to assign. </param>
        /// <returns> A reference to the old instance being exchanged.</returns>
        private object ExchangeValue(object newValue)
        {
            // reassign the parameter container
            var oldValue = CurrentValue;
            // The value is swapped before events are rewired, so bubbled child events always see
            // the new container as CurrentValue.
            CurrentValue = newValue;

            // detach events from old value
            if (oldValue is IParameterContainer oldContainer)
            {
                // The old container must be detached, or its child changes would still bubble up
                // through this group.
                oldContainer.ParameterChanged -= OnChildParameterChanged;
                oldContainer.ParameterAdded -= OnChildParameterAdded;
                oldContainer.ParameterRemoved -= OnChildParameterRemoved;
                oldContainer.AttributeChanged -= OnChildAttributeChanged;
            }

            // remove owner informations about this parameter on the old value
            SetValueOwner(oldValue, null);

            // attach events to new value
            if (newValue is IParameterContainer newContainer)
            {
                // Child events are re-raised with the child's event args, so the Parameter in them
                // is the nested parameter, not this group.
                newContainer.ParameterChanged += OnChildParameterChanged;
                newContainer.ParameterAdded += OnChildParameterAdded;
                newContainer.ParameterRemoved += OnChildParameterRemoved;
                newContainer.AttributeChanged += OnChildAttributeChanged;
            }

            // inform the new value about this parameter as its owner
            SetValueOwner(newValue, this);

            // The old value is returned only after ownership has been cleared, so the caller
            // receives a detached instance.
            return oldValue;
        }

        #region Event Handler Implementations

        /// <summary>
        /// Child attribute changes are forwarded unchanged, so e.Parameter names the nested
        /// parameter.
        /// </summary>
        private void OnChildAttributeChanged(object sender, AttributeChangedEventArgs e)
        {
            AttributeChanged?.Invoke(this, e);
        }

        private void OnAttributeChanged(object sender, PropertyChangedEventArgs e)
        {
            // inform listener that the attribute has changed
            if (sender is IParameterAttribute attribute)
                AttributeChanged?.Invoke(this, new AttributeChangedEventArgs(this, attribute));
        }

        /// <summary>
        /// ParameterAdded and ParameterRemoved are raised only for parameters inside the contained
        /// container, never by the group itself.
        /// </summary>
        private void OnChildParameterAdded(object sender, ParameterEventArgs e)
        {
            ParameterAdded?.Invoke(this, e);
        }

        private void OnChildParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            ParameterChanged?.Invoke(this, e);
        }

        private void OnChildParameterRemoved(object sender, ParameterEventArgs e)
        {
            ParameterRemoved?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Sets the value internally without converting and type check.
        /// </summary>
        /// <param name="value">The new value.</param>
        private void SetValueInternal(object value)
        {
            if (Equals(CurrentValue, value))
                return;

            // As in CommandParameterBase, an equal value skips validation and invalid values are
            // rejected before listeners run.
            var errorMessage = ValidateValue(value, ValidationContext).FirstOrDefault();
            if (errorMessage != null)
                throw new ParameterValidationException(this, errorMessage);

            var arguments = new ParameterChangingEventArgs(CurrentValue, value);
            ParameterChanging?.Invoke(this, arguments);

            if (!arguments.Cancel)
            {
                // On cancel nothing is exchanged and no ParameterChanged is raised.
                var oldValue = ExchangeValue(value);
                ParameterChanged?.Invoke(this, new ParameterChangedEventArgs(this, oldValue, value));
            }
        }

        /// <summary>
        /// Sets the value owner of a value contained by this instance, if the value supports it.
        /// </summary>
        /// <param name="value">The value to process.</param>
        /// <param name="owner">The value owner.</param>
        private void SetValueOwner(object value, ICommandParameter owner)
        {
            // Non-owner-aware values, including null, are ignored.
            if (value is ICommandParameterValue parameterValue)
                parameterValue.Owner = owner;
        }

        private readonly List<IParameterAttribute> attributes;
    }
}
