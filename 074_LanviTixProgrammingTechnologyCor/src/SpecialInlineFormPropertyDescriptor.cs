using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ParameterAttributes;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    ///     Represents a property descriptor for a special (ILF -> PropertyInspector) parameter that reads from and
    ///     writes to one and the same parameter.
    /// </summary>
    public sealed class SpecialInlineFormPropertyDescriptor<T> : AdaptablePropertyDescriptor, IDisposable
    {
        #region Fields

        private string displayName;

        /// <summary>Gets the value <see langword="true" /> if the object has already been disposed; otherwise, <see langword="false" />.</summary>
        private bool disposed;

        /// <summary>Determines the place where the parameter is to be displayed in the properties grid (category/group).</summary>
        private string group;

        private bool isReadOnly;

        /// <summary>Determines whether the parameter is visible or hidden.</summary>
        private bool isVisible;

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="PropertyDescriptor" /> class by using the specified name,
        ///     delegates to set and retrieve the value, the  type, and the specified attributes.
        /// </summary>
        /// <param name="name">The name of the property to be displayed.</param>
        /// <param name="getValue">Gets the value of the property.</param>
        /// <param name="setValue">Optional: Sets the value of the property.</param>
        /// <param name="parameter">The ILF parameter object to create the property descriptor object for.</param>
        public SpecialInlineFormPropertyDescriptor(string name, Func<T> getValue, Action<T> setValue, ICommandParameter parameter)
        {
            GetValue = getValue ?? throw new ArgumentNullException(nameof(getValue));
            SetValue = setValue;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));

            Metadata = new Dictionary<string, object>();
            // Must run before the event handlers are attached; the parameter's attributes define
            // visibility, read-only state and category.
            UpdateParameterBasedValues();
            SetAllowedValues();
            SetValidation();
            SetUnit();
            parameter.ParameterChanged += OnParameterChanged;
            parameter.AttributeChanged += OnParameterAttributesChanged;
        }

        private void UpdateParameterBasedValues()
        {
            this.DisplayName = this.Parameter.GetDisplayName();
            this.IsVisible = this.Parameter.IsVisible();
            // A property without a setter is always read-only, whatever the parameter says.
            this.IsReadOnly = this.Parameter.IsReadonly() || this.SetValue == null;
            // ReSharper disable once PossibleNullReferenceException
            this.Category = this.Parameter.GetGroup(() => null);
        }

        /// <inheritdoc />
        ~SpecialInlineFormPropertyDescriptor()
        {
            // The finalizer does not detach events, because the parameter object may already be
            // finalized.
            Dispose(false);
        }

        /// <inheritdoc />
        /// <summary>
        ///     Releases all managed and unmanaged resources used by the current instance of the
        ///     <see cref="SpecialInlineFormPropertyDescriptor{T}" />.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>The ILF parameter that the property descriptor object is created for.</summary>
        public ICommandParameter Parameter { get; }

        /// <inheritdoc />
        public override string Category { get; set; }

        /// <inheritdoc />
        public override string Description { get; set; }

        /// <inheritdoc />
        public override string DisplayName
        {
            get => this.displayName;

            set
            {
                if (value == this.displayName)
                {
                    return;
                }

                this.displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        /// <inheritdoc />
        public override string Group
        {
            get => this.group;

            set
            {
                if (value == this.group)
                {
                    return;
                }

                this.group = value;
                OnPropertyChanged(nameof(Group));
            }
        }

        /// <inheritdoc />
        public override bool IsReadOnly
        {
            get => this.isReadOnly;

            set
            {
                if (value == this.isReadOnly)
                {
                    return;
                }

                this.isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        /// <inheritdoc />
        public override bool IsVisible
        {
            get => this.isVisible;

            set
            {
                if (value == this.isVisible)
                {
                    return;
                }

                this.isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <inheritdoc />
        public override IDictionary<string, object> Metadata { get; set; }

        /// <inheritdoc />
        public override string Name { get; }

        /// <inheritdoc />
        public override Type PropertyType => typeof(T);

        /// <inheritdoc />
        public override object Value
        {
            get => GetValue();
            set
            {
                if (IsReadOnly)
                {
                    throw new InvalidOperationException("Property \"" + Name + "\" is read only.");
                }

                // Setting an equal value is ignored, so no write happens and no change
                // notification is raised.
                if (Equals(value, GetValue()))
                {
                    return;
                }

                // The cast throws if the value is not of type T; Validate does not stop this,
                // because it accepts a value of another type.
                SetValue((T) value);
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        ///     The delegate providing the get logic for the <see cref="Value" />. It will be used to
        ///     dynamically update the displayed value.
        /// </summary>
        internal Func<T> GetValue { get; set; }

        /// <summary>
        ///     The delegate providing the set logic for the <see cref="Value" />. May be null if the
        ///     property is read-only.
        /// </summary>
        internal Action<T> SetValue { get; set; }

        private void DetachFromEvents()
        {
            // Detaching twice is avoided, so repeated Dispose calls do nothing.
            if (this.disposed)
            {
                return;
            }

            this.Parameter.ParameterChanged -= OnParameterChanged;
            this.Parameter.AttributeChanged -= OnParameterAttributesChanged;
        }

        /// <inheritdoc />
        /// <summary>
        ///     Releases all managed and unmanaged especially the event handlers to the corresponding ilf
        ///     parameter object resources used by the current instance of the
        ///     <see cref="SpecialInlineFormPropertyDescriptor{T}" />.
        /// </summary>
        /// <param name="disposing">
        ///     <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" />
        ///     to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                    DetachFromEvents();
            }

            this.disposed = true;
        }

        private void OnParameterAttributesChanged(object sender, AttributeChangedEventArgs e)
        {
            UpdateParameterBasedValues();
        }

        /// <summary>
        /// A change in the parameter's value is passed on so the grid reads the value again through
        /// GetValue.
        /// </summary>
        private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            RaiseValueChanged();
        }

        private void SetAllowedValues()
        {
            var allowedValues = this.Parameter.GetAllowedValues();

            if (allowedValues != null)
            {
                var allowed = new List<AllowedValue>();
                foreach (PossibleValue value in allowedValues)
                {
                    allowed.Add(new AllowedValue(value.Value, value.DisplayName));
                }

                PropertyDescriptorMetadata.SetAllowedValues(this, allowed);
            }
        }

        private void SetUnit()
        {
            string unit = this.Parameter.GetUnit(() => null);
            if (unit != null)
            {
                PropertyDescriptorMetadata.SetUnit(this, unit);
            }
        }

        private void SetValidation()
        {
            PropertyDescriptorMetadata.AddValidation(this, Validate);
        }

        /// <summary>
        /// Returns null when the value is valid, otherwise the messages joined one per line; null
        /// values and values of another type are not checked.
        /// </summary>
        private string Validate(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value.GetType() != this.Parameter.Type)
            {
                return null;
            }

            try
            {
                var validationResult = this.Parameter.ValidateValue(value);
                if (validationResult.Any())
                {
                    return string.Join(Environment.NewLine, validationResult);
                }
            }
            catch (Exception e)
            {
                // An exception from the parameter's validation is shown as the validation message
                // instead of being thrown.
                return e.Message;
            }

            return null;
        }
    }
}
