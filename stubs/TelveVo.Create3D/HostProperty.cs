// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelveVo.Create3D
{
    /// <summary>A simulation property the host creates on a statement: name, type and value.</summary>
    internal sealed partial class HostProperty : IProperty
    {
        private object value;

        public HostProperty(string name, Type propertyType, object value)
        {
            this.Name = name;
            this.PropertyType = propertyType;
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public string Category => null;

        public string Description { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsVisible { get; set; } = true;

        public Type PropertyType { get; }

        public IUnit Unit => null;

        public IList<IAllowedValue> AllowedValues { get; } = new List<IAllowedValue>();

        public IComparable AllowedMaximum { get; set; }

        public IComparable AllowedMinimum { get; set; }

        public object Value
        {
            get => this.value;
            set
            {
                if (Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Value)));
            }
        }

        public PropertyConstraintType ConstraintType { get; set; }

        public bool IsPersistent { get; set; } = true;

        public int Order { get; set; }

        public double UnitMagnitude { get; private set; } = 1.0;

        public void SetUnitMagnitude(double magnitude) => this.UnitMagnitude = magnitude;

        /// <inheritdoc />
        public IPropertyContainer Container { get; set; }
    }
}
