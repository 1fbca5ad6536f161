/*
 * Keeps the common page's list of configuration sources in step with the devices the device
 * watcher reports, and switches the loaded configuration to the selected source. RefreshSources
 * asks each device for its trace state, retrying while the result says Retry. It then adds, marks,
 * reloads or removes the matching source entry, and a not-responding service can skip one device
 * or all remaining ones. LoadSelectedSource resets the change flag and assigns the new source. For
 * an online source it loads features and configuration file info while the trace state provider's
 * auto-update is suspended. For an offline source it stops auto-update and applies the selected
 * controller version. The trace state provider is resolved lazily on first use.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
    internal class SourcesManager : ISourcesManager
    {
        private readonly ITraceConfigurationServiceProvider serviceProvider;
        private readonly IDeviceWatcher allDeviceWatcher;
        private readonly IOnlineTraceAccess onlineTraceAccess;
        private readonly ITraceDataLoader traceDataLoader;
        private readonly IServiceNotRespondingDialogLauncher serviceNotRespondingDialogLauncher;
        /// <summary>
        /// Not readonly because it is filled lazily through TraceStateProvider.
        /// </summary>
        private ITraceStateProvider traceStateProvider;

        public SourcesManager(ITraceConfigurationServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
            this.allDeviceWatcher = serviceProvider.GetService<IDeviceWatcher>();
            this.onlineTraceAccess = serviceProvider.GetService<IOnlineTraceAccess>();
            this.traceDataLoader = serviceProvider.GetService<ITraceDataLoader>();
            this.serviceNotRespondingDialogLauncher = serviceProvider.GetService<IServiceNotRespondingDialogLauncher>();
        }

        /// <summary>
        /// Resolves the service on first access and caches it. If the provider returns null, the
        /// lookup is repeated on every access.
        /// </summary>
        private ITraceStateProvider TraceStateProvider => this.traceStateProvider ?? (this.traceStateProvider = this.serviceProvider.GetService<ITraceStateProvider>());

        public void RefreshSources(ICommonPageViewModel commonPageViewModel)
        {
            // Each refresh takes one snapshot of the devices, and all the per-device decisions
            // below use this snapshot.
            var allDevices = this.allDeviceWatcher.GetAllDevices();
            foreach (var workingDevice in allDevices)
            {
                // A device lacking an Id or firmware version cannot be matched or versioned. It is
                // logged by name, or by base address when it has no name, and otherwise ignored.
                if (string.IsNullOrEmpty(workingDevice.Id) || workingDevice.FirmwareVersion == null)
                {
                    MessageLogger.WriteWarning("General", "CouldNotLoadSource", null, workingDevice.Name ?? workingDevice.BaseAddress);
                }
                else
                {
                    var loadSource = true;
                    // Read again for each device, because earlier iterations may have changed the
                    // available sources.
                    var currentlySelectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;
                    // Existing entries are matched by device Id, and entries whose device name
                    // equals the Local resource string are excluded from matching.
                    var loadedEquivalentConfigSource = commonPageViewModel.AvailableSources
                        .FirstOrDefault(configSource => configSource.DeviceInfo.Name != Resources.Local && configSource.DeviceInfo.Id.Equals(workingDevice.Id));

                    try
                    {
                        // GetTraceInfo never returns Retry, so only the cases below can reach this
                        // switch.
                        KRCTraceStateResult traceStateResult = this.GetTraceInfo(workingDevice);
                        switch (traceStateResult.ServiceNotRespondingAction)
                        {
                            case ServiceNotRespondingAction.SkipCurrent:
                                // continue moves to the next device, so this device's entry is
                                // neither added nor updated by the logic below.
                                SkipCurrentSource(commonPageViewModel, currentlySelectedSource, workingDevice, loadedEquivalentConfigSource);
                                continue;
                            case ServiceNotRespondingAction.SkipAll:
                                // return ends the whole refresh, so devices after this one are not
                                // queried.
                                SkipAllSources(commonPageViewModel, allDevices, workingDevice, currentlySelectedSource);
                                return;
                            case ServiceNotRespondingAction.None:
                                // A responding service with no trace state means the device is not
                                // loadable, yet an existing entry is still updated below.
                                if (traceStateResult.KrcTraceState == null)
                                {
                                    loadSource = false;
                                }

                                break;
                            default:
                                // This throw lands in the catch below, so an unknown action only
                                // marks the device as not loadable.
                                throw new InvalidEnumArgumentException("Unhandled value for ServiceNotRespondingAction");
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while querying marks the device unavailable instead of
                        // aborting the refresh of the other devices.
                        loadSource = false;
                    }

                    /* Case 1: New source entry found => Add it to the id source list
                     * Case 2: Existing source entry found => just refresh the availability property, to leave the user the ability to select the entry even if it is not available
                     * Case 3: No source and no entry found => Nothing to do
                     */
                    if (loadSource && loadedEquivalentConfigSource == null)
                    {
                        // Example: a responding device with no matching entry is added. A failing
                        // device whose entry is selected keeps that entry, marked unavailable. A
                        // failing device whose entry is not selected has its entry removed.
                        AddConfigurationSource(commonPageViewModel, workingDevice);
                    }
                    else if (loadedEquivalentConfigSource != null)
                    {
                        // Source entry found but not loaded
                        loadedEquivalentConfigSource.IsCurrentlyAvailable = loadSource;
                        // The configurations are reloaded only when the device answers, its entry
                        // is the selected one, and its configurations are not loaded yet.
                        if (loadSource && currentlySelectedSource == loadedEquivalentConfigSource && !loadedEquivalentConfigSource.AreConfigurationsLoaded)
                        {
                            ReloadSelectedTraceConfigurationInfo(commonPageViewModel, currentlySelectedSource, loadedEquivalentConfigSource);
                        }
                        else if (!loadSource && currentlySelectedSource != loadedEquivalentConfigSource)
                        {
                            // An unavailable entry is removed only if it is not selected; the
                            // selected entry stays so the user keeps it.
                            commonPageViewModel.AvailableSources.Remove(loadedEquivalentConfigSource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires both the loaded and the selected configuration containers to be set, since
        /// their Source properties are read without checks.
        /// </summary>
        public void LoadSelectedSource(ITraceConfigurationViewModel traceConfigurationViewModel, ICommonPageViewModel commonPageViewModel)
        {
            var previouslyLoadedConfigSource = traceConfigurationViewModel.LoadedConfigurationContainer.Source;
            var selectedSource = commonPageViewModel.SelectedConfigurationContainer.Source;

            // The stale entry is found by base address here, whereas RefreshSources matches by
            // device Id.
            if (previouslyLoadedConfigSource != null && !previouslyLoadedConfigSource.IsCurrentlyAvailable)
            {
                // In this case the user switched from offline source C to a source A that is currently not available. To avoid a
                // source entry for unavailable source A in the connection combo box remove it
                var availableSourceEntryOfNotAvailableSource = commonPageViewModel.AvailableSources.FirstOrDefault(cs => cs.DeviceInfo.BaseAddress.Equals(previouslyLoadedConfigSource.DeviceInfo.BaseAddress));
                if (availableSourceEntryOfNotAvailableSource != null)
                {
                    commonPageViewModel.AvailableSources.Remove(availableSourceEntryOfNotAvailableSource);
                }
            }

            // The flag is cleared here and again at the end, so any change flagged while the new
            // source loads does not leave the page marked as changed.
            traceConfigurationViewModel.ConfigChanged = false;
            traceConfigurationViewModel.LoadedConfigurationContainer.Source = selectedSource;
            // Raised after the source is assigned and before CurrentConnectionModeViewModel is
            // used below.
            commonPageViewModel.OnCurrentConnectionModeViewModelChanged();

            // Connect
            if (selectedSource.IsOnlineSource)
            {
                // NOTE: the following code also triggers TraceStateProvider.TraceStateUpdated
                using (new SuspendTraceStateProviderAutoUpdate(selectedSource, this.TraceStateProvider, true))
                {
                    // All of this runs inside a scope that suspends the trace state provider's
                    // auto-update for the selected source.
                    var sourceFullInfo = selectedSource.DeviceInfo;
                    var controllerType = PlatformDependencyFilter.GetControllerType(sourceFullInfo.Type);

                    string controllerVersion;
                    // The success result of the parse is ignored, and whatever controllerVersion
                    // holds afterwards is used for the lookup.
                    VersionHandlingHelper.TryParseThreeDigitsFromFirmwareVersion(sourceFullInfo.FirmwareVersion, out controllerVersion);

                    // Finds an already listed controller version equivalent to this type and
                    // version string.
                    ControllerVersionAdapter loadedEquivalentVersion = commonPageViewModel.AvailableControllerVersions.FirstOrDefaultEquivalentVersion(controllerVersion, controllerType);

                    traceDataLoader.LoadTraceFeaturesOnline(sourceFullInfo.BaseAddress, selectedSource.DisplayName, loadedEquivalentVersion);

                    // Cleared before the reload, so the list then holds only the file info of the
                    // new source.
                    commonPageViewModel.TraceConfigurations.Clear();

                    commonPageViewModel.CurrentConnectionModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);

                    commonPageViewModel.SelectedConfigurationContainer.Version = loadedEquivalentVersion;
                    // Both the selected and the loaded container receive the same version object.
                    traceConfigurationViewModel.LoadedConfigurationContainer.Version = loadedEquivalentVersion;
                }
            }
            else
            {
                // An offline source needs no live trace state, so auto-update is stopped and the
                // version chosen on the page is applied.
                TraceStateProvider.StopAutoUpdate();
                commonPageViewModel.ApplySelectedControllerVersionCommand.Execute(null);
            }

            traceConfigurationViewModel.ConfigChanged = false;
        }

        /// <summary>
        /// Adds a controller version adapter for the device's type and firmware version, but only
        /// when no equivalent one is already listed, so repeated refreshes do not create
        /// duplicates.
        /// </summary>
        private static void EnsureAvailableSourceControllerVersion(ObservableCollection<ControllerVersionAdapter> availableControllerVersions, FullDeviceInfo currentSource)
        {
            var controllerType = PlatformDependencyFilter.GetControllerType(currentSource.Type);
            string controllerVersion;
            VersionHandlingHelper.TryParseThreeDigitsFromFirmwareVersion(currentSource.FirmwareVersion, out controllerVersion);

            var equivalentControllerVersion = availableControllerVersions.FirstOrDefaultEquivalentVersion(controllerVersion, controllerType);
            if (equivalentControllerVersion == null)
            {
                equivalentControllerVersion = new ControllerVersionAdapter(controllerType, controllerVersion);
                availableControllerVersions.Add(equivalentControllerVersion);
            }
        }

        #region Refresh helpers

        /// <summary>
        /// Handles every device from the current one to the end of the snapshot, including the
        /// current device.
        /// </summary>
        private static void SkipAllSources(ICommonPageViewModel commonPageViewModel, ReadOnlyCollection<FullDeviceInfo> allDevices, FullDeviceInfo deviceSource, ConfigurationSource currentlySelectedSource)
        {
            // If the device is not in the snapshot, IndexOf returns -1, Skip(-1) skips nothing,
            // and every device is processed.
            var indexOfCurrentDevice = allDevices.IndexOf(deviceSource);

            // Only devices whose base address already has an entry are handled; devices without an
            // entry are left out.
            allDevices
                .Skip(indexOfCurrentDevice)
                .ToList()
                .Where(remainingDevice => commonPageViewModel.AvailableSources.Select(cs => cs.DeviceInfo.BaseAddress).Contains(remainingDevice.BaseAddress))
                .ForEach(remainingDevice =>
                {
                    var availableSourceEntry = commonPageViewModel.AvailableSources.FirstOrDefault(availableSource => availableSource.DeviceInfo.BaseAddress == remainingDevice.BaseAddress);

                    if (availableSourceEntry != null)
                    {
                        // Selected source entry will be removed after application, so we must avoid modifying the collection
                        if (currentlySelectedSource == availableSourceEntry)
                        {
                            currentlySelectedSource.IsCurrentlyAvailable = false;
                        }
                        else
                        {
                            commonPageViewModel.AvailableSources.Remove(availableSourceEntry);
                        }
                    }
                    else
                    {
                        // Logged only to the debug log, and processing continues with the
                        // remaining devices.
                        DebugLogger.WriteWarning("General", "Could not skip device Name: {0}, IP: {1} from trace configuration view".FormatInvariant(remainingDevice.Name, remainingDevice.BaseAddress));
                    }
                });
        }

        /// <summary>
        /// Marks the selected entry unavailable when it belongs to this device. Otherwise it
        /// removes the entry matched by Id, which may be absent.
        /// </summary>
        private static void SkipCurrentSource(ICommonPageViewModel commonPageViewModel, ConfigurationSource currentlySelectedSource, FullDeviceInfo deviceSource, ConfigurationSource loadedEquivalentConfigSource)
        {
            if (currentlySelectedSource.DeviceInfo == deviceSource)
            {
                currentlySelectedSource.IsCurrentlyAvailable = false;
            }
            else
            {
                commonPageViewModel.AvailableSources.Remove(loadedEquivalentConfigSource);
            }
        }

        /// <summary>
        /// Makes sure the device's controller version is listed before adding a new entry that is
        /// marked available and created with true as its second argument.
        /// </summary>
        private static void AddConfigurationSource(ICommonPageViewModel commonPageViewModel, FullDeviceInfo deviceSource)
        {
            // NOTE: We have target device specific optioned functionality, So we have to make sure, that all the corresponding versions are available
            // e.g. for KRC2 we need the KSS 8.3 features to be available to show the timer trigger options and include these in the final configuration
            EnsureAvailableSourceControllerVersion(commonPageViewModel.AvailableControllerVersions, deviceSource);

            // In this case we don't know the difference of newly created, but already loaded and a completely new source, so a new trace configuration
            // file info refresh has to be done afterwards (as result the load state is gone)
            commonPageViewModel.AvailableSources.Add(new ConfigurationSource(deviceSource, true) { IsCurrentlyAvailable = true });
        }

        /// <summary>
        /// The file info reload runs while auto-update of the trace state provider is suspended for
        /// the selected source.
        /// </summary>
        private void ReloadSelectedTraceConfigurationInfo(ICommonPageViewModel commonPageViewModel, ConfigurationSource currentlySelectedSource, ConfigurationSource loadedEquivalentConfigSource)
        {
            using (new SuspendTraceStateProviderAutoUpdate(currentlySelectedSource, this.TraceStateProvider, true))
            {
                commonPageViewModel.CurrentConnectionModeViewModel.LoadTraceConfigurationFileInfoDataCommand.Execute(null);
            }
        }

        /// <summary>
        /// Gets the trace information of the desired device.
        /// </summary>
        /// <param name="deviceSource">Device to get information from</param>
        /// <returns>Trace information of the desired device.</returns>
        private KRCTraceStateResult GetTraceInfo(FullDeviceInfo deviceSource)
        {
            // Loops for as long as the result says Retry, and there is no count limit. The
            // launcher is passed in, so the not-responding dialog is available during each query.
            KRCTraceStateResult result;
            do
            {
                // This doesn't throw an exceptions if the client host is not applicable
                // Or if the other device's trace component is not available
                result = this.onlineTraceAccess.GetTraceInfo(deviceSource, true, this.serviceNotRespondingDialogLauncher);
            }
            while (result.ServiceNotRespondingAction == ServiceNotRespondingAction.Retry);

            return result;
        }
        #endregion
    }
}
