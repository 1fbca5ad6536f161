/*
 * A WPF validation rule for the command of the external tool selected in the options view model.
 * The value must be a string that names an existing file after trimming and expanding environment
 * variables, and each failure marks the selected tool as having errors. On success, the tool's
 * error flag is recomputed from the name check against the tools of the current tool type, so a
 * valid command does not hide a name problem.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Diff.MergeTools.OptionPages;
using BelneVel.Diff.MergeTools.ViewModels;
using BelneVel.Diff.Properties;

namespace BelneVel.Diff.MergeTools.Views.ValidatonRules
{
    public class CommandValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var currentAdapter = ExternalToolsOptionViewModel.Instance.SelectedTool;

            if (!(value is string command))
            {
                return CreateError(Resources.CommandValueIsRequired, currentAdapter);
            }

            command = command.Trim();

            if (string.IsNullOrEmpty(command))
            {
                return CreateError(Resources.CommandValueIsRequired, currentAdapter);
            }

            // For example, "%ProgramFiles%\Tool\merge.exe" is expanded to the real folder before
            // the file check. Only this local copy is expanded; the bound value stays unchanged.
            command = Environment.ExpandEnvironmentVariables(command);

            if (!File.Exists(command))
            {
                return CreateError(Resources.CommandDoesNotExist, currentAdapter);
            }

            var configurations = ExternalToolsOptionViewModel.Instance.ToolConfigurations
                .Where(x => x.ExternalTool.ExternalToolType == ExternalToolsOptionViewModel.Instance.ExternalToolType)
                .ToList();

            if (currentAdapter != null)
            {
                // The flag is set from ExternalToolValidation.Name over the configurations of the
                // same tool type, rather than simply being cleared.
                currentAdapter.HasValidationErrors = ExternalToolValidation.Name(currentAdapter.DisplayName, configurations);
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
