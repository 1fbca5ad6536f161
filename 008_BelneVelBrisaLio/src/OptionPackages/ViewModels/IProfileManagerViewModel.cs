using System.ComponentModel;
using System.Windows.Input;
using BelneVel.Common.ResourceAccess;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    /// View model contract for the profile manager screen. Profiles, selection, busy state and
    /// restart decisions are all held here so the view binds to one place.
    /// </summary>
    public interface IProfileManagerViewModel
    {
        /// <summary>
        /// Settable so that long operations can mark the screen busy and clear the flag afterwards.
        /// </summary>
        bool IsBusy { get; set; }
        IOptionProfileManager OptionProfileManager { get; }
        /// <summary>
        /// This is a BindingList, so adding, removing or resetting items raises list change
        /// notifications for bound controls.
        /// </summary>
        BindingList<ProfileData> Profiles { get; }

        ICommand RemoveOptionCommand { get; }
        ICommand RenameCommand { get; }

        IIndexedResourceAccessor Resources { get; }

        /// <summary>
        /// The selected option and the selected profile are kept separately. Changing one does not
        /// imply the other changes.
        /// </summary>
        InstalledOptionData SelectedOption { get; set; }

        ProfileData SelectedProfile { get; set; }

        /// <summary>
        /// Typed as object so the view model does not depend on a concrete view type.
        /// </summary>
        object View { get; set; }

        /// <summary>
        /// Asks the user if some profile is changed and asks if should be saved.
        /// </summary>
        /// <param name="reason">Indicates whether the selection should be treated as a closing operation or just as asking to load and use another profile.</param>
        /// <returns>True if the <see cref="SelectedProfile"/> is supposed to change, false if not.</returns>
        bool AskToCanClose(ClosingReason reason);

        /// <summary>
        /// Builds the Profiles list. Calling it again may replace the current entries.
        /// </summary>
        void CreateProfiles();

        /// <summary>
        /// Checks if the options install a library and whether a restart or reboot is required. If yes, <see cref="RestartOperation"/> is set to the respective value. Otherwise
        /// it is set to <see cref="RestartOperation.None"/>.
        /// </summary>
        void UpdateRestartOperation();

        /// <remarks>
        /// Provides access to call OnPropertyChanged({profile})
        /// </remarks>
        void FirePropertyChangedWithoutVerify(string profile);
    }
}
