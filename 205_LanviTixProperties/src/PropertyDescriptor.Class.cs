using System;
using System.Collections.Generic;

namespace LanviTix.Properties
{
    /// <summary>
    /// A property shown in the property box: its value is held by the descriptor or, when
    /// <see cref="GetValue"/>/<see cref="SetValue"/> are given, read and written through them.
    /// </summary>
    public class PropertyDescriptor : AdaptablePropertyDescriptor
    {
        private object value;
        private string group;
        private string category;
        private string displayName;
        private string description;
        private bool isReadOnly;
        private bool isVisible = true;

        public PropertyDescriptor(string name, Type propertyType)
        {
            this.Name = name;
            this.PropertyType = propertyType;
            this.Metadata = new ObservableDictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>Reads the value from outside storage; null keeps the value in the descriptor.</summary>
        public Func<object> GetValue { get; set; }

        /// <summary>Writes the value to outside storage; null keeps the value in the descriptor.</summary>
        public Action<object> SetValue { get; set; }

        public override string Name { get; }

        public override Type PropertyType { get; }

        public override string Group
        {
            get => this.group;
            set => this.Set(ref this.group, value, nameof(this.Group));
        }

        public override string Category
        {
            get => this.category;
            set => this.Set(ref this.category, value, nameof(this.Category));
        }

        /// <summary>The text shown for the property; its name until set.</summary>
        public override string DisplayName
        {
            get => this.displayName ?? this.Name;
            set => this.Set(ref this.displayName, value, nameof(this.DisplayName));
        }

        public override string Description
        {
            get => this.description;
            set => this.Set(ref this.description, value, nameof(this.Description));
        }

        public override bool IsReadOnly
        {
            get => this.isReadOnly;
            set => this.Set(ref this.isReadOnly, value, nameof(this.IsReadOnly));
        }

        public override bool IsVisible
        {
            get => this.isVisible;
            set => this.Set(ref this.isVisible, value, nameof(this.IsVisible));
        }

        public override IDictionary<string, object> Metadata { get; set; }

        public override object Value
        {
            get => this.GetValue != null ? this.GetValue() : this.value;
            set
            {
                if (Equals(this.Value, value))
                {
                    return;
                }

                if (this.SetValue != null)
                {
                    this.SetValue(value);
                }
                else
                {
                    this.value = value;
                }

                this.OnPropertyChanged(nameof(this.Value));
            }
        }

        /// <summary>A new descriptor with the same name, type, texts, flags, value access and a copy of the metadata.</summary>
        public PropertyDescriptor Copy()
        {
            var copy = (PropertyDescriptor)this.MemberwiseClone();
            copy.Metadata = new ObservableDictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            foreach (KeyValuePair<string, object> entry in this.Metadata)
            {
                copy.Metadata.Add(entry.Key, entry.Value);
            }

            copy.ClearHandlers();
            return copy;
        }

        private void Set<TField>(ref TField field, TField newValue, string propertyName)
        {
            if (EqualityComparer<TField>.Default.Equals(field, newValue))
            {
                return;
            }

            field = newValue;
            this.OnPropertyChanged(propertyName);
        }
    }
}
