/*
 * Deletes the selected profile once the user answers Yes to a question that has the profile name
 * formatted into it. CanExecute rules out a missing selection, the active profile and the default
 * profile. After deletion the whole list is rebuilt through CreateProfiles instead of removing one
 * entry, so the view model's list matches the profile manager again.
 */
using BelneVel.Common.ResourceAccess;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Deletes the selected profile after the user confirms. The active and the default profile
    /// cannot be deleted.
    /// </summary>
    public class DeleteProfileCommand : ParameterlessCommandBase
    {
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IProfileManagerViewModel profileManagerViewModel;
        private readonly IIndexedResourceAccessor resourceAccessor;

        public DeleteProfileCommand(IProfileManagerViewModel profileManagerViewModel, ILandaliaMessageBoxLauncher messageBoxLauncher, IIndexedResourceAccessor resourceAccessor, IOptionProfileManager optionProfileManager)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.messageBoxLauncher = messageBoxLauncher;
            this.resourceAccessor = resourceAccessor;
            this.optionProfileManager = optionProfileManager;
        }

        public override bool CanExecute()
        {
            var profile = this.profileManagerViewModel.SelectedProfile;
            return !this.profileManagerViewModel.IsBusy && profile != null && !profile.IsActive && !profile.IsDefault;
        }

        public override void Execute()
        {
            var profile = this.profileManagerViewModel.SelectedProfile;
            // The resource text receives the profile name as its first format argument.
            var message = string.Format(ExtensionManagerResources.ConfirmDeleteProfile, profile.Name);
            var result = this.messageBoxLauncher.Show(message, ExtensionManagerResources.ConfirmDeleteProfileTitle, LandaliaMessageBoxMessageType.Question, LandaliaMessageBoxButton.YesNo);
            // Any answer other than Yes, including closing the box, leaves the profile in place.
            if (result != LandaliaMessageBoxResult.Yes)
            {
                return;
            }

            // The manager works on the wrapped profile, not on the list item.
            this.optionProfileManager.DeleteProfile(profile.Profile);
            this.profileManagerViewModel.CreateProfiles();
        }
    }
}
