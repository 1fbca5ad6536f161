/*
 * Implements the common life cycle of a parameter value. The description is looked up lazily by id
 * through the owner's parameter access, and UpdateParameters reads the stored value into the local
 * field. Each assignment to Value is first written back through WriteValue and kept only if the
 * store accepts it. Text goes through FormatValue and TryParse with the owner's number format, and
 * Validate, overridden per type, feeds Error, HasError and GetPlausibilityErrorInfo. Derived
 * classes change the store by overriding ReadValue and WriteValue.
 */
using System;
using System.Globalization;
using BelneVel.Common.ViewModel;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// One parameter value of a parameter data object. The value is read from and written to the
    /// owner's parameter access under the parameter id; its description comes from the parameter
    /// info of that id.
    /// </summary>
    public abstract class ValueDataBase<T> : PropertyChangedNotifier, IInternalValueData
        where T : IConvertible
    {
        /// <summary>
        /// Local copy of the value; it changes only through Value or a reload.
        /// </summary>
        private T value;
        private Parameter parameter;

        protected ValueDataBase(ParameterDataObject owner, string id, bool readOnly, EventHandler<EventArgs> valueChanged)
        {
            // Owner and id are required; null throws at construction.
            this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
            this.Id = id ?? throw new ArgumentNullException(nameof(id));
            this.IsReadOnly = readOnly;
            if (valueChanged != null)
            {
                this.ValueChanged += valueChanged;
            }
        }

        public event EventHandler<EventArgs> ValueChanged;

        public ParameterDataObject Owner { get; }

        public string Id { get; protected set; }

        public bool IsReadOnly { get; }

        public Parameter Parameter
        {
            get
            {
                // The cached description is refreshed when it is missing or when a derived class
                // changed Id, so it matches the current id. Without parameter access it stays null
                // and is looked up again on the next call.
                if (this.parameter == null || this.parameter.Id != this.Id)
                {
                    this.parameter = this.Owner.ParameterAccess?.GetParameterInfo(this.Id) as Parameter;
                }

                return this.parameter;
            }
        }

        public T Value
        {
            get { return this.value; }
            set
            {
                // Equal values skip the write, the state change and the events.
                if (Equals(this.value, value))
                {
                    return;
                }

                // If the store refuses the value, nothing changes and no events are raised, so the
                // shown value stays the stored one.
                if (!this.WriteValue(value))
                {
                    return;
                }

                this.value = value;
                this.ValueHasChanged = true;
                this.OnValueChanged();
            }
        }

        public T DefaultValue
        {
            get
            {
                object defaultValue = this.Parameter?.DefaultValue;
                // The description's default is converted with the invariant culture; without a
                // description the type's default is used, such as 0 or null.
                return defaultValue == null ? default(T) : (T)Convert.ChangeType(defaultValue, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        public string CurrentValue
        {
            get { return this.FormatValue(this.Value); }
            set
            {
                // Unparsable text is ignored, and the current value is kept.
                if (this.TryParse(value, out T parsed))
                {
                    this.Value = parsed;
                }
            }
        }

        public string DefaultValueString => this.FormatValue(this.DefaultValue);

        public string Description => this.Parameter?.Owner?.Description ?? string.Empty;

        public string GroupDescription => this.Parameter?.Owner?.Description ?? string.Empty;

        public string GroupLabel => this.Parameter?.Owner?.Label ?? string.Empty;

        /// <summary>
        /// Falls back to the id when no description is found.
        /// </summary>
        public virtual string Label => this.Parameter?.Name ?? this.Id;

        public string ParentName => (this.Owner as INamedObject)?.Name ?? string.Empty;

        public string Unit => this.Parameter?.Unit ?? string.Empty;

        public bool ValueHasChanged { get; set; }

        public bool HasError => !string.IsNullOrEmpty(this.Error);

        public string Error => this.Validate();

        public string this[string columnName] => this.Error;

        public virtual string FormatValue(T formatValue)
        {
            return Convert.ToString(formatValue, this.Owner.ParamNumberFormat);
        }

        public void ToDefault()
        {
            this.Value = this.DefaultValue;
        }

        public virtual void UpdateParameters(bool reloadValues, bool resetChanges)
        {
            if (reloadValues)
            {
                // Reloading sets the field directly and skips WriteValue, ValueHasChanged and
                // ValueChanged.
                this.value = this.ReadValue();
            }

            if (resetChanges)
            {
                this.ValueHasChanged = false;
            }

            // Always signals that every property may have changed.
            this.FirePropertyChanged(null);
        }

        public PlausibilityErrorInfo GetPlausibilityErrorInfo()
        {
            string error = this.Validate();
            // The message arguments are the owner's name, the label, the shown value and the error
            // text.
            return string.IsNullOrEmpty(error) ? null : new PlausibilityErrorInfo("InvalidParameterValue", this.ParentName, this.Label, this.CurrentValue, error);
        }

        protected virtual bool TryParse(string text, out T parsed)
        {
            try
            {
                // Example for int: "abc" raises a format error and "99999999999" overflows; both
                // are caught below and return false.
                parsed = (T)Convert.ChangeType(text, typeof(T), this.Owner.ParamNumberFormat);
                return true;
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            parsed = default(T);
            return false;
        }

        protected virtual string Validate()
        {
            return null;
        }

        /// <summary>
        /// The stored value: the owner's parameter value of this id.
        /// </summary>
        protected virtual T ReadValue()
        {
            // Without parameter access the local value is returned unchanged, so a reload keeps
            // it.
            return this.Owner.ParameterAccess != null ? this.Owner.ParameterAccess.GetParameterValue<T>(this.Id) : this.value;
        }

        /// <summary>
        /// Stores a new value; false when the store refuses it.
        /// </summary>
        protected virtual bool WriteValue(T newValue)
        {
            // Without parameter access every value is accepted and held only locally.
            return this.Owner.ParameterAccess == null || this.Owner.ParameterAccess.SetParameterValue(this.Id, newValue);
        }

        protected void OnValueChanged()
        {
            // Raised after the field and the flag are updated, so listeners read the new state.
            this.FirePropertyChanged("Value", "CurrentValue", "ValueHasChanged");
            this.ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
