/*
 * Adapts a string-returning rule to the extended form: a null, empty or whitespace result becomes
 * the shared Success response, and any other text becomes an Error carrying it. Warnings are never
 * produced this way.
 */
namespace LanviTix.Properties.Validation
{
    internal class WrappedExtendedValidationRule : IPropertyExtendedValidation
    {
        private readonly IPropertyValidation originalValidate;

        public WrappedExtendedValidationRule(IPropertyValidation originalValidate)
        {
            this.originalValidate = originalValidate;
        }

        public ValidationResponse Validate(object value)
        {
            string result = this.originalValidate.Validate(value);
            if (!string.IsNullOrWhiteSpace(result))
            {
                return ValidationResponse.Error(result);
            }

            return ValidationResponse.Success;
        }
    }
}
