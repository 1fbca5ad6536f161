/*
 * Creates a profile through the profile manager and wraps it with the adapter creator into the
 * list item type. It then adds the item to Profiles, selects it and switches it into rename mode,
 * so the user names it right away. The catalog store and the view model are given to the item as
 * its context.
 */
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Creates a new empty profile, adds it to the list and selects it for renaming.
    /// </summary>
    public class CreateProfileCommand : ParameterlessCommandBase
    {
        private readonly IOptionCatalogStore catalogStore;
        private readonly IOptionProfileAdapterCreator optionProfileAdapterCreator;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IProfileManagerViewModel profileManagerViewModel;

        public CreateProfileCommand(IProfileManagerViewModel profileManagerViewModel, IOptionCatalogStore catalogStore, IOptionProfileManager optionProfileManager, IOptionProfileAdapterCreator optionProfileAdapterCreator)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.catalogStore = catalogStore;
            this.optionProfileManager = optionProfileManager;
            this.optionProfileAdapterCreator = optionProfileAdapterCreator;
        }

        public override bool CanExecute() => !this.profileManagerViewModel.IsBusy;

        public override void Execute()
        {
            var profile = this.optionProfileManager.CreateProfile();
            var profileData = this.optionProfileAdapterCreator.ExtendedProfileToProfileData(profile, this.catalogStore, this.profileManagerViewModel);
            // The item is added before it is selected, so the selection points at an entry that is
            // already in the list.
            this.profileManagerViewModel.Profiles.Add(profileData);
            this.profileManagerViewModel.SelectedProfile = profileData;
            // This is set last, on the item that is now selected, so rename mode applies to the
            // visible row.
            profileData.IsRenaming = true;
        }
    }
}
