using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using BelneVel.CoreUtil.Windows;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Validation
{
    /// <summary>
    /// Check the inspection plan names.
    /// </summary>
    public class InspectionPlanNameValidationRule : ValidationRule
    {
        /// <summary>
        /// Gets or sets the container holding the configuration view model.
        /// </summary>
        /// <value>The configuration view model binding container.</value>
        public ConfigurationViewModelBindingContainer ConfigurationViewModelBindingContainer { get; set; }

        /// <summary>
        /// Performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (WpfHelper.InDesignMode)
            {
                return ValidationResult.ValidResult;
            }

            // Outside the designer a missing container or view model is a setup error and throws
            // instead of returning a validation result.
            if (ConfigurationViewModelBindingContainer == null || ConfigurationViewModelBindingContainer.ConfigurationViewModel == null)
            {
                throw new System.InvalidOperationException("binding container or configuration view model is not set.");
            }

            var cvm = ConfigurationViewModelBindingContainer.ConfigurationViewModel;
            var wizard = cvm.WizardViewModel;

            // Names of project plans are not validated at all and always pass.
            if (cvm.InspectionPlan.IsProjectInspectionPlan)
            {
                return ValidationResult.ValidResult;
            }

            // A non-string value becomes null and fails as empty.
            var newName = value as string;

            // Empty names are not allowed
            if (string.IsNullOrEmpty(newName))
            {
                return CreateFailedValidationResult(cvm.InspectionPlan, Resources.InspectionPlanNameIsEmptyValidationMessage);
            }

            // Search for duplicates input case insensitive
            var anyOtherInspectionPlansWithSameNameExist = wizard.InspectionPlanAdapters.Any(ipa => 
                                                                                                !ReferenceEquals(ipa, cvm.InspectionPlan)
                                                                                                && !ipa.IsProjectInspectionPlan
                                                                                                && string.Equals(ipa.Name, newName, System.StringComparison.OrdinalIgnoreCase));

            // check for forbidden file name characters
            if (Path.GetInvalidFileNameChars().Any(invalidChar => newName.Contains(invalidChar)))
            {
                return CreateFailedValidationResult(cvm.InspectionPlan, Resources.NameContainsInvalidFileNameCharactersValidationMessage);
            }

            if (anyOtherInspectionPlansWithSameNameExist)
            {
                return CreateFailedValidationResult(cvm.InspectionPlan, Resources.DuplicateInspectionPlanNamesValidationMessage);
            }

            return CreateSucceededValidationResult(cvm.InspectionPlan);
        }

        private static ValidationResult CreateFailedValidationResult(InspectionPlanAdapter inspectionPlanAdapter, string errorMessage)
        {
            inspectionPlanAdapter.HasInvalidName = true;
            // A failed name marks the plan dirty, while a successful validation leaves IsDirty
            // unchanged.
            inspectionPlanAdapter.IsDirty = true;
            return new ValidationResult(false, errorMessage);
        }

        private static ValidationResult CreateSucceededValidationResult(InspectionPlanAdapter inspectionPlanAdapter)
        {
            inspectionPlanAdapter.HasInvalidName = false;
            return ValidationResult.ValidResult;
        }
    }
}
