/*
 * Two adapters turn a delegate into a string-returning validation rule; both reject a null
 * delegate. WrappedExtendedValidationRule treats a null or blank result as success and any other
 * text as an error.
 */
using System;

namespace LanviTix.Properties.Validation
{
    public class GenericValidationRule : IPropertyValidation
    {
        private readonly Func<object, string> validate;

        public GenericValidationRule(Func<object, string> validate)
        {
            this.validate = validate ?? throw new ArgumentNullException("validate");
        }

        public string Validate(object value)
        {
            return this.validate(value);
        }
    }

    public class GenericValidationRule<T> : IPropertyValidation
    {
        private readonly Func<T, string> validate;

        public GenericValidationRule(Func<T, string> validate)
        {
            this.validate = validate ?? throw new ArgumentNullException("validate");
        }

        public string Validate(object value)
        {
            // The unboxing cast throws InvalidCastException when the value is not a T, and
            // NullReferenceException for null when T is a value type.
            return this.validate((T)value);
        }
    }
}
