/*
 * Edits the settings shared by several selected rollouts at once and writes them to each of them.
 * The constructor takes the values common to all selected rollouts, keeps them as a baseline and
 * loads them into the editable properties. Each setter then flags its setting as modified when the
 * new value differs from that baseline. A null setting means the rollouts differ or the field is
 * left empty, and such a setting is left untouched on save. OnSave pushes the non-null values into
 * every selected rollout and moves the baseline to them.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Controls.MessageBox;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Persistence.Data;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    public class RolloutSettingsAggregatorViewModel : RolloutSettingsViewModel, IRolloutSettingsAggregatorViewModel
    {
        /// <summary>
        /// Baseline fields hold the values all selected rollouts shared when the view model was
        /// made, or the last saved ones. They are null where the rollouts differed.
        /// </summary>
        private string commonInstructionFile;

        private int? commonMaximumParallelDownloadsValue;

        private PackageProvisionMethod? commonPackageProvisionMethod;

        private bool isMaximumParallelDownloadsValueModified;

        private bool isPackageProvisionModified;

        private bool isSelectedBundleModified;
        public RolloutSettingsAggregatorViewModel(RolloutDataExtended rolloutData, [NotNull] IUpdateManagerPersistence persistence, [NotNull] IRolloutManager rolloutManager, [NotNull] IImportDistributionDialog importDialog, [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher, [NotNull] IRolloutManagementViewModel rolloutManagementViewModel, [NotNull] CommonRolloutSettingValues settingValues)
            : base(rolloutData, persistence, rolloutManager, importDialog, landaliaMessageBoxLauncher, rolloutManagementViewModel)
        {
            if (settingValues == null) {
                throw new ArgumentNullException("settingValues");
            }
            InitializeCommonSettingValues(settingValues);
        }

        public override EditMode EditMode
        {
            get
            {
                return editMode;
            }
            set
            {
                // Only the two multi-select modes are allowed. Any other mode, including one
                // passed through the factory, throws InvalidOperationException.
                if (value != EditMode.MultiSelectEdit && value != EditMode.MultiSelectReadonly) {
                    throw new InvalidOperationException();
                }
                if (value == editMode) {
                    return;
                }
                editMode = value;
                SetEditableRules();
                FirePropertyChanged("EditMode");
            }
        }

        public bool IsPackageProvisionModified
        {
            get
            {
                return isPackageProvisionModified;
            }

            set
            {
                if (value == isPackageProvisionModified) {
                    return;
                }
                isPackageProvisionModified = value;
                FirePropertyChanged("IsPackageProvisionModified");
            }
        }

        public override PackageProvisionMethod? SelectedProvisioningMethod
        {
            get
            {
                return selectedProvisioningMethod;
            }
            set
            {
                if (value == selectedProvisioningMethod) {
                    return;
                }
                selectedProvisioningMethod = value;
                FirePropertyChanged("SelectedProvisioningMethod");
                // Example: if the rollouts differed (baseline null) and a method is picked, the
                // flag turns true. Picking null again clears it.
                IsPackageProvisionModified = value != commonPackageProvisionMethod;
            }
        }

        public override int? MaximumDegreeOfParallelism
        {
            get
            {
                return maximumDegreeOfParallelism;
            }
            set
            {
                if (value == maximumDegreeOfParallelism) {
                    return;
                }
                maximumDegreeOfParallelism = value ?? null;
                // Example: with a baseline of 4, entering 4 leaves the flag false and entering 6
                // sets it. The value is validated before the flag is updated.
                ValidateMaximumDegreeOfParallelism(maximumDegreeOfParallelism);
                FirePropertyChanged("MaximumDegreeOfParallelism");
                IsMaximumParallelDownloadsValueModified = value != commonMaximumParallelDownloadsValue;
            }
        }

        public override BundleInfo SelectedBundle
        {
            get
            {
                return selectedBundle;
            }
            set
            {
                if (value == selectedBundle) {
                    return;
                }
                selectedBundle = value;
                FirePropertyChanged("SelectedBundle");
                // Bundles are compared with the baseline by FullName. A null bundle counts as
                // unmodified only when the baseline instruction file is also null.
                IsSelectedBundleModified = value?.FullName != commonInstructionFile;
            }
        }

        /// <summary>
        /// Saving needs multi-select edit mode, valid settings, at least one modified setting and
        /// the check that all opened rollouts can be saved.
        /// </summary>
        public override bool CanSave()
        {
            return
                EditMode == EditMode.MultiSelectEdit
                    && (AreSettingsValid() && IsSaveNeeded() && AllOpenedRolloutsCanBeSaved());
        }

        public void ChangeToMultiEditMode()
        {
            EditMode = EditMode.MultiSelectEdit;
        }

        public override bool IsSaveNeeded()
        {
            return IsMaximumParallelDownloadsValueModified
                || IsSelectedBundleModified
                || IsPackageProvisionModified;
        }

        /// <summary>
        /// No bundle error is reported in multi-select editing.
        /// </summary>
        public override string ValidateSelectedBundle(BundleInfo value)
        {
            return null;
        }

        /// <summary>
        /// Each setting with a non-null value is written to the rollout and becomes the new
        /// baseline, with its modified flag cleared. Null values leave the rollout's setting as it
        /// is. The values, not the flags, decide what is written, so OnSave still writes every
        /// selected rollout after the first call has cleared the flags.
        /// </summary>
        public override void SaveModificationToRolloutInstance(IRollout rollout)
        {
            RolloutSettings rolloutSettings = rollout.Settings;
            if (SelectedBundle != null
                && SelectedBundle.FullName != rollout.InstructionFile) {
                if (MaximumDegreeOfParallelism == null && SelectedProvisioningMethod == null) {
                    var settings =
                        new RolloutSettings { MaximumDegreeOfParallelism = rolloutSettings.MaximumDegreeOfParallelism + 1 };
                    rollout.Settings = settings;
                }
            }
            if (SelectedBundle != null) {
                rollout.InstructionFile = SelectedBundle.FullName;
                commonInstructionFile = SelectedBundle.FullName;
                IsSelectedBundleModified = false;
            }
            if (MaximumDegreeOfParallelism != null) {
                rolloutSettings.MaximumDegreeOfParallelism = MaximumDegreeOfParallelism.Value;
                commonMaximumParallelDownloadsValue = MaximumDegreeOfParallelism.Value;
                IsMaximumParallelDownloadsValueModified = false;
            }
            if (SelectedProvisioningMethod != null) {
                rolloutSettings.PackageProvisioningMethod = SelectedProvisioningMethod.Value;
                commonPackageProvisionMethod = SelectedProvisioningMethod.Value;
                IsPackageProvisionModified = false;
            }
            rollout.Settings = rolloutSettings;
        }

        public bool IsMaximumParallelDownloadsValueModified
        {
            get
            {
                return isMaximumParallelDownloadsValueModified;
            }

            set
            {
                if (value == isMaximumParallelDownloadsValueModified) {
                    return;
                }
                isMaximumParallelDownloadsValueModified = value;
                FirePropertyChanged("IsMaximumParallelDownloadsValueModified");
            }
        }

        public bool IsSelectedBundleModified
        {
            get
            {
                return isSelectedBundleModified;
            }

            set
            {
                if (value == isSelectedBundleModified) {
                    return;
                }
                isSelectedBundleModified = value;
                FirePropertyChanged("IsSelectedBundleModified");
            }
        }

        public override bool AreSettingsValid()
        {
            return IsPasswordValid() && maximumDegreeOfParallelismIsValid;
        }

        protected override string GetMaximumDegreeOfParallelismValidationErrorMessage(int? inputValue)
        {
            // An empty field is an error only when the rollouts shared a value. When they
            // differed, empty means each rollout's value stays unchanged. The limit checks pass
            // null through, because lifted comparisons with null are false.
            if (inputValue == null && commonMaximumParallelDownloadsValue != null) {
                return Resources.MaxParallelismInvalidValue;
            }
            if (inputValue > upperParallelismLimit) {
                return string.Format(Resources.MaxParallelismUpperLimit, upperParallelismLimit);
            }
            if (inputValue < lowerParallelismLimit) {
                return string.Format(Resources.MaxParallelismLowerLimit, lowerParallelismLimit);
            }
            return null;
        }

        [CanBeNull]
        protected override BundleInfo GetSelectedBundle(string instructionFile)
        {
            // Matches the instruction file against the bundles' full names, ignoring case with the
            // invariant culture. Returns null when none matches.
            return AvailableBundles.FirstOrDefault(b => b.FullName.Equals(instructionFile, StringComparison.InvariantCultureIgnoreCase));
        }

        protected override void OnSave()
        {
            if (EditMode != EditMode.MultiSelectEdit) {
                return;
            }
            // Each selected rollout gets the same values, and its own settings view model is
            // switched to edit mode for that rollout.
            foreach (IRolloutSettingsViewModel rolloutSettingsModel in rolloutManagementViewModel.SelectedRollouts) {
                SaveModificationToRolloutInstance(rolloutSettingsModel.Rollout);
                rolloutSettingsModel.ChangeToEditMode(rolloutSettingsModel.Rollout);
            }
        }

        protected override void SetEditableRules()
        {
            // In multi-select editing the name is read-only while the shared settings are
            // editable. The read-only mode falls back to the base rules.
            if (EditMode == EditMode.MultiSelectEdit) {
                CanEditName = false;
                CanEditRolloutSettings = true;
                return;
            }
            base.SetEditableRules();
        }

        private void InitializeCommonSettingValues(CommonRolloutSettingValues settingValues)
        {
            // The baseline fields are set before the properties, so each setter compares against
            // the common value and its flag ends false. Example: setting a common method X first
            // leaves IsPackageProvisionModified false when SelectedProvisioningMethod becomes X.
            commonPackageProvisionMethod = settingValues.CommonPackageProvisionMethod;
            commonInstructionFile = settingValues.CommonInstructionFile;
            commonMaximumParallelDownloadsValue = settingValues.CommonMaximumParallelDownloadsValue;
            SelectedProvisioningMethod = settingValues.CommonPackageProvisionMethod;
            // With a common instruction file, the bundle is taken from the first selected
            // rollout's view model. First() therefore needs at least one selected rollout and
            // throws otherwise.
            SelectedBundle = settingValues.CommonInstructionFile == null ? null : rolloutManagementViewModel.SelectedRollouts.First().SelectedBundle;
            MaximumDegreeOfParallelism = settingValues.CommonMaximumParallelDownloadsValue;
        }
    }
}
