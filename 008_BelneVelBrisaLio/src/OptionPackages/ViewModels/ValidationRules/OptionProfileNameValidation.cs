/*
 * WPF validation rule that checks a profile name entered in a binding. It delegates to
 * OptionProfileNameValidator, built with the extension manager resources for its error texts, and
 * checks against the names in the bound ProfilesProxy.
 */
using System.Globalization;
using System.Windows.Controls;
using BelneVel.Common.ResourceAccess;
using BelneVel.BrisaLio.OptionPackages.Logic;
using Resources = BelneVel.BrisaLio.OptionPackages.Resources.ExtensionManagerResources;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels.ValidationRules
{
    using Resources = BelneVel.BrisaLio.OptionPackages.Resources.ExtensionManagerResources;
    public class OptionProfileNameValidation : ValidationRule
    {
        private readonly IOptionProfileNameValidator optionProfileValidator;

        public OptionProfileNameValidation()
        {
            var resourceAccessor = new SimpleResourceAccessor(Resources.ResourceManager, true);

            optionProfileValidator = new OptionProfileNameValidator(resourceAccessor);
        }

        public ProfilesProxy Profiles { get; set; }

        /// <inheritdoc />
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A non-string value becomes null and is still passed on. Profiles must be set before
            // validation, since its Profiles and InitialValue are read directly.
            var input = value as string;
            NameValidationResult validationResult = optionProfileValidator.Validate(input, Profiles.Profiles, Profiles.InitialValue);

            // A valid result carries no error content.
            if (validationResult.IsValid)
            {
                return new ValidationResult(validationResult.IsValid, null);
            }

            return new ValidationResult(validationResult.IsValid, validationResult.ErrorMessage);
        }
    }
}
