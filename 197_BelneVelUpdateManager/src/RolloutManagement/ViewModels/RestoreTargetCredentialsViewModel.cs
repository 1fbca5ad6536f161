/*
 * Collects, for each rollout, whether its target credentials should be restored and with what
 * password, and decides whether the dialog may close. The constructor builds one
 * RestoreTargetViewModel per rollout, matched only by name, and wires CloseDialogCommand to
 * CanClose and OnClose. On close, any rollout left without usable credentials triggers a
 * confirmation dialog unless the stored configuration has turned that dialog off.
 * ReadConfiguration must run before SaveConfiguration, because saving writes into the section that
 * reading loads. The dialog's checkbox answer is saved whatever button was pressed, and listeners
 * hear CloseRequest only when closing is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Syritia.Components;
using BelneVel.Controls;
using BelneVel.Controls.ConfirmationDialogWithCheckBox;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.CoreUtil.Windows;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.SessionManagement;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    [UsedImplicitly]
    public class RestoreTargetCredentialsViewModel: NotifyPropertyChanged
    {
        private readonly ISyritiaConfigurationService configurationService;
        private readonly IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher;
        /// <summary>
        /// Null until ReadConfiguration runs inside OnClose; SaveConfiguration relies on it having
        /// been loaded first.
        /// </summary>
        private RolloutManagerConfigurationSection configurationSection;
        private RestoreTargetViewModel selectedRestoreTargetViewModel;
        public LoadingOptions Options { get; } = new LoadingOptions();


        public RestoreTargetCredentialsViewModel(List<IRolloutSettingsViewModel> rollouts,
            [NotNull] IConfirmationDialogWithCheckboxLauncher confirmationDialogWithCheckboxLauncher
            ,[NotNull] ISyritiaConfigurationService configurationService)
        {
            this.confirmationDialogWithCheckboxLauncher = confirmationDialogWithCheckboxLauncher ?? throw new ArgumentNullException(nameof(confirmationDialogWithCheckboxLauncher));
            this.configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));

            Rollouts = new System.Collections.ObjectModel.ObservableCollection<RestoreTargetViewModel>();
            foreach (var rolloutViewModel in rollouts)
            {
                // Each entry starts with restore switched off and no password, so until the user
                // changes it every rollout counts as abandoned on close.
                Rollouts.Add(new RestoreTargetViewModel(rolloutViewModel.Name));
            }
            // The command is enabled only while CanClose holds, so OnClose never runs while a
            // checked rollout has a null or empty password.
            CloseDialogCommand = new RelayCommand(_ => OnClose(), _ => CanClose());
        }


        public event EventHandler CloseRequest;
        


        public ICommand CloseDialogCommand { get; }

        public System.Collections.ObjectModel.ObservableCollection<RestoreTargetViewModel> Rollouts { get; }

        public RestoreTargetViewModel SelectedRestoreTargetViewModel
        {
            get => selectedRestoreTargetViewModel;
            set
            {
                if (selectedRestoreTargetViewModel == value)
                {
                    return;
                }

                selectedRestoreTargetViewModel = value;
                FirePropertyChanged(() => SelectedRestoreTargetViewModel);
            }
        }


        /// <summary>
        /// Returns true when this rollout's credentials will not be restored: restore is unchecked,
        /// or it is checked but the password is null, empty or whitespace. For example, restore
        /// checked with password "  " gives true.
        /// </summary>
        private static Boolean AbandonCredentialsForRollout(RestoreTargetViewModel vm)
        {
            if (!vm.RestoreTargetCredentials)
            {
                return true;
            }
            else if (vm.RestoreTargetCredentials && string.IsNullOrWhiteSpace(vm.Password))
            {
                return true;
            }

            return false;
        }

        private bool CanClose()
        {
            // Uses IsNullOrEmpty, not IsNullOrWhiteSpace: a whitespace-only password lets the
            // dialog close but is still listed as abandoned in OnClose.
            if (Rollouts.Any(r =>
                r.RestoreTargetCredentials && string.IsNullOrEmpty(r.Password)))
            {
                return false;
            }
            return true;
        }

        private void InvokeCloseRequest()
        {
            CloseRequest?.Invoke(this, EventArgs.Empty);
        }

        private void OnClose()
        {
            // ToArray evaluates the filter once, so the same set is used for the check and for the
            // message text.
            var rolloutsToAbandon = Rollouts.Where(r => AbandonCredentialsForRollout(r)).ToArray();

            if (rolloutsToAbandon.Any())
            {
                // Loads the stored section, or a default with confirmation enabled; this must
                // happen before SaveConfiguration below.
                ReadConfiguration();

                //Confirmation is Disabled Close and do not ask
                if (configurationSection.IsRolloutTargetCredentialsDeleteConfirmationDisabled)
                {
                    InvokeCloseRequest();
                    return;
                }

                // The message is the warning text followed by one line per abandoned rollout name.
                var rolloutNames = new StringBuilder();
                rolloutNames.AppendLine(Properties.Resources.AbandonTargetCredentialsWarning);
                foreach (var rollout in rolloutsToAbandon)
                {
                    rolloutNames.AppendLine(rollout.RolloutName);
                }

                var result = confirmationDialogWithCheckboxLauncher.Show(
                    Properties.Resources.OpenRolloutWithoutPasswordWarningTitle,
                    rolloutNames.ToString(),
                    Properties.Resources.RolloutStartConfirmationCheckBoxText,
                    out var isCheckboxEnabled);
                    
                //Save Confirmation disabled.
                SaveConfiguration(isCheckboxEnabled);
                // Any answer other than Yes keeps the dialog open with its entries unchanged.
                if (result == LandaliaMessageBoxResult.Yes)
                {
                    InvokeCloseRequest();
                }

            }
            else
            {
                InvokeCloseRequest();
            }

        }

        private void ReadConfiguration()
        {
            // The "as" cast gives null both when the section is absent and when it has another
            // type; both cases fall back to the default below.
            configurationSection = configurationService.ReadConfiguration(
                                       RolloutManagerConfigurationSection.SectionName) as
                                   RolloutManagerConfigurationSection;
            if (configurationSection != null)
            {
                return;
            }
            configurationSection = new RolloutManagerConfigurationSection()
            {
                IsRolloutTargetCredentialsDeleteConfirmationDisabled = false
            };
        }
        
        private void SaveConfiguration(bool isConfirmationDisabled)
        {
            // Skips the write when the value is unchanged, so the configuration is written only
            // when the user flips the checkbox state.
            if (configurationSection.IsRolloutTargetCredentialsDeleteConfirmationDisabled == isConfirmationDisabled)
            {
                return;
            }

            configurationSection.IsRolloutTargetCredentialsDeleteConfirmationDisabled = isConfirmationDisabled;
            configurationService.WriteConfiguration(
                RolloutManagerConfigurationSection.SectionName,
                configurationSection);
        }
    }
}
