/*
 * Creates a new user-specific trace configuration on the selected online source and makes it the
 * current one. Unsaved changes are first resolved through the helper, then a create-file dialog
 * asks for a name and an optional template. The configuration is built either empty or from a
 * template downloaded from the device. It is saved as the basename plus ".xml", then selected in
 * the combobox and loaded back from the device. If saving fails, the file is deleted on the device
 * and a warning is logged; exceptions reaching HandleError mark the selected source unavailable.
 */
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    using TraceConfiguration = BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration.TraceConfiguration;
    /// <summary>
    /// Creates a new trace configuration on the client.
    /// </summary>
    public class CreateNewTraceConfigurationOnlineCommand : ParameterlessFailSafeCommandBase
    {
        [NotNull] private readonly ICommonPageViewModel commonPageViewModel;
        [NotNull] private readonly IConfigSaveDialogLauncher configSaveDialogLauncher;
        [NotNull] private readonly ICreateFileDialogLauncher createFileDialogLauncher;
        [NotNull] private readonly IOnlineTraceAccess onlineTraceAccess;
        [NotNull] private readonly ITraceConfigurationProvider traceConfigurationProvider;
        [NotNull] private readonly ITraceConfigurationSaver traceConfigurationSaver;
        [NotNull] private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        [NotNull] private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        [NotNull] private readonly ITraceDataLoader traceDataLoader;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewTraceConfigurationOnlineCommand" /> class.
        /// </summary>
        /// <param name="traceConfigurationViewModel">The trace configuration view model.</param>
        /// <param name="commonPageViewModel">The common page view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        /// <exception cref="ArgumentNullException">
        /// traceConfigurationViewModel
        /// or
        /// commonPageViewModel
        /// or
        /// traceConfigurationServiceProvider
        /// </exception>
        public CreateNewTraceConfigurationOnlineCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel,
                                                        [NotNull] ICommonPageViewModel commonPageViewModel,
                                                        [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException(nameof(commonPageViewModel));
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.commonPageViewModel = commonPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
            // The remaining services are resolved once here and kept in readonly fields, so every
            // execution uses the same instances.
            configSaveDialogLauncher = traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();
            createFileDialogLauncher = traceConfigurationServiceProvider.GetService<ICreateFileDialogLauncher>();
            onlineTraceAccess = traceConfigurationServiceProvider.GetService<IOnlineTraceAccess>();
            traceConfigurationProvider = traceConfigurationServiceProvider.GetService<ITraceConfigurationProvider>();
            traceDataLoader = traceConfigurationServiceProvider.GetService<ITraceDataLoader>();
            traceConfigurationSaver = traceConfigurationServiceProvider.GetService<ITraceConfigurationSaver>();
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>True when command can be executed, otherwise false.</returns>
        public override bool CanExecute()
        {
            // Source can be null when nothing is selected; the null check comes first, so
            // IsCurrentlyAvailable is only read on a real source and the command is enabled only
            // for a reachable one.
            var selectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;
            return selectedSource != null && selectedSource.IsCurrentlyAvailable;
        }

        public override void FailSafeExecute()
        {
            // The list is built once and the same list is passed to both the discard handling and
            // the create-file dialog.
            var existingConfigNames = commonPageViewModel.TraceConfigurations.SelectDisplayNamesOfUserSpecificConfigurations().ToList();
            var selectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;

            // show config discharge dialog if needed
            if (traceConfigurationViewModel.ConfigChanged &&
                !CreateNewTraceConfigurationCommandHelper.HandleConfigChanged(traceConfigurationServiceProvider, traceConfigurationSaver, traceDataLoader,
                                                                              configSaveDialogLauncher, traceConfigurationViewModel, commonPageViewModel,
                                                                              existingConfigNames, selectedSource, true))
            {
                // HandleConfigChanged runs only when ConfigChanged is set, because of the
                // short-circuiting &&; a false result stops here, before the create-file dialog is
                // shown.
                return;
            }

            // show create-file-dialog
            var createFileDialogViewModel = new CreateFileDialogViewModel(traceConfigurationViewModel, existingConfigNames, traceConfigurationServiceProvider);

            // Only Cancel aborts; every other dialog result goes on to create the configuration.
            if (createFileDialogLauncher.ShowDialog(createFileDialogViewModel) == DialogResult.Cancel)
            {
                return;
            }

            // create the new configuration and assign it to the combobox
            var basename = createFileDialogViewModel.FileName;
            // The container chosen in the dialog decides below whether a template is copied or an
            // empty configuration is built.
            var createFileDialogViewModelConfigurationContainer = createFileDialogViewModel.ConfigurationContainer;
            var traceConfiguration = CreateNewTraceConfiguration(createFileDialogViewModelConfigurationContainer, basename, selectedSource);
            if (traceConfiguration == null)
            {
                return;
            }

            // For example, basename "Axis1" gives the file name "Axis1.xml" with display name
            // "Axis1", and the entry is typed as user-specific.
            var traceConfigurationFileInformation = new TraceConfigurationFileInformation(string.Format("{0}{1}", basename, ".xml"),
                                                                                          basename, TraceConfigurationType.UserSpecific);
            // The configuration is saved to the selected source under the ".xml" file name; it is
            // selected and loaded from the device only when the save reports success.
            if (CreateNewTraceConfigurationCommandHelper.TrySaveConfiguration(traceConfigurationViewModel, traceConfigurationSaver, traceConfiguration,
                                                                              selectedSource, traceConfigurationFileInformation.FileName))
            {
                CreateNewTraceConfigurationCommandHelper.SetSelectedTraceConfiguration(commonPageViewModel, traceConfigurationFileInformation);
                traceDataLoader.LoadTraceConfigurationOnline(selectedSource.DeviceInfo.BaseAddress, traceConfigurationFileInformation.FileName,
                                                             selectedSource.DisplayName);
            }
            else
            {
                // The failure path does not select anything, so the combobox keeps its previous
                // entry.
                HandleSaveConfigurationFailed(traceConfigurationFileInformation, selectedSource);
            }
        }

        /// <summary>
        /// The exception object itself is not logged or inspected; clearing IsCurrentlyAvailable
        /// makes CanExecute return false until the flag is set again elsewhere.
        /// </summary>
        public override void HandleError(Exception ex)
        {
            // most times the update task is the reason for the exception
            // so the configuration source is not available anymore
            commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable = false;
        }

        /// <summary>
        /// Picks the template path only for containers typed Template; any other type yields a new
        /// configuration with the basename, the default pre-trigger from the view model's option
        /// configuration and Time set to 60.0.
        /// </summary>
        [NotNull]
        private TraceConfiguration CreateNewTraceConfiguration([NotNull] ConfigurationContainer dialogContainer, [NotNull] string basename, [NotNull] ConfigurationSource selectedSource)
        {
            if (dialogContainer.ConfigInfo.TraceConfigurationType == TraceConfigurationType.Template)
            {
                // create the new configuration based on the template configuration
                return CreateNewTraceConfigurationBasedOnTemplate(dialogContainer, basename, selectedSource);
            }

            // create new empty configuration, when no template was selected
            return new TraceConfiguration
                {
                    Basename = basename,
                    PreTrigger = traceConfigurationViewModel.TraceOptionConfiguration.DefaultPreTrigger,
                    Time = 60.0
                };
        }

        /// <summary>
        /// Downloads the template file named in the dialog's container from the device at the
        /// source's base address, deserializes it through the provider and overwrites only its
        /// Basename, so the copy keeps all the template's other settings under the new name.
        /// </summary>
        [NotNull]
        private TraceConfiguration CreateNewTraceConfigurationBasedOnTemplate([NotNull] ConfigurationContainer dialogContainer, [NotNull] string basename, [NotNull] ConfigurationSource selectedSource)
        {
            // download templates data to assure all basic settings are correct
            var traceFileStream = onlineTraceAccess.DownloadTraceConfigurationStream(selectedSource.DeviceInfo.BaseAddress,
                                                                                    dialogContainer.ConfigInfo.FileName, selectedSource.DisplayName);

            TraceConfiguration createdTraceConfiguration;
            // The using block disposes the downloaded stream after Load, also when Load or the
            // property access throws.
            using (traceFileStream)
            {
                createdTraceConfiguration = traceConfigurationProvider.Load(traceFileStream).DeserializedObject;
                createdTraceConfiguration.Basename = basename;
            }

            return createdTraceConfiguration;
        }

        /// <summary>
        /// Deletes the file on the device using the same base address, file name and display name
        /// as the save attempt, then writes the same warning text to both the debug log and the
        /// message log.
        /// </summary>
        private void HandleSaveConfigurationFailed([NotNull] TraceConfigurationFileInformation traceConfigurationFileInformation, [NotNull] ConfigurationSource selectedSource)
        {
            onlineTraceAccess.DeleteConfiguration(selectedSource.DeviceInfo.BaseAddress, traceConfigurationFileInformation.FileName,
                                                  selectedSource.DisplayName);
            // FormatInvariant fills the file name into the message, for example "Saving of trace
            // configuration 'Axis1.xml' was not successful.".
            var exceptionText = "Saving of trace configuration '{0}' was not successful.".FormatInvariant(traceConfigurationFileInformation.FileName);
            DebugLogger.WriteWarning("General", exceptionText);
            MessageLogger.WriteWarning("General", exceptionText);
        }
    }
}
