/*
 * Puts the selected profile into in-place rename mode by setting its IsRenaming flag; the
 * profile's name is not changed here.
 */
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    public class RenameCommand : ParameterlessCommandBase
    {
        private readonly ProfileManagerViewModel profileManagerViewModel;

        public RenameCommand(ProfileManagerViewModel profileManagerViewModel)
        {
            this.profileManagerViewModel = profileManagerViewModel;
        }

        public override bool CanExecute()
        {
            // Renaming is allowed only for a profile that is neither active nor the default, and
            // never while the manager is busy. The null check comes before the profile's
            // properties are read.
            return !profileManagerViewModel.IsBusy
                && profileManagerViewModel.SelectedProfile != null
                && !profileManagerViewModel.SelectedProfile.IsActive
                && !profileManagerViewModel.SelectedProfile.IsDefault;
        }

        public override void Execute()
        {
            profileManagerViewModel.SelectedProfile.IsRenaming = true;
        }
    }
}
