// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>A property of the host's UI that holds its own value of type T.</summary>
    public partial class UxProperty<T> : IProperty
    {
        private object value;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        /// <summary>When set, each value change is announced through PropertyChanged.</summary>
        public bool NotifyOnChanges { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsVisible { get; set; } = true;

        public Type PropertyType => typeof(T);

        public object Value
        {
            get => this.value ?? default(T);
            set
            {
                object converted = value is T || value == null ? value : Convert.ChangeType(value, typeof(T));
                if (Equals(this.value, converted))
                {
                    return;
                }

                this.value = converted;
                if (this.NotifyOnChanges)
                {
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Value)));
                }
            }
        }

        public IUnit Unit { get; set; }

        public IList<IAllowedValue> AllowedValues { get; set; }

        public IComparable AllowedMaximum { get; set; }

        public IComparable AllowedMinimum { get; set; }

        public PropertyConstraintType ConstraintType { get; set; }

        public bool IsPersistent { get; set; } = true;

        public int Order { get; set; }

        public double UnitMagnitude { get; private set; } = 1.0;

        public void SetUnitMagnitude(double magnitude) => this.UnitMagnitude = magnitude;

        /// <inheritdoc />
        public IPropertyContainer Container { get; set; }

        /// <summary>An unnamed property holding the given value (a command's argument); it is named after its type.</summary>
        public UxProperty(T value)
            : this(typeof(T).Name, value)
        {
        }

        public UxProperty()
        {
        }

        /// <summary>A property of the given name holding the given value.</summary>
        public UxProperty(string name, T value)
        {
            Name = name;
            Value = value;
        }
    }
}
