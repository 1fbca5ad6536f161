/*
 * Converts the value to the property's type with the invariant culture and checks it against a
 * fixed upper bound. Null means valid; otherwise a localized message naming the bound is returned.
 * The constructor requires both arguments to be non-null.
 */
using System;
using System.Globalization;
using LanviTix.Properties.Properties;

namespace LanviTix.Properties.Validation
{
    public class MaximumValidationRule : IPropertyValidation
    {
        private readonly IComparable allowedMaximum;
        private readonly Type propertyType;

        public MaximumValidationRule(IComparable allowedMaximum, Type propertyType)
        {
            this.allowedMaximum = allowedMaximum ?? throw new ArgumentNullException("allowedMaximum");
            this.propertyType = propertyType ?? throw new ArgumentNullException("propertyType");
        }

        public string Validate(object value)
        {
            var converted = (IComparable)Convert.ChangeType(value, this.propertyType, CultureInfo.InvariantCulture);
            if (converted == null)
            {
                return "Value must be an IComparable";
            }

            // CompareTo runs on the bound, so a bound of 10 against a value of 10 gives 0 and
            // passes, while 11 gives a negative result and fails.
            return this.allowedMaximum.CompareTo(converted) >= 0
                       ? null
                       : string.Format(Resources.AllowedMaximumExceeded, this.allowedMaximum);
        }

        public IComparable AllowedMaximum => this.allowedMaximum;

        public Type PropertyType => this.propertyType;
    }
}
