/*
 * Places a desktop link that starts the program with the selected profile, through the profile
 * manager that the view model exposes. CanExecute runs the name validator each time it is queried,
 * so an invalid name disables the command.
 */
using System;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    /// <summary>
    /// Creates a desktop link that starts the program with the selected profile. Only a profile
    /// with a valid name gets a link.
    /// </summary>
    public class CreateShortcutCommand : ParameterlessCommandBase
    {
        private readonly IOptionProfileNameValidator optionProfileNameValidator;
        private readonly IProfileManagerViewModel profileManagerViewModel;

        public CreateShortcutCommand(IProfileManagerViewModel profileManagerViewModel, IOptionProfileNameValidator optionProfileNameValidator)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.optionProfileNameValidator = optionProfileNameValidator;
        }

        public override bool CanExecute()
        {
            var profile = this.profileManagerViewModel.SelectedProfile;
            // Validate is given the profile's name twice, as the name to check and as the
            // profile's current name, together with all profiles. Only the result's IsValid is
            // used.
            return !this.profileManagerViewModel.IsBusy
                   && profile?.Profile != null
                   && this.optionProfileNameValidator.Validate(profile.Profile.Name, this.profileManagerViewModel.Profiles, profile.Profile.Name).IsValid;
        }

        public override void Execute()
        {
            // DesktopDirectory is the physical desktop folder of the current user, and the link is
            // created there.
            var desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            this.profileManagerViewModel.OptionProfileManager.CreateLinkToStartWithProfile(this.profileManagerViewModel.SelectedProfile.Profile, desktop);
        }
    }
}
