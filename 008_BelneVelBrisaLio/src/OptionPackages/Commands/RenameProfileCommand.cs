/*
 * Handles the commit of an inline profile rename. When the edited text differs from the old text
 * by more than letter case, it asks the view model's profile manager to rename the selected
 * profile. On success it updates that entry's profile and name, and on failure it shows an error
 * message box. Either way, rename mode is switched off at the end.
 */
using System;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using BelneVel.BrisaLio.OptionPackages.Views.Controls;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    public class RenameProfileCommand : TypedCommandBase<EditTextBoxRenameEventArgs>
    {
        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;

        private readonly IProfileManagerViewModel viewModel;

        public RenameProfileCommand(
            IProfileManagerViewModel viewModel,
            ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher)
        {
            this.viewModel = viewModel;
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher;
        }

        public override void Execute(EditTextBoxRenameEventArgs parameter)
        {
            var profile = this.viewModel.SelectedProfile;
            // A change of letter case only, e.g. "Default" to "default", counts as unchanged, so
            // no rename is attempted and only rename mode ends.
            if (!parameter.NewText.Equals(parameter.OldText, StringComparison.InvariantCultureIgnoreCase))
            {
                var renamedProfile = this.viewModel.OptionProfileManager.RenameProfile(profile.Profile, parameter.NewText);
                // A null result means the manager could not rename, so the entry keeps its old
                // profile object and name.
                if (renamedProfile != null)
                {
                    profile.Profile = renamedProfile;
                    profile.Name = parameter.NewText;
                }
                else
                {
                    profile.IsRenaming = false;
                    var unexpectedError = this.viewModel.Resources.GetString(this, "ErrorUnexpected", ExtensionManagerResources.extensionManagerTitle);
                    // The shown error puts the rename-specific message first and the generic
                    // unexpected-error text on the next line.
                    var errorText = ExtensionManagerResources.ErrorRenameProfile + "\n" + unexpectedError;
                    this.landaliaMessageBoxLauncher.Show(errorText, LandaliaMessageBoxMessageType.Error);
                }
            }

            profile.IsRenaming = false;
        }
    }
}
