/*
 * Adapts a delegate into an extended validation rule: the constructor rejects a null delegate, and
 * Validate returns whatever ValidationResponse the delegate gives for the value.
 */
using System;

namespace LanviTix.Properties.Validation
{
    public class GenericExtendedValidationRule : IPropertyExtendedValidation
    {
        private readonly Func<object, ValidationResponse> validate;

        public GenericExtendedValidationRule(Func<object, ValidationResponse> validate)
        {
            this.validate = validate ?? throw new ArgumentNullException("validate");
        }

        public ValidationResponse Validate(object value)
        {
            return this.validate(value);
        }
    }
}
