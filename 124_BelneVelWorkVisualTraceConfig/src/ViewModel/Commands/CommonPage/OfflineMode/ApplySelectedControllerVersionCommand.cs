/*
 * Switches the loaded trace configuration to the controller version the user typed or picked for
 * the selected source. Execute first settles unsaved changes through the save dialog and checks
 * the typed version's format and feature availability. It then points the schema path at the new
 * version and loads its features. For an existing configuration it builds update instructions,
 * shows them in a report dialog and applies them. If the user declines or the update reports
 * errors, source, schema path, features and selected version are set back to the loaded ones;
 * otherwise both containers get the new version adapter, file info is reloaded and the
 * configuration is revalidated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.AFApplicationCore;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.SmartHMI.Trace.util;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.View.Dialogs;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OfflineMode
{
    /// <summary>The command to apply the version selected for the loaded source.</summary>
    public class ApplySelectedControllerVersionCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// All collaborators except the two view models are fetched from the service provider once,
        /// in the constructor, and kept for the command's lifetime.
        /// </summary>
        [NotNull] readonly ICommonPageViewModel commonPageViewModel;
        /// <summary>
        /// Read from the common page view model at construction; Execute uses this captured
        /// instance, so a later change of the page's current connection mode view model is not
        /// picked up here.
        /// </summary>
        [NotNull, UsedImplicitly] readonly IConnectionModeViewModel currentConnectionModeViewModel;
        [NotNull] readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        [NotNull] readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        /// <summary>
        /// The only service marked as possibly null; it is passed on unchanged to
        /// CommonPageHelper.ShowSaveDialog.
        /// </summary>
        [CanBeNull] readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        [NotNull] readonly IEnumerable<ITraceConfigUpdateInstructionBuilder> traceConfigUpdateInstructionBuilders;
        [NotNull] readonly ITraceConfigurationValidator traceConfigValidator;
        [NotNull] readonly ITraceConfigurationProvider traceConfigurationProvider;
        [NotNull] readonly ITraceConfigurationUpdater traceConfigurationUpdater;
        /// <summary>
        /// Materialized into a list so ExecuteUpdate always runs the initializers from the same
        /// snapshot taken at construction.
        /// </summary>
        [NotNull, ItemNotNull] readonly List<ITraceConfigurationViewModelInitializer> traceConfigurationViewModelInitializers;
        [NotNull] readonly IUpdateDialogMessageProvider updateDialogMessageProvider;
        [NotNull] readonly ITraceDataLoader traceDataLoader;
        [NotNull] readonly ITraceConfigurationSaver traceConfigurationSaver;
        [NotNull] readonly IDialogService dialogService;
        [NotNull] readonly IIndexedResourceAccessor resourceAccessor;
        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="ApplySelectedControllerVersionCommand"/> class.</summary>
        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>
        /// <param name="commonPageViewModel">The common page view model.</param>
        /// <param name="traceConfigurationServiceProvider">The service provider for reading/writing configs and validation.</param>
        public ApplySelectedControllerVersionCommand(
            [NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
            [NotNull] ICommonPageViewModel commonPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            // All arguments are checked before any field is set, so a failing construction throws
            // before the service provider is asked for anything.
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }
            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }
            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.currentConnectionModeViewModel = commonPageViewModel.CurrentConnectionModeViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
            this.configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            this.traceConfigUpdateInstructionBuilders = traceConfigurationServiceProvider.GetServices<ITraceConfigUpdateInstructionBuilder>();
            this.traceConfigValidator = traceConfigurationServiceProvider.GetService<ITraceConfigurationValidator>();
            this.traceConfigurationProvider = traceConfigurationServiceProvider.GetService<ITraceConfigurationProvider>();
            this.traceConfigurationUpdater = traceConfigurationServiceProvider.GetService<ITraceConfigurationUpdater>();
            this.traceConfigurationViewModelInitializers = traceConfigurationServiceProvider.GetServices<ITraceConfigurationViewModelInitializer>().ToList();
            // This service is requested under a key, the full name of the
            // UpdateDialogMessageProvider type, rather than by interface alone.
            this.updateDialogMessageProvider = traceConfigurationServiceProvider.GetService<IUpdateDialogMessageProvider>(typeof(UpdateDialogMessageProvider).ToString());
            this.traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            this.traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
            this.dialogService = traceConfigurationServiceProvider.GetService<IDialogService>();
            this.resourceAccessor = traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>();
        }

        /// <summary>Initializes a new instance of the <see cref="ApplySelectedControllerVersionCommand"/> class.</summary>
        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>
        /// <param name="traceConfigurationServiceProvider">The service provider for reading/writing configs and validation.</param>
        public ApplySelectedControllerVersionCommand(
            [NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider) :
            this(
                traceConfigurationViewModel,
                traceConfigurationViewModel.CommonPageVM,
                traceConfigurationServiceProvider)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override bool CanExecute()
        {
            // Enabled only when both containers exist, both carry a version adapter and the user
            // has entered a non-empty version; the final comparison of that entry and its
            // controller type against the loaded adapter is left to VersionHandlingHelper.
            var selectedConfigurationContainer = this.commonPageViewModel.SelectedConfigurationContainer;
            var loadedConfigurationContainer = this.traceConfigurationViewModel.LoadedConfigurationContainer;

            if (selectedConfigurationContainer == null || loadedConfigurationContainer == null)
            {
                return false;
            }

            var selectedVersion = selectedConfigurationContainer.Version;
            var loadedVersion = loadedConfigurationContainer.Version;

            if (selectedVersion == null 
                || loadedVersion == null
                || string.IsNullOrEmpty(selectedConfigurationContainer.EditableVersion))
            {
                return false;
            }

            return VersionHandlingHelper.DoesLoadedVersionDifferFromSelectedVersion(
                loadedVersion,
                selectedConfigurationContainer.EditableVersion,
                selectedVersion.ControllerType);
        }

        /// <inheritdoc />
        public override void Execute()
        {
            // Unsaved edits are settled first, because the update below rewrites the loaded
            // configuration in memory and the Discard branch reloads it.
            if (this.traceConfigurationViewModel.ConfigChanged)
            {
                // Discard is offered, Overwrite starts checked, and the saved file becomes the
                // selection after saving.
                var defaultSaveDialogSettings = new SaveDialogSettings
                                                    {
                                                        IsDiscardVisible = true,
                                                        SelectConfigurationAfterSaving = true,
                                                        IsOverwriteCheckedInitially = true
                                                    };
                var saveDialogResult = CommonPageHelper.ShowSaveDialog(
                    this.traceConfigurationViewModel,
                    this.commonPageViewModel,
                    this.traceConfigurationServiceProvider,
                    this.configSaveDialogLauncher,
                    defaultSaveDialogSettings);

                switch (saveDialogResult.DialogResult)
                {
                    // After saving, the newly written file is selected on the common page, so the
                    // containers read below refer to it.
                    case DialogResult.Save:
                        this.traceConfigurationSaver.SaveAs(this.traceConfigurationViewModel, saveDialogResult.FileName);
                        this.commonPageViewModel.SetSelectedTraceConfiguration(this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo);
                        break;
                    // Cancel leaves everything as it was, including the typed version.
                    case DialogResult.Cancel:
                        return;
                    // Discard reloads the trace configuration, dropping the in-memory edits before
                    // the version switch.
                    case DialogResult.Discard:
                        this.traceDataLoader.LoadTraceConfiguration();
                        break;
                    // Any other dialog result is rejected with an exception rather than ignored.
                    default:
                        throw new InvalidOperationException("Invalid DialogResult value.");
                }
            }

            // The containers are read only now because the Save and Discard branches may have
            // changed the selection or the loaded configuration.
            var selectedConfigurationContainer = this.commonPageViewModel.SelectedConfigurationContainer;
            var loadedConfigurationContainer = this.traceConfigurationViewModel.LoadedConfigurationContainer;

            // Not null-checked here; Execute relies on the conditions CanExecute tests, and
            // without them this value or the ones dereferenced below may be null.
            var selectedControllerVersion = selectedConfigurationContainer.Version;

            // The format and feature checks run only when a loaded version exists; the available
            // adapter equivalent to the loaded version is handed to both handlers together with
            // the selected container.
            if (loadedConfigurationContainer.Version != null && !string.IsNullOrEmpty(selectedConfigurationContainer.EditableVersion))
            {
                var equivalentVersion = this.commonPageViewModel.AvailableControllerVersions
                                            .FirstOrDefaultEquivalentVersion(
                                                loadedConfigurationContainer.Version.DisplayVersion, 
                                                loadedConfigurationContainer.Version.ControllerType);
                var controllerType = selectedConfigurationContainer.Version.ControllerType;

                // An entry that fails HasValidVersionFormat stops the switch before any schema
                // path or feature has been changed.
                if (!selectedConfigurationContainer.EditableVersion.HasValidVersionFormat())
                {
                    VersionHandlingHelper.HandleVersionWithInvalidFormat(selectedConfigurationContainer, equivalentVersion);
                    return;
                }

                // Likewise, a version for which the loader finds no feature stops the switch, and
                // the handler receives the dialog service and resources to report it.
                if (!this.traceDataLoader.CheckIfFeatureExistsForSpecifiedVersion(
                    controllerType,
                    selectedConfigurationContainer.EditableVersion))
                {
                    VersionHandlingHelper.HandleVersionWithoutFeature(
                        this.dialogService,
                        this.resourceAccessor,
                        controllerType,
                        selectedConfigurationContainer,
                        equivalentVersion);
                    return;
                }
            }

            // Kept so the rollback below can restore the schema path if the update is declined or
            // fails.
            var previousSchemaFilePath = this.commonPageViewModel.CurrentTraceConfigurationSchemaFilePath;

            this.commonPageViewModel.CurrentTraceConfigurationSchemaFilePath =
                 this.traceConfigurationProvider.GetTraceConfigurationSchemaFilePath(
                    this.traceConfigurationViewModel.TraceFeatureAndTemplateDirectory,
                     selectedConfigurationContainer.EditableVersion,
                     selectedControllerVersion.ControllerType);

            // Features are switched to the new version before ExecuteUpdate runs, which is why the
            // rollback has to load the old version's features again.
            this.LoadVersionAndSetFeatures(selectedControllerVersion.ControllerType, selectedConfigurationContainer.EditableVersion);

            // New files and configurations without a loaded version skip the update entirely;
            // otherwise a false from ExecuteUpdate undoes the changes made above: source, schema
            // path, features and the selected version adapter.
            if (!this.commonPageViewModel.IsNewFileCreation && loadedConfigurationContainer.Version != null && !this.ExecuteUpdate())
            {
                this.commonPageViewModel.SetSelectedSource(loadedConfigurationContainer.Source);
                this.commonPageViewModel.CurrentTraceConfigurationSchemaFilePath = previousSchemaFilePath;
                this.LoadVersionAndSetFeatures(loadedConfigurationContainer.Version.ControllerType, loadedConfigurationContainer.Version.DisplayVersion);
                /// as long as the context is still loaded with the old version, the editable version referes to the new one
                /// -> This confuses the command checks of the selected version controls
                /// -> These Controls became enabled, but the versions are not the same and they should be disabled
                commonPageViewModel.SelectedConfigurationContainer.Version = commonPageViewModel.AvailableControllerVersions.FirstOrDefaultEquivalentVersion(
                    loadedConfigurationContainer.Version.DisplayVersion, loadedConfigurationContainer.Version.ControllerType);
                return;
            }

            bool addedVersion;
            // Reuses the available adapter for this controller type and version, or creates one
            // and signals through addedVersion that the list lacks it.
            var newAdapter = TraceConfigurationCommandHelper.GetAdapterForSpecifiedControllerTypeAndVersion(
                commonPageViewModel.AvailableControllerVersions,
                selectedControllerVersion.ControllerType,
                selectedConfigurationContainer.EditableVersion,
                out addedVersion);

            // Adding it keeps the selected container's version among the available versions the
            // page offers.
            if (addedVersion)
            {
                commonPageViewModel.AvailableControllerVersions.Add(newAdapter);
            }

            commonPageViewModel.SelectedConfigurationContainer.Version = newAdapter;
            // The loaded container gets its own adapter instance instead of sharing newAdapter, so
            // later changes to the selected container's version object leave the loaded one
            // untouched.
            traceConfigurationViewModel.LoadedConfigurationContainer.Version = new ControllerVersionAdapter(newAdapter.ControllerType, newAdapter.DisplayVersion);

            var loadTraceConfigurationFileInfoDataCommand = this.currentConnectionModeViewModel.LoadTraceConfigurationFileInfoDataCommand;

            // File information is reloaded only when the captured connection mode offers a command
            // that can run now.
            if (loadTraceConfigurationFileInfoDataCommand != null && loadTraceConfigurationFileInfoDataCommand.CanExecute(null))
            {
                loadTraceConfigurationFileInfoDataCommand.Execute(null);
            }

            // Validation is skipped when no configuration is loaded, leaving ValidationErrors
            // unchanged.
            if (traceConfigurationViewModel.LoadedConfigurationContainer != null &&
                traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration != null)
            {
                commonPageViewModel.ValidationErrors = this.traceConfigValidator.Validate();
            }
        }

        /// <summary>
        /// Every message of the update result is logged as a warning under the General category.
        /// </summary>
        private static void WriteUpdateWarnings([NotNull] TraceConfigurationUpdateResult result)
        {
            foreach (var message in result.Messages)
            {
                MessageLogger.WriteWarning("General", message.ToString(), null);
            }
        }

        /// <summary>
        /// Returns false when the user closes the report without confirming or the updater reports
        /// errors; returns true otherwise, including when no builder yields any instruction.
        /// </summary>
        private bool ExecuteUpdate()
        {
            // get the necessary trace configuration update instructions
            var updateInstructions = this.traceConfigUpdateInstructionBuilders.SelectMany(builder => builder.Build()).ToList();

            // With no instructions no dialog is shown and the configuration is not changed, but
            // the initializers at the end still run.
            if (updateInstructions.Any())
            {
                var selectedConfigurationContainer = commonPageViewModel.SelectedConfigurationContainer;
                var loadedConfigurationContainer = traceConfigurationViewModel.LoadedConfigurationContainer;

                // show an update report
                var traceConfigurationUpdateViewModel = this.GetUpdateDialogViewModel(
                    updateInstructions,
                    loadedConfigurationContainer.Version.DisplayVersion,
                    selectedConfigurationContainer.EditableVersion);
                var result = TheApplication.ShowWpfDialog(new TraceConfigurationUpdateDialog
                    {
                        DataContext = traceConfigurationUpdateViewModel
                    });

                // A null result counts as a refusal, the same as false, and nothing has been
                // changed at this point.
                if (!result.HasValue || !result.Value)
                {
                    return false;
                }

                // update the loaded trace configuration accordingly to the version change
                var updateResult = this.traceConfigurationUpdater.Update(traceConfigurationViewModel.LoadedConfigurationContainer, updateInstructions);

                // write any found warnings to the log
                WriteUpdateWarnings(updateResult);

                // abort the loading of the selected controller version, if there are errors
                if (updateResult.HasErrors)
                {
                    // The updater has already been applied to the loaded container, so the
                    // caller's rollback only restores version, features and schema path, not the
                    // configuration content.
                    return false;
                }

                // write any found update messages to the log
                UpdateDialogMessageProviderHelper.WriteUpdateMessages(traceConfigurationUpdateViewModel.UpdateAreas);
                // Marks the configuration as modified because the update changed it in memory
                // without saving it.
                traceConfigurationViewModel.ConfigChanged = true;
            }

            // Runs every initializer through a helper named for preserving the ConfigChanged
            // state, both after an update and when no update was needed.
            TraceConfigurationCommandHelper.RunAllInitializersPreservingConfigChangedState(this.traceConfigurationViewModel, this.traceConfigurationViewModelInitializers);
            return true;
        }

        /// <summary>
        /// Builds the report's view model: the header title is formatted with the loaded and
        /// selected versions, and each update area returned by the message provider is added in
        /// order.
        /// </summary>
        [NotNull]
        private TraceConfigurationUpdateDialogViewModel GetUpdateDialogViewModel(
            [NotNull] IList<TraceConfigUpdateInstruction> updateInstructions, 
            [NotNull] string loadedVersion, 
            [NotNull] string selectedVersion)
        {
            var updateDialogViewModel = new TraceConfigurationUpdateDialogViewModel(UpdateDialogType.Update)
                                            {
                                                HeaderTitle = Properties.Resources.UpdateDialogHeaderTitle.FormatInvariant(loadedVersion, selectedVersion),
                                                HeaderCaption = Properties.Resources.UpdateDialogHeaderCaption,
                                                Title = Properties.Resources.UpdateDialogTitle
                                            };
            var updateAreas = this.updateDialogMessageProvider.GetUpdateAreas(updateInstructions);

            foreach (var updateArea in updateAreas)
            {
                updateDialogViewModel.UpdateAreas.Add(updateArea);
            }

            return updateDialogViewModel;
        }

        /// <summary>
        /// Loads the features for the given type and version, then executes the trigger page's and
        /// the user view page's feature-changed commands with no parameter so both pages react to
        /// the new feature set.
        /// </summary>
        private void LoadVersionAndSetFeatures(ControllerType controllerType, string version)
        {
            this.traceDataLoader.LoadVersionSpecificFeatures(controllerType, version);
            this.traceConfigurationViewModel.TriggerPageVM.SelectedTraceFeatureChangedCommand.Execute(null);
            this.traceConfigurationViewModel.UserViewPageVM.SelectedChannelTraceFeatureChangedCommand.Execute(null);
        }

        #endregion
    }
}
