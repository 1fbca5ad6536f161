using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Persistence.Data;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// The rollout management dialog's part of the rollout settings: one listed rollout, shown read-only until
    /// it is opened, then edited against its opened rollout instance (save writes the settings to it, cancel
    /// takes them back from it).
    /// </summary>
    public partial class RolloutSettingsViewModel : IRolloutSettingsViewModel
    {
        protected readonly IRolloutManagementViewModel rolloutManagementViewModel;

        protected bool maximumDegreeOfParallelismIsValid = true;

        private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;

        private readonly IUpdateManagerPersistence persistence;

        private readonly RolloutDataExtended rolloutData;

        private bool? canEditName;

        private bool canEditRolloutSettings;

        private IRollout rollout;

        /// <summary>
        /// Creates the view model of a listed rollout (its data from persistence, or of the opened rollout
        /// instance it carries).
        /// </summary>
        public RolloutSettingsViewModel(
            RolloutDataExtended rolloutData,
            [NotNull] IUpdateManagerPersistence persistence,
            [NotNull] IRolloutManager rolloutManager,
            [NotNull] IImportDistributionDialog importDialog,
            [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
            [NotNull] IRolloutManagementViewModel rolloutManagementViewModel)
        {
            var nullCheck = CheckNullsInCtor(persistence, rolloutManager, importDialog);
            if (nullCheck != null) throw nullCheck;

            this.rolloutData = rolloutData ?? throw new ArgumentNullException(nameof(rolloutData));
            this.persistence = persistence;
            this.importDialog = importDialog;
            this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher ?? throw new ArgumentNullException(nameof(landaliaMessageBoxLauncher));
            this.rolloutManagementViewModel = rolloutManagementViewModel ?? throw new ArgumentNullException(nameof(rolloutManagementViewModel));

            lowerParallelismLimit = GetConfigurationValue("MinRolloutParallelism") ?? 0;
            upperParallelismLimit = GetConfigurationValue("MaxRolloutParallelism") ?? 50;

            name = rolloutData.Name;
            editMode = EditMode.None;
            settings = rolloutData.Settings;
            rollout = rolloutData.OpenedRolloutInstance;
            MasterRolloutTargets = rolloutData.Targets ?? new List<RolloutTargetData>();
            existingRollouts = new HashSet<string>(rolloutManager.GetRolloutNames());
            AvailableBundles = new ObservableCollection<BundleInfo>(persistence.GetBundleInfos());
            DownloadCredentials = new List<ICredential>(rolloutData.Settings?.DownloadCredentials ?? Enumerable.Empty<ICredential>());

            // The values go to the fields, not through the (overridable) properties: a derived view model compares
            // its own starting values only after this constructor.
            if (rolloutData.Settings != null)
            {
                password = rolloutData.Settings.Password;
                passwordConfirmation = rolloutData.Settings.Password;
                maximumDegreeOfParallelism = rolloutData.Settings.MaximumDegreeOfParallelism;
                selectedProvisioningMethod = rolloutData.Settings.PackageProvisioningMethod;
            }

            selectedBundle = string.IsNullOrEmpty(rolloutData.InstructionFile) ? null : GetSelectedBundle(rolloutData.InstructionFile);

            SaveCommand = new RelayCommand(o => Save(), o => CanSave());
            CancelCommand = new RelayCommand(o => CancelChanges());
            SetEditableRules();
        }

        /// <summary>
        /// Gets the command that takes back the unsaved changes.
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets a value indicating whether the settings (bundle, provisioning, parallelism) can be changed.
        /// </summary>
        public bool CanEditRolloutSettings
        {
            get => canEditRolloutSettings;
            protected set
            {
                if (value == canEditRolloutSettings)
                {
                    return;
                }

                canEditRolloutSettings = value;
                FirePropertyChanged(nameof(CanEditRolloutSettings));
            }
        }

        /// <summary>
        /// Gets the targets of the rollout this one was made from (a clone's targets).
        /// </summary>
        public IEnumerable<RolloutTargetData> MasterRolloutTargets { get; }

        /// <summary>
        /// Gets or sets the opened rollout instance; null while the rollout is not opened.
        /// </summary>
        public IRollout Rollout
        {
            get => rollout;
            set
            {
                if (value == rollout)
                {
                    return;
                }

                rollout = value;
                FirePropertyChanged(nameof(Rollout));
            }
        }

        /// <summary>
        /// Gets the command that writes the changed settings to the opened rollout.
        /// </summary>
        public RelayCommand SaveCommand { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the rollout's credentials were saved with it.
        /// </summary>
        public bool SavedCredentials { get; set; }

        /// <summary>
        /// Settings can be saved in the editing modes when they are valid and differ from the rollout's.
        /// </summary>
        public virtual bool CanSave()
        {
            return (EditMode == EditMode.Edit || EditMode == EditMode.Create || EditMode == EditMode.Clone)
                && AreSettingsValid()
                && IsSaveNeeded();
        }

        /// <summary>
        /// A new rollout always needs saving; an opened one when its bundle, provisioning or parallelism differs.
        /// </summary>
        public virtual bool IsSaveNeeded()
        {
            if (EditMode == EditMode.Create || EditMode == EditMode.Clone)
            {
                return true;
            }

            var savedSettings = Rollout?.Settings ?? rolloutData.Settings;
            var savedInstructionFile = Rollout?.InstructionFile ?? rolloutData.InstructionFile;
            if (savedSettings == null)
            {
                return false;
            }

            return !string.Equals(SelectedBundle?.FullName, savedInstructionFile, StringComparison.InvariantCultureIgnoreCase)
                || MaximumDegreeOfParallelism != savedSettings.MaximumDegreeOfParallelism
                || SelectedProvisioningMethod != savedSettings.PackageProvisioningMethod;
        }

        /// <summary>
        /// Name (when editable), passwords, parallelism and bundle must all be valid.
        /// </summary>
        public virtual bool AreSettingsValid()
        {
            return (!CanEditName || ValidateRolloutName(Name) == null)
                && IsPasswordValid()
                && ValidateMaximumDegreeOfParallelism(MaximumDegreeOfParallelism) == null
                && ValidateSelectedBundle(SelectedBundle) == null;
        }

        /// <summary>
        /// Takes the opened rollout instance: its settings are shown and can be edited. Without an instance
        /// (the rollout could not be opened) the rollout stays read-only.
        /// </summary>
        public void ChangeToEditMode(IRollout openedRollout)
        {
            if (openedRollout == null)
            {
                return;
            }

            Rollout = openedRollout;
            LoadValues(openedRollout.InstructionFile, openedRollout.Settings);
            EditMode = EditMode.Edit;
        }

        /// <summary>
        /// Reads the bundles again and selects the one of the rollout (or the one selected before).
        /// </summary>
        public void RefreshSelectedBundle()
        {
            var instructionFile = Rollout?.InstructionFile ?? SelectedBundle?.FullName ?? rolloutData.InstructionFile;
            AvailableBundles = new ObservableCollection<BundleInfo>(persistence.GetBundleInfos());
            FirePropertyChanged(nameof(AvailableBundles));
            SelectedBundle = GetSelectedBundle(instructionFile);
        }

        /// <summary>
        /// Writes bundle, parallelism and provisioning into the given rollout (its settings are set again,
        /// which the rollout persists).
        /// </summary>
        public virtual void SaveModificationToRolloutInstance(IRollout rollout)
        {
            if (rollout == null)
            {
                throw new ArgumentNullException(nameof(rollout));
            }

            var rolloutSettings = rollout.Settings ?? new RolloutSettings();
            if (SelectedBundle != null)
            {
                rollout.InstructionFile = SelectedBundle.FullName;
            }

            if (MaximumDegreeOfParallelism != null)
            {
                rolloutSettings.MaximumDegreeOfParallelism = MaximumDegreeOfParallelism.Value;
                rolloutSettings.MaximumParallelUploads = MaximumDegreeOfParallelism.Value;
            }

            if (SelectedProvisioningMethod != null)
            {
                rolloutSettings.PackageProvisioningMethod = SelectedProvisioningMethod.Value;
            }

            rollout.Settings = rolloutSettings;
        }

        /// <summary>
        /// A rollout needs a bundle.
        /// </summary>
        public virtual string ValidateSelectedBundle(BundleInfo value)
        {
            return value == null ? Resources.ChooseRolloutBundleLabel : null;
        }

        /// <summary>
        /// Validates the parallelism typed as a number (empty is null).
        /// </summary>
        public string ValidateMaximumDegreeOfParallelism(int? inputValue)
        {
            var message = GetMaximumDegreeOfParallelismValidationErrorMessage(inputValue);
            maximumDegreeOfParallelismIsValid = message == null;
            return message;
        }

        protected virtual string GetMaximumDegreeOfParallelismValidationErrorMessage(int? inputValue)
        {
            if (inputValue == null)
            {
                return Resources.MaxParallelismInvalidValue;
            }

            if (inputValue > upperParallelismLimit)
            {
                return string.Format(Resources.MaxParallelismUpperLimit, upperParallelismLimit);
            }

            if (inputValue < lowerParallelismLimit)
            {
                return string.Format(Resources.MaxParallelismLowerLimit, lowerParallelismLimit);
            }

            return null;
        }

        /// <summary>
        /// The selected rollouts that are opened can take changed settings only while none of them runs.
        /// </summary>
        protected bool AllOpenedRolloutsCanBeSaved()
        {
            return rolloutManagementViewModel.SelectedRollouts
                .Where(r => r.Rollout != null)
                .All(r => !r.Rollout.IsRunning);
        }

        protected bool IsPasswordValid()
        {
            return ValidatePassword(Password) == null && ValidatePasswordConfirmation(PasswordConfirmation) == null;
        }

        /// <summary>
        /// Saves an opened rollout's changes into it.
        /// </summary>
        protected virtual void OnSave()
        {
            if (EditMode == EditMode.Edit && Rollout != null)
            {
                SaveModificationToRolloutInstance(Rollout);
            }
        }

        /// <summary>
        /// Name editable for a new rollout (create, clone); settings editable there and for an opened rollout;
        /// nothing in the read-only modes.
        /// </summary>
        protected virtual void SetEditableRules()
        {
            CanEditName = EditMode == EditMode.Create || EditMode == EditMode.Clone;
            CanEditRolloutSettings = EditMode == EditMode.Create || EditMode == EditMode.Clone || EditMode == EditMode.Edit;
            FirePropertyChanged(nameof(CanEditName));
        }

        private void CancelChanges()
        {
            if (Rollout != null)
            {
                LoadValues(Rollout.InstructionFile, Rollout.Settings);
            }
            else
            {
                LoadValues(rolloutData.InstructionFile, rolloutData.Settings);
            }
        }

        private void LoadValues(string instructionFile, RolloutSettings rolloutSettings)
        {
            if (rolloutSettings != null)
            {
                Password = rolloutSettings.Password;
                PasswordConfirmation = rolloutSettings.Password;
                MaximumDegreeOfParallelism = rolloutSettings.MaximumDegreeOfParallelism;
                SelectedProvisioningMethod = rolloutSettings.PackageProvisioningMethod;
                DownloadCredentials = new List<ICredential>(rolloutSettings.DownloadCredentials ?? Enumerable.Empty<ICredential>());
            }

            SelectedBundle = string.IsNullOrEmpty(instructionFile) ? null : GetSelectedBundle(instructionFile);
        }

        private void Save()
        {
            try
            {
                OnSave();
            }
            catch (Exception ex)
            {
                landaliaMessageBoxLauncher.Show(ex.Message, Resources.ErrorWhileSavingRollout, LandaliaMessageBoxMessageType.Error);
            }
        }
    }
}
