namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using BelneVel.AtomsServices.Model;

    /// <summary>
    /// A value of the editor that is not stored in a property node but read and written through actions:
    /// the value is one of the keys of <typeparamref name="T"/>, shown and chosen by its text.
    /// </summary>
    /// <typeparam name="T">The type of the value (an enumeration).</typeparam>
    public class ActionValue<T> : ITypedValueData<string>
    {
        private readonly Func<T> getValue;
        private readonly Action<T> setValue;
        private readonly IDictionary<T, string> texts;
        private readonly T defaultValue;
        private string unit;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionValue{T}"/> class.
        /// </summary>
        /// <param name="name">The name (path) of the value.</param>
        /// <param name="getValue">Reads the current value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="setValue">Writes a chosen value.</param>
        /// <param name="texts">The values that can be chosen, with their texts.</param>
        public ActionValue(string name, Func<T> getValue, T defaultValue, Action<T> setValue, IDictionary<T, string> texts)
        {
            if (getValue == null)
            {
                throw new ArgumentNullException("getValue");
            }

            if (setValue == null)
            {
                throw new ArgumentNullException("setValue");
            }

            if (texts == null)
            {
                throw new ArgumentNullException("texts");
            }

            this.Name = name;
            this.getValue = getValue;
            this.setValue = setValue;
            this.texts = texts;
            this.defaultValue = defaultValue;
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc/>
        public event EventHandler<EventArgs> ValueChanged;

        /// <inheritdoc/>
        public string Name { get; private set; }

        /// <inheritdoc/>
        public string Description
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Gets the text of the current value.
        /// </summary>
        public string Value
        {
            get { return this.GetText(this.getValue()); }

            set
            {
                // A text that names none of the values is an error of the caller: it is left unchanged.
                var entry = this.texts.FirstOrDefault(pair => pair.Value == value);
                if (entry.Value == null)
                {
                    throw new ArgumentException("Unknown value: " + value, "value");
                }

                if (EqualityComparer<T>.Default.Equals(entry.Key, this.getValue()))
                {
                    return;
                }

                this.setValue(entry.Key);
                this.ValueHasChanged = true;
                this.FirePropertyChanged("Value", "TextValue", "ValueHasChanged");
                var handler = this.ValueChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <inheritdoc/>
        public string DefaultValue
        {
            get { return this.GetText(this.defaultValue); }
        }

        /// <inheritdoc/>
        public string TextValue
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        /// <inheritdoc/>
        public string DefaultTextValue
        {
            get { return this.DefaultValue; }
        }

        /// <inheritdoc/>
        public string Unit
        {
            get { return this.unit; }
            set { this.unit = value; }
        }

        /// <inheritdoc/>
        public bool HasError
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public bool ValueHasChanged { get; private set; }

        /// <inheritdoc/>
        public string Error
        {
            get { return null; }
        }

        /// <inheritdoc/>
        public string this[string columnName]
        {
            get { return null; }
        }

        /// <summary>
        /// Raises PropertyChanged for each of the names (e.g. after the value was changed by its action elsewhere).
        /// </summary>
        public void FirePropertyChanged(params string[] names)
        {
            var handler = this.PropertyChanged;
            if (handler == null)
            {
                return;
            }

            foreach (var name in names)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private string GetText(T value)
        {
            string text;
            return this.texts.TryGetValue(value, out text) ? text : value.ToString();
        }
    }
}
