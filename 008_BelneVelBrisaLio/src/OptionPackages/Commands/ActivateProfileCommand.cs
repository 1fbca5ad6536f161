/*
 * Works out whether the selected option profile can be activated and then activates it, with
 * validation errors published through the Errors property for the UI to bind to. CanExecute checks
 * the selected profile's name with the validator against the view model's profile list, writes the
 * result into Errors and raises PropertyChanged each time it runs. Execute asks the view model
 * whether the program can close, then calls the profile manager with the open solution's
 * connection string. If the profile's folder is missing, it shows an error, re-selects the active
 * profile and drops the missing one from the list.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.BrisaLio.OptionPackages.Commands
{
    public class ActivateProfileCommand : ParameterlessCommandBase, INotifyPropertyChanged
    {
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        private readonly IObjectStore objectStore;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IOptionProfileNameValidator optionProfileNameValidator;
        private readonly IProfileManagerViewModel profileManagerViewModel;

        public ActivateProfileCommand(IProfileManagerViewModel profileManagerViewModel,
                                      IOptionProfileManager optionProfileManager,
                                      IObjectStore objectStore,
                                      IOptionProfileNameValidator optionProfileNameValidator,
                                      ILandaliaMessageBoxLauncher messageBoxLauncher)
        {
            this.profileManagerViewModel = profileManagerViewModel;
            this.optionProfileManager = optionProfileManager;
            this.objectStore = objectStore;
            this.optionProfileNameValidator = optionProfileNameValidator;
            this.messageBoxLauncher = messageBoxLauncher;
        }

        /// <summary>
        /// Holds the latest validation message with the leading space kept, or an empty string when
        /// the name is valid; it is rewritten on every CanExecute call.
        /// </summary>
        public string Errors { get; private set; }

        public override bool CanExecute()
        {
            // The selected profile's current name is passed both as the name to check and as the
            // initial value, and it is checked against every profile in the view model.
            var validationResult = this.optionProfileNameValidator.Validate(this.profileManagerViewModel.SelectedProfile.Profile.Name, this.profileManagerViewModel.Profiles,
                this.profileManagerViewModel.SelectedProfile.Profile.Name);

            var messages = new StringBuilder();
            if (!validationResult.IsValid)
            {
                messages.AppendLine(" " + validationResult.ErrorMessage);
            }
            // Trim removes only line-break characters, so an error such as "Name exists" becomes "
            // Name exists" with its leading space.
            this.Errors = messages.ToString().Trim(Environment.NewLine.ToCharArray());
            OnPropertyChanged(nameof(this.Errors));

            // Activation is offered only when the view model is idle, the selected profile is not
            // already active and its name passed validation.
            return !this.profileManagerViewModel.IsBusy && !this.profileManagerViewModel.SelectedProfile.IsActive && validationResult.IsValid;
        }

        public override void Execute()
        {
            // Single requires exactly one active profile in the manager; with none or several it
            // throws InvalidOperationException.
            var currentProfile = this.profileManagerViewModel.OptionProfileManager.GetProfiles().Single(profile => profile.IsActive);
            var canActivateWithoutRestart = this.profileManagerViewModel.OptionProfileManager.CanActivateProfileWithoutRestart(currentProfile, this.profileManagerViewModel.SelectedProfile.Profile);
            // The path is null when no solution is open, and that null is passed on to
            // ActivateProfile.
            var solutionPath = this.objectStore.Solution.IsOpen ? this.objectStore.Solution?.ConnectionString : null;

            // The closing reason tells the user whether only the UI or the whole system must
            // restart; if they decline, nothing is activated.
            if (this.profileManagerViewModel.AskToCanClose(canActivateWithoutRestart ? ClosingReason.ActivateUiRestart : ClosingReason.ActivateSystemRestart))
            {
                try
                {
                    this.optionProfileManager.ActivateProfile(this.profileManagerViewModel.SelectedProfile.Profile, solutionPath, canActivateWithoutRestart);
                    if (canActivateWithoutRestart)
                    {
                        // Rebuilds the view model's profile list after an activation that needs no
                        // restart.
                        this.profileManagerViewModel.CreateProfiles();
                    }
                }
                catch(DirectoryNotFoundException)
                {
                    var message = ExtensionManagerResources.ActivateProfileErrorProfileNotExists;
                    this.messageBoxLauncher.Show(string.Format(message, this.profileManagerViewModel.SelectedProfile.Name), LandaliaMessageBoxMessageType.Error);
                    // The reference is saved before SelectedProfile is reassigned so that the
                    // profile which failed, not the active one, is removed from the list.
                    var selectedProfile = this.profileManagerViewModel.SelectedProfile;
                    this.profileManagerViewModel.SelectedProfile = profileManagerViewModel.Profiles.Single(profile => profile.IsActive);
                    this.profileManagerViewModel.Profiles.Remove(selectedProfile);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Marks the method for the JetBrains tooling that checks property-change calls; with
        /// CallerMemberName, a call without arguments passes the caller's own name.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
