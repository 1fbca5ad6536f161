/*
 * Builds settings view models for a rollout, handing each the persistence, rollout manager, import
 * dialog and message box launcher the factory was built with. Plain view models come from the
 * Create overloads, which all end in the four-argument one. CreateAggregatorViewModel builds the
 * multi-select view model from values common to several rollouts.
 */
using System;

using JetBrains.Annotations;

using BelneVel.Controls.MessageBox;
using BelneVel.UpdateManager.Commands.RolloutManager;
using BelneVel.UpdateManager.Persistence;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
	public class RolloutSettingsViewModelFactory : IRolloutSettingsViewModelFactory
	{
		private readonly IExportRolloutCommandFactory exportRolloutCommandFactory;

		private readonly IImportDistributionDialog importDialog;

		private readonly ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher;

		private readonly IUpdateManagerPersistence persistence;

		private readonly IRolloutManager rolloutManager;
		public RolloutSettingsViewModelFactory([NotNull] IUpdateManagerPersistence persistence, [NotNull] IRolloutManager rolloutManager, [NotNull] IImportDistributionDialog importDialog, [NotNull] ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher, [NotNull] IExportRolloutCommandFactory exportRolloutCommandFactory)
		{
		    this.persistence = persistence ?? throw new ArgumentNullException("persistence");
		    this.rolloutManager = rolloutManager ?? throw new ArgumentNullException("rolloutManager");
		    this.importDialog = importDialog ?? throw new ArgumentNullException("importDialog");
		    this.landaliaMessageBoxLauncher = landaliaMessageBoxLauncher ?? throw new ArgumentNullException("landaliaMessageBoxLauncher");
		    this.exportRolloutCommandFactory = exportRolloutCommandFactory ?? throw new ArgumentNullException("exportRolloutCommandFactory");
		}

		public IRolloutSettingsViewModel Create([NotNull] RolloutDataExtended rolloutData,  [NotNull] IRolloutManagementViewModel rolloutManagementViewModel)
		{
			// Defaults are no saved credentials and EditMode.None.
			return Create(rolloutData, rolloutManagementViewModel, false, EditMode.None);
		}

		public IRolloutSettingsViewModel Create([NotNull] RolloutDataExtended rolloutData, [NotNull] IRolloutManagementViewModel rolloutManagementViewModel, bool savedCredentials)
		{
			return Create(rolloutData, rolloutManagementViewModel, savedCredentials, EditMode.None);
		}

		public IRolloutSettingsViewModel Create([NotNull] RolloutDataExtended rolloutData, [NotNull] IRolloutManagementViewModel rolloutManagementViewModel, bool savedCredentials, EditMode editMode)
		{
			// The null checks run before anything is built, so a null argument throws
			// ArgumentNullException without creating a view model.
			if (rolloutData == null) {
				throw new ArgumentNullException("rolloutData");
			}
            if (rolloutManagementViewModel == null) {
                throw new ArgumentNullException("rolloutManagementViewModel");
            }
			// One flag sets both IncludeCredentials and SavedCredentials. The initializer runs
			// after the constructor, so EditMode is set only after the view model has been built
			// from rolloutData.
			return new RolloutSettingsViewModel(rolloutData, persistence, rolloutManager, importDialog, landaliaMessageBoxLauncher, rolloutManagementViewModel){IncludeCredentials = savedCredentials, SavedCredentials = savedCredentials, EditMode = editMode};
		}

		public IRolloutSettingsAggregatorViewModel CreateAggregatorViewModel([NotNull] RolloutDataExtended rolloutData, [NotNull] IRolloutManagementViewModel rolloutManagementViewModel, [NotNull] CommonRolloutSettingValues commonRolloutSettingValues, [NotNull] EditMode editMode)
		{
            if (rolloutData == null) {
                throw new ArgumentNullException("rolloutData");
            }
            if (rolloutManagementViewModel == null) {
                throw new ArgumentNullException("rolloutManagementViewModel");
            }
			// Credentials are always switched off here. The constructor throws
			// ArgumentNullException for null common values and has already loaded them before the
			// initializer runs. The EditMode set by the initializer must be MultiSelectEdit or
			// MultiSelectReadonly, or the aggregator's setter throws InvalidOperationException.
			return new RolloutSettingsAggregatorViewModel(rolloutData, persistence, rolloutManager, importDialog, landaliaMessageBoxLauncher, rolloutManagementViewModel, commonRolloutSettingValues)
			{IncludeCredentials = false, SavedCredentials = false, EditMode = editMode };
		}

		public IRolloutSettingsViewModel Create([NotNull] RolloutDataExtended rolloutData, [NotNull] IRolloutManagementViewModel rolloutManagementViewModel, EditMode editMode)
		{
			// Same as the four-argument overload with credentials off, keeping the given edit
			// mode.
			return Create(rolloutData, rolloutManagementViewModel, false, editMode);
		}
	}
}
