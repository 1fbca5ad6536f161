/*
 * A validation rule for the display name of the selected external tool. A value that is not a
 * string throws. A blank name, or a name already used by another configuration of the current tool
 * type, is an error that marks the selected tool. Otherwise the tool's error flag is recomputed
 * with ExternalToolValidation.Name.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using BelneVel.Diff.MergeTools.OptionPages;
using BelneVel.Diff.MergeTools.ViewModels;
using BelneVel.Diff.Properties;

namespace BelneVel.Diff.MergeTools.Views.ValidatonRules
{
    public class NameValidatonRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {

            var allConfigurations = ExternalToolsOptionViewModel.Instance.ToolConfigurations
                .Where(x => x.ExternalTool.ExternalToolType == ExternalToolsOptionViewModel.Instance.ExternalToolType)
                .ToList();

            var currentAdapter = ExternalToolsOptionViewModel.Instance.SelectedTool;

            if (!(value is string name))
            {
                // A null value also fails the type pattern, so it ends here with an exception
                // rather than with a validation error.
                throw new ArgumentNullException("value type has to be string");
            }

            if (string.IsNullOrEmpty(name.Trim()))
            {
                return CreateError(Resources.MergeToolsOptionsDialogNameEmptyErrorMessage, currentAdapter);
            }
            
            // The selected tool is excluded by reference so that its own current name does not
            // count as a duplicate. The comparison is exact and case-sensitive and uses the
            // untrimmed name, so "Merge" and "merge" can exist side by side.
            if (allConfigurations != null && allConfigurations.Any(x => !ReferenceEquals(x,ExternalToolsOptionViewModel.Instance.SelectedTool) && x.DisplayName == name))
            {
                return CreateError(Resources.MergeToolsOptionsDialogNameDuplicateErrorMessage, currentAdapter);
            }

            if (currentAdapter != null)
            {
                currentAdapter.HasValidationErrors = ExternalToolValidation.Name(currentAdapter.DisplayName, allConfigurations);
            }
            return new ValidationResult(true, string.Empty);
        }

        private static ValidationResult CreateError(string message, ExternalToolConfigurationAdapter selectedTool)
        {
            if (selectedTool != null)
            {
                selectedTool.HasValidationErrors = true;
            }

            return new ValidationResult(false, message);
        }
    }
}
