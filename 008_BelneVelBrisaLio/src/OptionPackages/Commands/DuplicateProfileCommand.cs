/*
 * Copies the selected profile through the profile manager and shows the copy as a new list entry
 * in rename mode. These are the same steps the create command takes for a fresh profile. A null
 * copy signals failure: an error box is shown and the list is not touched.
 */
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Copies the selected profile with its options into a new profile, adds the copy to the list
    /// and selects it for renaming; shows an error box when the copy fails.
    /// </summary>
    public class DuplicateProfileCommand : ParameterlessCommandBase
    {
        private readonly IOptionCatalogStore catalogStore;
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        private readonly IOptionProfileAdapterCreator optionProfileAdapterCreator;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IProfileManagerViewModel profileManagerViewModel;

        public DuplicateProfileCommand(IProfileManagerViewModel profileManagerViewModel, IOptionProfileManager optionProfileManager, ILandaliaMessageBoxLauncher messageBoxLauncher, IOptionCatalogStore catalogStore, IOptionProfileAdapterCreator optionProfileAdapterCreator)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.optionProfileManager = optionProfileManager;
            this.messageBoxLauncher = messageBoxLauncher;
            this.catalogStore = catalogStore;
            this.optionProfileAdapterCreator = optionProfileAdapterCreator;
        }

        /// <summary>
        /// This requires a selected item that wraps a profile, which Execute relies on when it
        /// reads SelectedProfile.Profile.
        /// </summary>
        public override bool CanExecute() => !this.profileManagerViewModel.IsBusy && this.profileManagerViewModel.SelectedProfile?.Profile != null;

        public override void Execute()
        {
            var copy = this.optionProfileManager.DuplicateProfile(this.profileManagerViewModel.SelectedProfile.Profile);
            // A null return from DuplicateProfile is treated as failure, and nothing is added or
            // selected in that case.
            if (copy == null)
            {
                this.messageBoxLauncher.Show(ExtensionManagerResources.ErrorDuplicateProfile, LandaliaMessageBoxMessageType.Error);
                return;
            }

            // The copy is wrapped with the same adapter creator and context as the other list
            // items, so it behaves like a loaded profile.
            var profileData = this.optionProfileAdapterCreator.ExtendedProfileToProfileData(copy, this.catalogStore, this.profileManagerViewModel);
            this.profileManagerViewModel.Profiles.Add(profileData);
            // The selection is set before IsRenaming, so rename mode starts on the row that is now
            // selected.
            this.profileManagerViewModel.SelectedProfile = profileData;
            profileData.IsRenaming = true;
        }
    }
}
