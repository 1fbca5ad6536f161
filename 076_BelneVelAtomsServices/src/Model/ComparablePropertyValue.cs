using System;
using Syritia.ObjectStore;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Model
{
    /// <summary>
    /// A property value that must lie in a range (both ends included); a value outside it is an error like one of the
    /// wrong type.
    /// </summary>
    public class ComparablePropertyValue<T> : PropertyValue<T> where T : IConvertible, IComparable<T>
    {
        public ComparablePropertyValue(IObjectStore objectStore, IPropertiesNode propertiesNode, string propertyPath, T defaultValue, T minimum, T maximum)
            : base(objectStore, propertiesNode, propertyPath, defaultValue, false)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
            this.DoErrorCheck();
        }

        public T Minimum { get; private set; }

        public T Maximum { get; private set; }

        protected override void DoErrorCheck()
        {
            base.DoErrorCheck();
            if (this.HasError)
            {
                return;
            }

            var value = this.ConvertValue(this.TextValue);
            if (value.CompareTo(this.Minimum) < 0 || value.CompareTo(this.Maximum) > 0)
            {
                this.Error = "PropertyValue_OutOfRange";
            }
        }
    }
}
