/*
 * Holds a value of any type in memory and exposes it through the same value interface as the
 * parameter values, so it can be listed and shown beside them. Setting Value stores it, marks it
 * changed and raises both notifications. Nothing is read or written elsewhere, so UpdateParameters
 * can only clear the changed flag. Validate accepts everything unless a derived class overrides
 * it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A value that is not a parameter of the safety configuration: it is held here and only
    /// compared or shown.
    /// </summary>
    public class LocalValueData<T> : IValueData
    {
        private T value;

        public LocalValueData(T value, T defaultValue, string id, string label, string unit)
        {
            this.value = value;
            this.DefaultValue = defaultValue;
            this.Id = id;
            this.Label = label;
            this.Unit = unit;
        }

        /// <summary>
        /// For derived classes: the id serves as the label, the unit is empty and the value starts
        /// at the default.
        /// </summary>
        protected LocalValueData(string id, T defaultValue, EventHandler<EventArgs> valueChanged)
            : this(defaultValue, defaultValue, id, id, string.Empty)
        {
            if (valueChanged != null)
            {
                this.ValueChanged += valueChanged;
            }
        }

        public event EventHandler<EventArgs> ValueChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return this.value; }
            set
            {
                // Equal values raise no events and leave ValueHasChanged untouched.
                if (Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                this.ValueHasChanged = true;
                // A null property name signals that all properties changed, which covers Value,
                // CurrentValue and ValueHasChanged at once.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
                this.ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public T DefaultValue { get; }

        public string CurrentValue
        {
            get { return Convert.ToString(this.Value, CultureInfo.CurrentCulture); }
            // Text is converted with the current culture, the same culture used to show it.
            set { this.Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.CurrentCulture); }
        }

        public string DefaultValueString => Convert.ToString(this.DefaultValue, CultureInfo.CurrentCulture);

        public string Description => string.Empty;

        public string GroupDescription => string.Empty;

        public string GroupLabel => string.Empty;

        public bool HasError => !string.IsNullOrEmpty(this.Error);

        public string Id { get; }

        public string Label { get; }

        public string ParentName => string.Empty;

        public string Unit { get; }

        public bool ValueHasChanged { get; set; }

        public string Error => this.Validate();

        public string this[string columnName] => this.Error;

        public void ToDefault()
        {
            this.Value = this.DefaultValue;
        }

        /// <summary>
        /// reloadValues has no effect, because the value lives only in this object.
        /// </summary>
        public void UpdateParameters(bool reloadValues, bool resetChanges)
        {
            if (resetChanges)
            {
                this.ValueHasChanged = false;
            }
        }

        protected virtual string Validate()
        {
            return null;
        }
    }
}
