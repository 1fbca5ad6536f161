/*
 * Converts the value to the property's type with the invariant culture and checks it against a
 * fixed lower bound. Null means valid; otherwise a localized message naming the bound is returned.
 * Only the bound is null-checked in the constructor.
 */
using System;
using System.Globalization;
using LanviTix.Properties.Properties;

namespace LanviTix.Properties.Validation
{
    public class MinimumValidationRule : IPropertyValidation
    {
        private readonly IComparable allowedMinimum;
        private readonly Type propertyType;

        public MinimumValidationRule(IComparable allowedMaximum, Type propertyType)
        {
            this.allowedMinimum = allowedMaximum ?? throw new ArgumentNullException("allowedMaximum");
            this.propertyType = propertyType;
        }

        public string Validate(object value)
        {
            var converted = (IComparable)Convert.ChangeType(value, this.propertyType, CultureInfo.InvariantCulture);
            if (converted == null)
            {
                return "Value must be an IComparable";
            }

            // With a minimum of 5, a value of 5 compares to 0 and passes, while 4 gives a positive
            // result and fails.
            return this.allowedMinimum.CompareTo(converted) <= 0
                       ? null
                       : string.Format(Resources.AllowedMinimumExceeded, this.allowedMinimum);
        }

        public IComparable AllowedMinimum => this.allowedMinimum;

        public Type PropertyType => this.propertyType;
    }
}
