/*
 * Deploys one device controller from a script to a live target device. The constructor and
 * ChangeTarget look up the target online, by probing a device watcher when an identifier is known
 * and otherwise by querying the address through a DeviceInfoFacade, and then write the found
 * identifier and address back onto the controller. Execute unpins the solution, requires a
 * reachable target with no deployment conflicts, runs code generation for this controller only,
 * picks the generated package whose DeviceId matches the target, and deploys it through a
 * DeviceControllerTargetDeploymentViewModel. One lazily created device watcher is shared by
 * conflict validation, probing and retargeting, and is released on Dispose. Credentials live in
 * the injected credential provider, which is handed to the watcher, the facade and the deployment
 * view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.KrcOnline.Online;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.DeploymentPackage;
using BelneVel.KrcOnline.Deployment;
using BelneVel.KrcOnline.Deployment.ViewModel;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.TransformationService;
using BelneVel.WorkVisualCommonUI.Progress;
using LoggerFactory = Landalia.Logging.LoggerFactory;

namespace Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects
{
    [EmbeddedDocumentation("Landalia.WorkVisual.Scripting.KrcOnline.doc.*")]
    public class ScriptingControllerDeployment : ScriptingObject, IScriptingControllerDeployment
    {
        /// <summary>
        /// Shared store for target credentials: SetCredentials writes into it, and the watcher, the
        /// DeviceInfoFacade and the deployment view model are all given it.
        /// </summary>
        private readonly ICredentialProvider credentialProvider;

        private readonly ILogger logger = LoggerFactory.GetLogger<ScriptingControllerDeployment>();

        private readonly IDeploymentValidator deploymentValidator;

        private readonly IObjectStore objectStore;

        private readonly IOnlineDevices onlineDevices;

        /// <summary>
        /// Created on first use by GetDeviceWatcher and reused afterwards; its filter comes from
        /// the device info of that first call, so UpdateDeviceWatcher must retarget it when the
        /// identifier changes. Set to null by DisposeDeviceWatcher.
        /// </summary>
        private IDeviceWatcher deviceWatcher;

        private bool disposed;

        /// <summary>
        /// Replaced at the start of each code generation run and disposed and cleared by
        /// OnTransformationFinished.
        /// </summary>
        private TraceProgressReporter progressReporter;

        public ScriptingControllerDeployment(
            IContainer container,
            [NotNull] IScriptingController controllerToDeploy,
            [NotNull] IOnlineDevices onlineDevices,
            [NotNull] IDeploymentValidator deploymentValidator,
            IDeviceWatcher deviceWatcher,
            IObjectStore objectStore,
            [NotNull] ICredentialProvider credentialProvider)
            : base(container, null)
        {
            if (controllerToDeploy == null)
            {
                throw new ArgumentNullException("controllerToDeploy");
            }

            // ChangeTarget and GetLocalDeviceInfo read and overwrite Identifier and BaseAddress on
            // this unwrapped controller, so target changes are made on the controller itself.
            DeviceController = controllerToDeploy.GetOriginalObject<IDeviceController>();
            ControllerToDeploy = controllerToDeploy;
            this.onlineDevices = onlineDevices ?? throw new ArgumentNullException("onlineDevices");
            this.deploymentValidator = deploymentValidator ?? throw new ArgumentNullException("deploymentValidator");
            this.deviceWatcher = deviceWatcher;
            this.objectStore = objectStore;
            this.credentialProvider = credentialProvider ?? throw new ArgumentNullException("credentialProvider");
            // Construction already goes online: the controller's stored target is looked up
            // without throwing, and if it can't be reached the identifier is cleared. If the
            // controller has neither identifier nor address, GetOnlineDeviceInfo throws
            // ArgumentNullException here. The watcher field is assigned above, so an injected
            // watcher can already be retargeted by this call.
            ChangeTarget(DeviceController.ToDeviceInfo());
        }

        /// <inheritdoc />
        [NotNull]
        public IScriptingController ControllerToDeploy { get; }

        /// <inheritdoc />
        [NotNull]
        public IDeviceController DeviceController { get; }

        /// <inheritdoc />
        public void Dispose()
        {
            // Standard dispose pattern; finalization is suppressed because disposal has already
            // run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="IScriptingControllerDeployment.ChangeTarget(string)" />
        public void ChangeTarget([NotNull] string address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            // Only an address is given, so the lookup in ChangeTarget(DeviceInfo) skips probing
            // and queries the address through DeviceInfoFacade.
            ChangeTarget(new DeviceInfo
            {
                BaseAddress = address
            });
        }

        /// <inheritdoc cref="IScriptingControllerDeployment.ChangeTarget(string, string, string)" />
        public void ChangeTarget([NotNull] string address, [NotNull] string krcAdminUser,
            [NotNull] string krcAdminPassword)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (krcAdminUser == null)
            {
                throw new ArgumentNullException("krcAdminUser");
            }

            if (krcAdminPassword == null)
            {
                throw new ArgumentNullException("krcAdminPassword");
            }

            // The target is changed before the credentials are stored, so this lookup uses
            // whatever credentials the provider already holds.
            ChangeTarget(new DeviceInfo
            {
                BaseAddress = address
            });
            SetCredentials(krcAdminUser, krcAdminPassword);
        }

        /// <inheritdoc />
        public bool CanExecute()
        {
            // Non-throwing check, but it still finds the target online and runs conflict
            // validation on every call.
            return CanExecuteInternal(false);
        }

        /// <inheritdoc />
        public void Execute(bool resolveConflictsAutomatically)
        {
            FullDeviceInfo deviceInfo;
            IList<IScriptingDeploymentConflict> conflicts;
            // Conflicts are resolved only when the check fails and actually returns conflicts.
            // Each wrapper's resolution was preset to the default one in GetConflicts. If the
            // check fails because the target is unreachable, nothing is resolved, and Execute
            // below throws.
            if (resolveConflictsAutomatically && !CanExecuteInternal(false, out deviceInfo, out conflicts) &&
                conflicts != null && conflicts.Any())
            {
                foreach (var conflict in conflicts)
                {
                    conflict.Resolve();
                }
            }

            // Re-checks in throwing mode, so conflicts left without a default resolution still
            // stop the deployment.
            Execute();
        }

        /// <inheritdoc />
        public void Execute()
        {
            // unpin solution if was pinned 
            SetToUnpinned();
            FullDeviceInfo deviceInfo;
            PackageInfo packageToDeploy;

            // Throws OnlineScriptingException when the target can't be reached and ScriptException
            // with the first conflict's description when conflicts remain; otherwise deviceInfo is
            // the online target.
            CanExecuteInternal(true, out deviceInfo, out _);
            // Yields null when no generated package has the target's device id, and Deploy then
            // rejects it with ArgumentNullException.
            packageToDeploy = GenerateCodeWithPackage(deviceInfo);
            Deploy(deviceInfo, packageToDeploy);
        }

        /// <inheritdoc />
        public IEnumerable<IScriptingDeploymentConflict> GetConflicts()
        {
            // Unlike CanExecute, this throws when the controller has no address or identifier or
            // the target can't be reached.
            var deviceInfo = TryFindTarget(true);

            // The private overload is an iterator, so validation runs only when the result is
            // enumerated. Each enumeration validates again and creates new wrappers.
            return GetConflicts(deviceInfo);
        }

        /// <inheritdoc />
        public bool HasConflicts()
        {
            return GetConflicts().Any();
        }

        /// <inheritdoc cref="IScriptingControllerDeployment.SetCredentials(string, string)" />
        public void SetCredentials([NotNull] string krcAdminUser, [NotNull] string krcAdminPassword)
        {
            // Empty strings are rejected here, which is stricter than the null-only checks in
            // ChangeTarget. The password is checked before the user.
            if (string.IsNullOrEmpty(krcAdminPassword))
            {
                throw new ArgumentException("Value cannot be null or empty.", "krcAdminPassword");
            }

            if (string.IsNullOrEmpty(krcAdminUser))
            {
                throw new ArgumentException("Value cannot be null or empty.", "krcAdminUser");
            }

            var credential = new NetworkCredential(krcAdminUser, krcAdminPassword);

            // Credentials are stored against the device info of ControllerToDeploy, not against an
            // address given separately.
            credentialProvider.SetCredentials(ControllerToDeploy.ToDeviceInfo(), credential);
        }

        /// <summary>
        ///     Changes the target to the specified device info.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        public void ChangeTarget([NotNull] DeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            // A non-throwing lookup: null means the target was not found or could not be reached.
            var fullDeviceInfo = GetOnlineDeviceInfo(deviceInfo, false);
            if (fullDeviceInfo != null)
            {
                // Adopting the online id means a target first given only by address is later found
                // by id, through probing.
                DeviceController.Identifier = fullDeviceInfo.Id;
                DeviceController.BaseAddress = fullDeviceInfo.BaseAddress;
                // Retargets an existing watcher only; if none exists yet, GetDeviceWatcher builds
                // one later from the current device info.
                UpdateDeviceWatcher(fullDeviceInfo);
                logger.Debug(
                    $"Changed deviceInfo address to {DeviceController.BaseAddress} and identifier to {DeviceController.Identifier}.");
            }
            else
            {
                // The identifier is cleared so that later lookups use only this address and don't
                // probe for a stale id.
                DeviceController.Identifier = string.Empty;
                DeviceController.BaseAddress = deviceInfo.BaseAddress;
                logger.Debug($"Changed deviceInfo address to {DeviceController.BaseAddress} and reset identifier.");
            }
        }

        /// <param name="disposing">if the managed resources should be disposed otherwise only unmanaged</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup runs at most once; the flag is set on every call, so repeated calls
            // do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeDeviceWatcher();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Returns true only when a target is found and it has zero conflicts. The conflicts output
        /// is null when no target was found, an empty list after an online fault, and the computed
        /// list otherwise.
        /// </summary>
        private bool CanExecuteInternal(bool throwOnFalse, out FullDeviceInfo deviceInfo,
            out IList<IScriptingDeploymentConflict> conflicts)
        {
            conflicts = null;
            deviceInfo = TryFindTarget(throwOnFalse);
            if (deviceInfo == null)
            {
                return false;
            }

            try
            {
                // ToList forces the lazy iterator here, so online faults from validation are
                // caught by this try.
                conflicts = GetConflicts(deviceInfo).ToList();
            }
            catch (OnlineServiceFaultException e)
            {
                if (throwOnFalse)
                {
                    throw new OnlineScriptingException(e);
                }

                // In non-throwing mode a fault is reported as "not executable" with no conflicts,
                // which Execute(bool) treats as nothing to resolve.
                conflicts = new List<IScriptingDeploymentConflict>();
                return false;
            }

            if (conflicts.Any())
            {
                if (throwOnFalse)
                {
                    // Only the first conflict's description is reported, even if there are
                    // several.
                    throw new ScriptException(conflicts.First().Description);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Overload for callers that need only the yes-or-no answer.
        /// </summary>
        private bool CanExecuteInternal(bool throwOnFalse)
        {
            FullDeviceInfo deviceInfo;
            IList<IScriptingDeploymentConflict> conflicts;

            return CanExecuteInternal(throwOnFalse, out deviceInfo, out conflicts);
        }


        /// <summary>
        ///     Deploys the specified device info.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="packageToDeploy">The package to deploy.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     deviceInfo
        ///     or
        ///     packageToDeploy
        /// </exception>
        /// <exception cref="ScriptException">
        ///     The address of the controller {DeviceController.DisplayName} is not set.
        /// </exception>
        private void Deploy(
            [NotNull] FullDeviceInfo deviceInfo,
            [NotNull] PackageInfo packageToDeploy)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            if (packageToDeploy == null)
            {
                throw new ArgumentNullException("packageToDeploy");
            }

            // An id-only lookup can return a device without an address, and deployment needs one.
            if (string.IsNullOrEmpty(deviceInfo.BaseAddress))
            {
                throw new ScriptException($"The address of the controller {DeviceController.DisplayName} is not set.");
            }

            try
            {
                // The view model does the actual transfer, using the target device info, the
                // generated package and the shared credentials.
                var target =
                    new DeviceControllerTargetDeploymentViewModel(DeviceController, packageToDeploy, deviceInfo,
                        credentialProvider)
                    {
                        IsOnline = true
                    };

                if (logger.IsTraceEnabled)
                {
                    // Enabled only when trace logging is on, yet progress is written at debug
                    // level.
                    target.ProgressChanged = (p, t) => { logger.Debug($"{p}% {t}"); };
                }

                logger.Debug(
                    $"Starting deployment of {DeviceController.DisplayName} to address {deviceInfo.BaseAddress}.");

                // Runs synchronously and cannot be cancelled.
                target.Deploy(CancellationToken.None);

                // Success requires both the Deployed state and the ControllerDeployed flag;
                // otherwise the view model's last error is reported.
                if (target.State != TargetState.Deployed || !target.ControllerDeployed)
                {
                    throw new ScriptException($"Deployment failed: {target.LastError}");
                }

                logger.Debug(
                    $"Deployment of {DeviceController.DisplayName} to address {deviceInfo.BaseAddress} was finished successfully.");
            }
            catch (OnlineServiceFaultException e)
            {
                // Only online service faults are logged and wrapped here; other exceptions
                // propagate unchanged.
                logger.Error(e.Message);
                throw new OnlineScriptingException(e);
            }
        }

        private void DisposeDeviceWatcher()
        {
            if (deviceWatcher == null)
            {
                return;
            }

            (deviceWatcher as IDisposable)?.Dispose();
            // Cleared so that a later GetDeviceWatcher call builds a fresh watcher instead of
            // reusing a disposed one.
            deviceWatcher = null;
        }

        /// <summary>
        ///     Generates the code with package.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <returns></returns>
        /// <exception cref="ScriptException">
        ///     Code generation for controller {DeviceController.DisplayName} failed.
        /// </exception>
        private PackageInfo GenerateCodeWithPackage(FullDeviceInfo deviceInfo)
        {
            // Resolved from the container on every code generation run.
            var transformationService = Container.Resolve<ITransformationService>();
            progressReporter = new TraceProgressReporter();

            try
            {
                logger.Debug($"Starting code generation for controller {DeviceController.DisplayName}.");

                // Subscribed before the transformation starts so that the finish event disposes
                // this run's progress reporter.
                transformationService.TransformationFinished += OnTransformationFinished;
                if (logger.IsTraceEnabled || logger.IsDebugEnabled)
                {
                    // Progress is subscribed only when trace or debug logging is on. The finally
                    // block removes the handler unconditionally, which does nothing for an
                    // ordinary event it was never added to.
                    transformationService.ProgressChanged += OnProgressChanged;
                }

                // Only this controller is transformed.
                transformationService.TransformProject(new[]
                {
                    DeviceController
                }, false);
                // Packages come from the current online project; the target's device id selects
                // one, and null results when none matches.
                return ProjectAccess.Instance.GetPackages(onlineDevices.CurrentProject.Info)
                    .FirstOrDefault(package => package.DeviceId == deviceInfo.Id);
            }
            catch (Exception e)
            {
                // Every failure, including one while picking the package, becomes a
                // ScriptException that keeps the original as its inner exception.
                throw new ScriptException($"Code generation for controller {DeviceController.DisplayName} failed.",
                    e);
            }
            finally
            {
                // Handlers are removed even on failure, so repeated runs on the same service don't
                // stack subscriptions.
                transformationService.ProgressChanged -= OnProgressChanged;
                transformationService.TransformationFinished -= OnTransformationFinished;
            }
        }

        /// <summary>
        ///     Gets the conflicts.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        private IEnumerable<IScriptingDeploymentConflict> GetConflicts(FullDeviceInfo deviceInfo)
        {
            logger.Debug($"Computing deployment conflicts for controller {ControllerToDeploy.DisplayName}");
            var controllerTarget = new DeviceControllerTarget(DeviceController);
            // The shared watcher is passed, so the validator sees the devices it currently knows.
            var conflicts = deploymentValidator.Validate(new[]
            {
                controllerTarget
            }, GetDeviceWatcher(deviceInfo)).ToList();

            foreach (var conflict in conflicts)
            {
                logger.Trace($"Found conflict '{conflict.Title}'");
                // Preselects the default resolution so that a later Resolve on the wrapper applies
                // it; this is null when no resolution is marked default.
                conflict.SelectedResolution = conflict.Resolutions.FirstOrDefault(r => r.IsDefault);
                yield return new ScriptingDeploymentConflict(Container, conflict);
            }
        }

        /// <summary>
        ///     Gets the device watcher.
        /// </summary>
        /// <param name="localDeviceInfo">The device information.</param>
        private IDeviceWatcher GetDeviceWatcher(DeviceInfo localDeviceInfo)
        {
            // Only the first call builds the watcher, and it monitors the given address, if any.
            // Later calls return it unchanged, whatever device info they pass.
            if (deviceWatcher == null)
            {
                var localAddress = new List<string>();
                if (!string.IsNullOrEmpty(localDeviceInfo.BaseAddress))
                {
                    localAddress.Add(localDeviceInfo.BaseAddress);
                }

                deviceWatcher = new DeviceWatcher(new DeviceFilter(localDeviceInfo), localAddress, credentialProvider)
                {
                    ProbeDuration = 5
                };
            }

            return deviceWatcher;
        }

        /// <summary>
        /// Address takes precedence: with an address, both address and identifier are returned.
        /// With only an identifier, an id-only info is returned. With neither, the method throws or
        /// returns null, depending on throwOnFalse.
        /// </summary>
        private DeviceInfo GetLocalDeviceInfo(bool throwOnFalse)
        {
            if (!string.IsNullOrEmpty(DeviceController.BaseAddress))
            {
                return new DeviceInfo
                {
                    BaseAddress = DeviceController.BaseAddress,
                    Id = DeviceController.Identifier
                };
            }

            if (!string.IsNullOrEmpty(DeviceController.Identifier))
            {
                return new DeviceInfo
                {
                    Id = DeviceController.Identifier
                };
            }

            if (throwOnFalse)
            {
                throw new ScriptException(
                    $"The controller {DeviceController.DisplayName} does not contain an address or identifier.");
            }

            return null;
        }

        private FullDeviceInfo GetOnlineDeviceInfo([NotNull] DeviceInfo localDeviceInfo, bool throwOnFalse)
        {
            if (localDeviceInfo == null)
            {
                throw new ArgumentNullException("localDeviceInfo");
            }

            // Rejected as an argument error because there is nothing to look up by.
            if (localDeviceInfo.Id == null && localDeviceInfo.BaseAddress == null)
            {
                throw new ArgumentNullException("localDeviceInfo");
            }

            logger.Trace($"Start getting online information for DeviceInfo: {localDeviceInfo}");

            try
            {
                // With an id, only probing is used; a null probe result is returned as-is, without
                // falling back to the address query.
                if (!string.IsNullOrEmpty(localDeviceInfo.Id))
                {
                    return ProbeForDevice(localDeviceInfo, throwOnFalse);
                }
            }
            catch (OnlineServiceFaultException e)
            {
                logger.Warn(e.Message);
                if (throwOnFalse)
                {
                    throw new OnlineScriptingException($"The target with the Id {localDeviceInfo.Id} could not be reached.",
                        e);
                }

                return null;
            }

            try
            {
                // A short-lived facade is used for a single query and disposed right after.
                using (var deviceInfoFacade = new DeviceInfoFacade(localDeviceInfo, credentialProvider))
                {
                    return deviceInfoFacade.GetDeviceInfo();
                }
            }
            catch (OnlineServiceFaultException e)
            {
                logger.Warn(e.Message);
                if (throwOnFalse)
                {
                    throw new OnlineScriptingException(
                        $"The target with the deviceInfo {localDeviceInfo.BaseAddress} could not be reached.", e);
                }
            }

            // Reached only when the address query faulted in non-throwing mode.
            return null;
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Ignores progress that doesn't carry a code generation message with visible text.
            if (!(e.UserState is CodeGenerationProgressInfo progress) || string.IsNullOrWhiteSpace(progress.Message))
            {
                return;
            }

            progressReporter.Progress(e.ProgressPercentage, progress.Message);
        }

        private void OnTransformationFinished(object sender, TransformationFinishedEventArgs e)
        {
            // The null check covers a finish event that arrives after the reporter was already
            // cleared.
            progressReporter?.Dispose();
            progressReporter = null;
            if (e.Result == TransformationResult.Successful)
            {
                logger.Debug("Code generation finished successfully.");
            }
        }

        private FullDeviceInfo ProbeForDevice(DeviceInfo localDeviceInfo, bool throwOnFalse)
        {
            logger.Trace($"Start probing for device: {localDeviceInfo}");

            // Probing blocks with Thread.Sleep, so it runs on a pool thread and the caller waits
            // for the result synchronously.
            var onlineDeviceInfo = Task.Run(() => ProbeInternal(localDeviceInfo)).GetAwaiter().GetResult();
            if (onlineDeviceInfo == null && throwOnFalse)
            {
                throw new OnlineScriptingException($"Device with id {localDeviceInfo.Id} could not be found", null);
            }

            return onlineDeviceInfo;
        }

        private FullDeviceInfo ProbeInternal(DeviceInfo localDeviceInfo)
        {
            var watcher = GetDeviceWatcher(localDeviceInfo);
            // Returns at once if the watcher already knows a device with this id.
            var onlineDeviceInfo = watcher.GetDevice(localDeviceInfo.Id);
            if (onlineDeviceInfo != null)
            {
                return onlineDeviceInfo;
            }

            // The handler captures the local result, so the polling loop below sees a matching
            // device as soon as one is reported.
            watcher.DevicesChangedEvent += (s, e) =>
            {
                if ((e.Device as DeviceInfo)?.Id == localDeviceInfo.Id)
                {
                    onlineDeviceInfo = e.Device;
                }
            };

            // Restarts probing so that the device change events above are raised.
            watcher.Reset();

            // Polls every 100 ms until a match appears or the watcher stops probing; null means
            // probing ended without a match.
            while (onlineDeviceInfo == null && watcher.IsProbing)
            {
                Thread.Sleep(100);
            }

            return onlineDeviceInfo;
        }

        private void SetToUnpinned()
        {
            // Clears the pinned flag on the current solution before deployment.
            SolutionMetadataManager.SetSolutionIsPinned(objectStore.Solution, false);
        }

        private FullDeviceInfo TryFindTarget(bool throwOnFalse)
        {
            var localDeviceInfo = GetLocalDeviceInfo(throwOnFalse);
            // An empty local device info in non-throwing mode short-circuits to null without going
            // online.
            return localDeviceInfo == null ? null : GetOnlineDeviceInfo(localDeviceInfo, throwOnFalse);
        }

        private void UpdateDeviceWatcher(DeviceInfo fullDeviceInfo)
        {
            // Nothing to do when no watcher exists or it already filters for this id.
            if (deviceWatcher == null || deviceWatcher.Filter.Id == fullDeviceInfo.Id)
            {
                return;
            }

            // Stops monitoring the addresses of every device the watcher knows, so results from
            // the old target don't match the new filter.
            foreach (var device in deviceWatcher.GetAllDevices())
            {
                deviceWatcher.RemoveMonitoringAddress(device.BaseAddress);
            }

            deviceWatcher.Filter.Id = fullDeviceInfo.Id;
            deviceWatcher.AddMonitoringAddress(fullDeviceInfo.BaseAddress);
            // Restarts probing with the new filter id and address.
            deviceWatcher.Reset();
        }
    }
}
