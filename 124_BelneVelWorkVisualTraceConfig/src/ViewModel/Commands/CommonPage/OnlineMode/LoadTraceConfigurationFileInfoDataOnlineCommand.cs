/*
 * Fetches the configuration names stored on the selected device and rebuilds the common page's
 * TraceConfigurations list from them. Each name becomes a user-specific entry whose file name is
 * the name plus ".xml". If the previously selected entry is still in the list after the refresh,
 * the selection is kept and nothing is loaded. Otherwise the first entry is selected and loaded
 * from the device, and the source is marked available with its configurations loaded. If any step
 * throws, HandleError marks the source unavailable and not loaded, clears the loaded configuration
 * and clears the selection.
 */
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Util;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using System;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage.OnlineMode
{
    /// <summary>
    /// Provides a <see cref="ICommand"/> that serves as a handler for clicking the LoadTraceConfigurationInfoDataOnline button.
    /// </summary>
    public class LoadTraceConfigurationFileInfoDataOnlineCommand : ParameterlessFailSafeCommandBase
    {
        private readonly ICommonPageViewModel commonPageViewModel;
        private readonly IOnlineTraceAccess onlineTraceAccess;
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        private readonly ITraceDataLoader traceDataLoader;
        private readonly ITraceConfigurationServiceProvider serviceProvider;
        private ITraceStateProvider traceStateProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadTraceConfigurationFileInfoDataOnlineCommand"/> classes.
        /// </summary>
        /// <param name="traceConfigurationViewModel">
        /// The <see cref="ITraceConfigurationViewModel"/> instance.
        /// </param>
        /// <param name="commonPageViewModel">
        /// The <see cref="ICommonPageViewModel"/> instance.
        /// </param>
        /// <param name="serviceProvider">
        /// The <see cref="ITraceConfigurationServiceProvider"/> that provides needed services.
        /// </param>
        public LoadTraceConfigurationFileInfoDataOnlineCommand([NotNull] ITraceConfigurationViewModel traceConfigurationViewModel, [NotNull] ICommonPageViewModel commonPageViewModel, [NotNull] ITraceConfigurationServiceProvider serviceProvider)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException("traceConfigurationViewModel");
            }

            if (commonPageViewModel == null)
            {
                throw new ArgumentNullException("commonPageViewModel");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.commonPageViewModel = commonPageViewModel;
            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.serviceProvider = serviceProvider;

            onlineTraceAccess = serviceProvider.GetService<IOnlineTraceAccess>();
            traceDataLoader = serviceProvider.GetService<ITraceDataLoader>();
        }

        private ITraceStateProvider TraceStateProvider
        {
            get { return traceStateProvider ?? (traceStateProvider = serviceProvider.GetService<ITraceStateProvider>()); }
        }

        /// <summary>
        /// Analog to <see cref="FailSafeCanExecute"/> and used to modify the "normal" behavior of CanExecute.
        /// </summary>
        /// <remarks>In case of an exception fail-safe CanExecute is used instead.</remarks>
        /// <seealso cref="FailSafeCanExecute"/>
        public override bool CanExecute()
        {
            // The command is enabled only while the selected source is reachable. HandleError
            // clears this flag, so after a failure the command stays disabled until the source is
            // marked available again.
            if (commonPageViewModel.SelectedConfigurationContainer.Source.IsCurrentlyAvailable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The execution in fail safe context.
        /// </summary>
        public override void FailSafeExecute()
        {
            var selectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;
            var baseAddress = selectedSource.DeviceInfo.BaseAddress;
            // The device is queried at its base address, and the source display name is passed
            // along with it.
            var configurationNames = onlineTraceAccess.LoadConfigurationNames(baseAddress, selectedSource.DisplayName);

            // An empty result returns before Refresh, so the existing list, selection and source
            // flags stay as they were.
            if (!configurationNames.Any())
            {
                return;
            }

            // Each name N becomes file name "N.xml" with display name N; for example "Axis" gives
            // "Axis.xml". All entries are typed UserSpecific.
            var configurationInfos = configurationNames
                .Select(name => new TraceConfigurationFileInformation(string.Format("{0}{1}", name, ".xml"), name, TraceConfigurationType.UserSpecific))
                .ToList();

            // The old selection is read before Refresh so it can be looked up in the refreshed
            // list afterwards.
            var selectedTraceConfigurationInfo = commonPageViewModel.SelectedConfigurationContainer.ConfigInfo;

            commonPageViewModel.TraceConfigurations.Refresh(configurationInfos);

            // If the old selection is still found, the command stops here: there is no reload, the
            // changed flag is kept, and the source flags are not touched.
            if (commonPageViewModel.TraceConfigurations.Contains(selectedTraceConfigurationInfo))
            {
                return;
            }
           
            // Otherwise the first entry in list order becomes the selection.
            commonPageViewModel.SetSelectedTraceConfiguration(commonPageViewModel.TraceConfigurations.FirstOrDefault());
            // The null checks guard the load in case no selection results. Once the load succeeds,
            // the source is set to available and loaded.
            if (commonPageViewModel.SelectedConfigurationContainer != null && commonPageViewModel.SelectedConfigurationContainer.ConfigInfo != null)
            {
                traceDataLoader.LoadTraceConfigurationOnline(baseAddress, commonPageViewModel.SelectedConfigurationContainer.ConfigInfo.FileName, selectedSource.DisplayName);
                // A configuration just read from the device has no unsaved edits, so the changed
                // flag is cleared after the load.
                traceConfigurationViewModel.ConfigChanged = false;

                SetConfigurationSourceState(selectedSource, true, true);
            }
        }

        /// <summary>
        /// A customized "catch {}" - handler.
        /// </summary>
        /// <param name="ex">
        /// The exception that caused the handler to "jump in".
        /// </param>
        public override void HandleError(Exception ex)
        {
            // The source is marked both unavailable and not loaded, which also makes CanExecute of
            // this command return false.
            SetConfigurationSourceState(commonPageViewModel.SelectedConfigurationContainer.Source, false, false);
            this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration = null;
            this.traceConfigurationViewModel.LoadedConfigurationContainer.ConfigInfo = null;
            
            // Passing null clears the selection on the common page.
            this.commonPageViewModel.SetSelectedTraceConfiguration(null);
        }

        /// <summary>
        /// Both flags are set together: (true, true) after a successful load and (false, false) on
        /// failure.
        /// </summary>
        private static void SetConfigurationSourceState(ConfigurationSource configurationSource, bool isCurrentlyAvailable, bool areConfigurationsLoaded)
        {
            configurationSource.IsCurrentlyAvailable = isCurrentlyAvailable;
            configurationSource.AreConfigurationsLoaded = areConfigurationsLoaded;
        }
    }
}
