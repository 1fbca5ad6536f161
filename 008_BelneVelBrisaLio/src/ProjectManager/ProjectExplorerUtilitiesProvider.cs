using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.Common.OptionPackage;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.BrisaLio.Properties;
using System;
using Version = System.Version;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.ProjectManager
{
    /// <summary>
    /// Provides project management functionality that could be used in automatic environment or in UI environment for manual management.
    /// </summary>
    internal class ProjectExplorerUtilitiesProvider : IProjectExplorerUtilitiesProvider
    {
        /// <summary>
        /// Default path name for downloaded option package files.
        /// </summary>
        private const string DownloadedOptionsDirectoryName = "Downloaded Options";

        /// <summary>
        /// Default path name for downloaded project files.
        /// </summary>
        private const string DownloadedProjectsDirectoryName = "Downloaded Projects";

        /// <summary>
        /// Command manager.
        /// </summary>
        private readonly ISyritiaCommandManager commandManager;

        /// <summary>
        /// Function delegate for asynchronous download of project files.
        /// </summary>
        private readonly Func<DeviceInfo, ProjectInfo, FileInfo> downloadFunc;

        /// <summary>
        /// Object store service.
        /// </summary>
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Object store UI service.
        /// </summary>
        private readonly IObjectStoreUI2 objectStoreUi;

        /// <summary>
        /// Online device service.
        /// </summary>
        private readonly IOnlineDevices onlineDevices;

        /// <summary>
        /// Progress service.
        /// </summary>
        private readonly IProgress progressService;

        private readonly ICredentialProvider credentialProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectExplorerUtilitiesProvider" /> class.
        /// </summary>
        /// <param name="serviceProvider">Application service provider.</param>
        public ProjectExplorerUtilitiesProvider(IServiceProvider serviceProvider)
        {
            // Every service may be missing, because "as" yields null. Only onlineDevices and
            // PathService are checked before use; the object store and progress services are used
            // without checks.
            this.onlineDevices = serviceProvider.GetService(typeof(IOnlineDevices)) as IOnlineDevices;
            this.commandManager = serviceProvider.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            this.objectStore = serviceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
            this.objectStoreUi = serviceProvider.GetService(typeof(IObjectStoreUI2)) as IObjectStoreUI2;
            this.progressService = serviceProvider.GetService(typeof(IProgress)) as IProgress;
            this.ProjectTemplatesManager = serviceProvider.GetService(typeof(IProjectTemplatesManager)) as IProjectTemplatesManager;
            this.CommonResources = serviceProvider.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
            this.PathService = serviceProvider.GetService(typeof(ISyritiaApplicationPathService)) as ISyritiaApplicationPathService;
            this.credentialProvider = serviceProvider.GetService(typeof(ICredentialProvider)) as ICredentialProvider;
            if (this.onlineDevices != null)
            {
                // The subscription is never removed, so the watcher keeps this instance alive for
                // its own lifetime.
                this.onlineDevices.AllDeviceWatcher.DevicesChangedEvent += this.OnDevicesChanged;
            }

            // The delegate is kept in a field so that EndInvoke runs on the same delegate instance
            // that BeginInvoke used.
            this.downloadFunc = this.DownloadProject;
        }

        public event EventHandler<DevicesChangedEventArgs> DevicesChangedEvent;

        /// <summary>
        /// Common resources service used to create labels for some objects.
        /// </summary>
        public ICommonResourceService2 CommonResources { get; set; }

        /// <summary>
        /// Full path of the currently opened project, or null if no project is currently open.
        /// </summary>
        public string CurrentProjectFullPath
        {
            get { return this.IsProjectOpen ? this.objectStore.Solution.ConnectionString : null; }
        }

        /// <summary>
        /// Path of the solutions' folder.
        /// </summary>
        public string DefaultSolutionsPath
        {
            get
            {
                var result = this.objectStore.Configuration.DefaultSolutionDirectory;
                // Only paths starting with a separator are treated as network paths. Drive-letter
                // paths are returned as configured.
                if (result.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // Try to convert the network path into a local path.
                    result = ConvertToLogicalPath(result);
                }

                return result;
            }
        }

        /// <summary>
        /// Path of the downloaded option package files.
        /// </summary>
        public string DownloadedOptionsPath
        {
            get
            {
                var downloadedOptionsPath = this.GetConfiguredUserDirectory("DownloadedOptions", DownloadedOptionsDirectoryName);
                // Network paths are mapped to a drive letter when a mapped drive covers them;
                // otherwise the UNC path is returned unchanged.
                if (downloadedOptionsPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    // Try to convert the network path into a local path.
                    downloadedOptionsPath = ConvertToLogicalPath(downloadedOptionsPath);
                }

                return downloadedOptionsPath;
            }
        }

        /// <summary>
        /// File extension for the deployed projects.
        /// </summary>
        public string DeployedProjectFileExtension
        {
            get { return this.objectStore.Configuration.DeployedProjectExtension; }
        }

        /// <summary>
        /// Gets a value indicating whether any project is currently open.
        /// </summary>
        /// <value>
        /// <c>true</c> if any project is open; otherwise, <c>false</c>.
        /// </value>
        public bool IsProjectOpen
        {
            get { return this.objectStore.Solution.IsOpen; }
        }

        /// <summary>
        /// File extension for the non-deployed projects.
        /// </summary>
        public string ProjectFileExtension
        {
            get { return this.objectStore.Configuration.ProjectExtension; }
        }

        /// <summary>
        /// Template manager service.
        /// </summary>
        public IProjectTemplatesManager ProjectTemplatesManager { get; set; }

        /// <summary>
        /// Gets the list of recently opened projects.
        /// </summary>
        public IList<string> RecentFiles
        {
            get
            {
                IList<string> filesList = new List<string>(this.objectStoreUi.RecentFiles.Count);

                // Entries that are no longer valid are left out, so the result can be shorter than
                // RecentFiles.Count.
                foreach (var recentFile in this.objectStoreUi.RecentFiles)
                {
                    if (recentFile.IsValid)
                    {
                        filesList.Add(recentFile.Path);
                    }
                }

                return filesList;
            }
        }

        /// <summary>
        /// Activates the project on the specified device.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="fullDeviceInfo">The device.</param>
        /// <returns><c>True</c> if activation command was sent, otherwise <c>false</c>.</returns>
        public bool ActivateProject(ProjectInfo project, FullDeviceInfo fullDeviceInfo)
        {
            CommandInfo activationCommand;

            try
            {
                // GetCommandInfo may throw or return null when the command is not registered. Both
                // cases are reported as "not sent".
                activationCommand = this.commandManager.GetCommandInfo("KrcOnline.Deploy");
            }
            catch (SyritiaException)
            {
                // Probably the KRC Online component is not installed, so the command is not available.
                activationCommand = null;
            }

            if (activationCommand == null)
            {
                return false;
            }

            try
            {
                activationCommand.Command.Execute(null, project, fullDeviceInfo);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                // A failure while executing the command is logged and reported as false, never
                // rethrown.
                BrisaLioComponent.LogError("ErrorInActivationCommand", project.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Begins download of the project.
        /// </summary>
        /// <param name="deviceInfo">Device to download the project from.</param>
        /// <param name="projectInfo">Project to download.</param>
        /// <param name="userCallback">Callback invoked when download completes.</param>
        /// <param name="stateObject">User object.</param>
        /// <returns>Async result.</returns>
        public IAsyncResult BeginDownloadProjectFile(DeviceInfo deviceInfo, ProjectInfo projectInfo, AsyncCallback userCallback,
            object stateObject)
        {
            // The delegate runs DownloadProject directly, so the asynchronous path does not ask
            // whether an open project should be closed. Callers that need that check should use
            // CheckProjectToDownloadNotOpened first.
            return this.downloadFunc.BeginInvoke(deviceInfo, projectInfo, userCallback, stateObject);
        }

        /// <summary>
        /// Checks whether the project to be downloaded is not currently open.
        /// </summary>
        /// <param name="projectInfo">The project to download.</param>
        /// <returns>
        ///   <c>True</c>, if the project can be downloaded, otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>If the project is not currently open, no additional checks are required.</remarks>
        public bool CheckProjectToDownloadNotOpened(ProjectInfo projectInfo)
        {
            if (!this.objectStore.Solution.IsOpen)
            {
                return true;
            }

            var path = Path.Combine(this.GetConfiguredUserDirectory("DownloadedProjects", DownloadedProjectsDirectoryName), projectInfo.Name + this.objectStore.Configuration.ProjectExtension);
            // The open project is compared case-insensitively with the path the download would
            // write to, built with the non-deployed extension. Any other open project does not
            // block the download.
            if (string.Compare(this.objectStore.Solution.ConnectionString, path, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                return true;
            }

            // Returns false when the user declines, or when the solution is still open after
            // Close.
            return this.EnsureNoSolutionOpen();
        }

        private string GetConfiguredUserDirectory(string indentifier, string defaultName)
        {
            var result = Path.Combine(ApplicationPaths.UserDataPath, defaultName);

            if (this.PathService == null)
                return result;

            // The path service may override the location under the given identifier. Without the
            // service, the folder under the user data path is used.
            return this.PathService.GetPath(indentifier, result);
        }

        /// <summary>
        /// Downloads all the necessary options from all targets.
        /// </summary>
        /// <param name="options">Dictionary of options with the first key as the DeviceController identifier and the second key as the option identifier.</param>
        public void DownloadOptions(Dictionary<string, IOptionDescription> options)
        {
            var optionsConfigurationFilePath = Path.Combine(TheApplication.ApplicationConfigFilesLocation, TheApplication.ConfigFileName);
            var requiredOptionsToDownload =
                OptionsToDownloadConfigurationHandler.GetRequiredOptionsToDownload(optionsConfigurationFilePath).ToList();

            if (!Directory.Exists(this.DownloadedOptionsPath))
            {
                Directory.CreateDirectory(this.DownloadedOptionsPath);
            }

            var deviceCollection = this.GetAllDevices();
            // Without the online device service there is nothing to download from. The directory
            // is still created first.
            if (deviceCollection == null)
            {
                return;
            }

            foreach (var option in options)
            {
                if (!this.CheckIfOptionShouldBeDownloaded(option.Value, requiredOptionsToDownload, optionsConfigurationFilePath))
                {
                    continue;
                }

                var controller = option.Value.Parent as IDeviceController;
                if (controller == null)
                {
                    continue;
                }

                // Only devices the watcher currently knows can serve a download. Any other
                // controller is skipped with a warning.
                var targetFullDeviceInfo = deviceCollection.FirstOrDefault(x => x.Id == controller.Identifier);
                if (targetFullDeviceInfo == null)
                {
                    BrisaLioComponent.LogWarning("TargetUnreachableForDownloadingOption", controller.DefaultName(), option.Value.DefaultName());
                    continue;
                }

                Action<DeviceInfo, IOptionDescription, IDeviceController, string> downloadFromControllerAction =
                    this.DownloadOptionFromController;
                // Each download runs on a thread-pool thread with no callback, and EndInvoke is
                // never called. Exceptions thrown outside the method's own handlers are therefore
                // not seen by the caller, and the downloads can finish after DownloadOptions
                // returns.
                downloadFromControllerAction.BeginInvoke(
                    targetFullDeviceInfo,
                    option.Value,
                    controller,
                    this.DownloadedOptionsPath,
                    null,
                    null);
            }
        }

        /// <summary>
        /// Downloads the project.
        /// </summary>
        /// <param name="deviceInfo">Device to download the project from.</param>
        /// <param name="projectInfo">Project to download.</param>
        /// <returns>Downloaded project file info.</returns>
        public FileInfo DownloadProjectFile(DeviceInfo deviceInfo, ProjectInfo projectInfo)
        {
            // A download into a currently open project only goes ahead after the user agrees to
            // close it.
            return !this.CheckProjectToDownloadNotOpened(projectInfo) ? null : this.DownloadProject(deviceInfo, projectInfo);
        }

        /// <summary>
        /// Ends download of the project.
        /// </summary>
        /// <param name="result">Result of call to <see cref="IProjectExplorerUtilitiesProvider.BeginDownloadProjectFile" />.</param>
        /// <returns>Downloaded project file info.</returns>
        public FileInfo EndDownloadProjectFile(IAsyncResult result)
        {
            return this.downloadFunc.EndInvoke(result);
        }

        /// <summary>
        /// Finds the device with the specified IP.
        /// </summary>
        /// <param name="deviceIp">The device IP.</param>
        /// <returns>
        /// Full device info if the device with the specified IP is found, <c>null</c> otherwise.
        /// </returns>
        public FullDeviceInfo FindDeviceByIp([NotNull] IPAddress deviceIp)
        {
            if (deviceIp == null)
            {
                throw new ArgumentNullException("deviceIp");
            }

            // No exact IP specified, or no device watcher available -> don't search, return immediately
            if (deviceIp.Equals(IPAddress.Any) || this.onlineDevices == null)
            {
                return null;
            }

            FullDeviceInfo foundDevice = null;

            PingReply reply;
            try
            {
                var ping = new Ping();
                reply = ping.Send(deviceIp);
            }
            catch (PingException)
            {
                DebugLogger.WriteInfo("BelneVel.BrisaLio.ProjectManager", $"Failed sending ping to IP {deviceIp}.");
                reply = null;
            }

            // A device is only queried after a successful ping, so unreachable addresses return
            // null without opening a facade.
            if (reply != null && reply.Status == IPStatus.Success)
            {
                using (var deviceInfoFacade = new DeviceInfoFacade(deviceIp.ToString(), this.credentialProvider))
                {
                    try
                    {
                        foundDevice = deviceInfoFacade.GetDeviceInfo();
                    }
                    catch (Exception)
                    {
                        DebugLogger.WriteWarning("BelneVel.BrisaLio.ProjectManager", $"Could not get DeviceInfo from controller with IP {deviceIp} that responded to a ping.");
                        // A device that answers ping but cannot supply device info is not
                        // registered with the watcher.
                        return null;
                    }
                }

                // Registering the device address lets the watcher monitor it. This runs only when
                // GetDeviceInfo succeeded, so foundDevice is not null here.
                this.onlineDevices.AllDeviceWatcher.AddMonitoringAddress(foundDevice);
            }

            return foundDevice;
        }

        /// <summary>
        /// Gets all devices.
        /// </summary>
        /// <returns>Device log entries collection.</returns>
        public DeviceInfoCollection GetAllDevices()
        {
            try
            {
                var result = new DeviceInfoCollection();

                // Null, not an empty collection, signals that there is no online device service.
                // DownloadOptions relies on this to stop. A service fault instead gives an empty
                // collection after logging.
                if (this.onlineDevices == null)
                {
                    return null;
                }

                result.AddRange(
                    this.onlineDevices.AllDeviceWatcher.GetDevices(DeviceFilter.All, true));
                return result;
            }
            catch (OnlineServiceFaultException ex)
            {
                DebugLogger.WriteError(ex);
                MessageLogger.WriteError("General", ex.Error.MessageKey, ex.Error.MessageResource, ex.Error.MessageArguments.OfType<object>().ToArray());

                BrisaLioComponent.LogError("ErrorOnlineCommunicationExceptionWhenRetrievingCells");

                return new DeviceInfoCollection();
            }
        }

        /// <summary>
        /// Gets the available projects in the cell.
        /// </summary>
        /// <param name="cellDescription">Cell description.</param>
        /// <returns>Collection of devices with projects.</returns>
        /// <remarks>If a device could not send the projects, it will send an exception.</remarks>
        public Dictionary<FullDeviceInfo, DeviceProjects> GetAvailableProjects(CellDescription cellDescription)
        {
            var result = new Dictionary<FullDeviceInfo, DeviceProjects>();
            if (this.onlineDevices == null)
            {
                return result;
            }

            // Starts empty so that a failed lookup still reaches the group facade, which then
            // yields no projects.
            DeviceInfoCollection deviceInfos = new DeviceInfoCollection();
            try
            {
                deviceInfos = this.onlineDevices.GetTargetDevices(cellDescription.Id);
            }
            catch (OnlineServiceFaultException ex)
            {
                DebugLogger.WriteError(ex);
                MessageLogger.WriteError("General", ex.Error.MessageKey, ex.Error.MessageResource, ex.Error.MessageArguments.OfType<object>().ToArray());
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                BrisaLioComponent.LogError(
                    "ErrorOnlineCommunicationExceptionWhenRetrievingProjectsFromCellWithInvalidId",
                    string.IsNullOrEmpty(cellDescription.Name) ? Resources.UnnamedCell : cellDescription.Name);
            }

            using (var deviceProjects = new DeviceInfoGroupFacade(deviceInfos))
            {
                foreach (var deviceWithProject in deviceProjects.GetProjects())
                {
                    // Each device may appear only once. Add throws if the facade returns the same
                    // device twice.
                    result.Add(deviceWithProject.Device, deviceWithProject);
                }

                // Per-device failures are collected by the facade and only logged, so one
                // unreachable controller does not hide the projects of the others.
                foreach (OnlineServiceFaultException exception in deviceProjects.Errors)
                {
                    DebugLogger.WriteError(exception);
                    MessageLogger.WriteError("General", exception.Error.MessageKey, exception.Error.MessageResource, exception.Error.MessageArguments.OfType<object>().ToArray());
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the available controllers in the cell.
        /// </summary>
        /// <param name="cellDescription">Cell description.</param>
        /// <returns>Enumerable of controllers.</returns>
        public DeviceInfoCollection GetAvailableControllers(CellDescription cellDescription)
        {
            var result = new DeviceInfoCollection();
            if (this.onlineDevices == null)
            {
                return result;
            }

            try
            {
                result = this.onlineDevices.GetTargetDevices(cellDescription.Id);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                BrisaLioComponent.LogError(
                    "ErrorOnlineCommunicationExceptionWhenRetrievingProjectsFromCellWithInvalidId",
                    string.IsNullOrEmpty(cellDescription.Name) ? Resources.UnnamedCell : cellDescription.Name);
            }

            return result;
        }

        /// <summary>
        /// Gets the available projects.
        /// </summary>
        /// <param name="deviceInfo">Device to get the projects from.</param>
        /// <returns>Projects on the device.</returns>
        public DeviceProjects GetAvailableProjects(FullDeviceInfo deviceInfo)
        {
            if (this.onlineDevices == null)
            {
                return null;
            }

            using (var getFacade = new DeviceInfoFacade(deviceInfo, this.credentialProvider))
            {
                try
                {
                    return getFacade.GetProjects();
                }
                catch (OnlineServiceFaultException ex)
                {
                    DebugLogger.WriteError(ex);
                    MessageLogger.WriteError("General", ex.Error.MessageKey, ex.Error.MessageResource, ex.Error.MessageArguments.OfType<object>().ToArray());
                }
                catch (Exception ex)
                {
                    // A missing device name is logged with the unnamed-cell text.
                    BrisaLioComponent.LogError(
                        "ErrorOnlineCommunicationExceptionWhenRetrievingProjectsFromController",
                        string.IsNullOrEmpty(deviceInfo.CellName) ? Resources.UnnamedCell : deviceInfo.CellName,
                        string.IsNullOrEmpty(deviceInfo.Name) ? Resources.UnnamedCell : deviceInfo.Name,
                        deviceInfo.BaseAddress,
                        ex.Message);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the available cells for the current site.
        /// </summary>
        /// <returns>Enumerable of cells.</returns>
        public CellDescriptionCollection GetCells()
        {
            try
            {
                return this.onlineDevices == null
                    ? new CellDescriptionCollection()
                    : this.onlineDevices.GetTargetCells();
            }
            catch (OnlineServiceFaultException ex)
            {
                DebugLogger.WriteError(ex);
                BrisaLioComponent.LogError("ErrorOnlineCommunicationExceptionWhenRetrievingCells");

                return new CellDescriptionCollection();
            }
        }

        /// <summary>
        /// Gets the project properties.
        /// </summary>
        /// <param name="connectionString">Connection string.</param>
        /// <returns>Project properties.</returns>
        public ProjectProperties GetProjectProperties(string connectionString)
        {
            return new ProjectProperties(this.objectStore, connectionString);
        }

        /// <summary>
        /// Determines whether the specified device is currently online.
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        /// <returns><c>true</c> if device is online.</returns>
        public bool IsDeviceOnline(DeviceInfo deviceInfo)
        {
            return deviceInfo != null && this.onlineDevices != null && this.onlineDevices.AllDeviceWatcher.IsOnline(deviceInfo);
        }

        /// <summary>
        /// Determines whether the specified project is currently loaded.
        /// </summary>
        /// <param name="connectionString">Connection string of the project.</param>
        /// <returns>
        ///   <c>true</c> If the project is loaded; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLoadedProject(string connectionString)
        {
            return this.objectStore.Solution.IsOpen
                   && string.Equals(this.objectStore.Solution.ConnectionString, connectionString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Pins/Unpins the specified project on the specified target device.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="fullDeviceInfo">The device.</param>
        /// <param name="pinningAction">The pinning action.</param>
        /// <returns><c>True</c> if pinning was successful, otherwise <c>false</c>.</returns>
        public bool PinProject(ProjectInfo project, FullDeviceInfo fullDeviceInfo, ProjectPinningAction pinningAction)
        {
            if (project == null || fullDeviceInfo == null)
            {
                return false;
            }

            try
            {
                using (var deploymentFacade = new DeploymentFacade(fullDeviceInfo, this.credentialProvider))
                {
                    deploymentFacade.SetProjectProperties(project, pinningAction);
                }
            }
            catch (OnlineServiceFaultException ex)
            {
                // A credential prompt the user cancelled is not reported as an error, but the pin
                // still counts as failed.
                if (!(ex is NoCredentialsAvailableException noCredentialsEx && noCredentialsEx.UserCancelled))
                    MessageLogger.WriteError("General", ex.Error.MessageKey, ex.Error.MessageResource, ex.Error.MessageArguments.OfType<object>().ToArray());

                return false;
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError("General", ex.Message, string.Empty);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the list of devices.
        /// </summary>
        public void Reset()
        {
            // Reset and Probe are skipped while probing is in progress. Without the online device
            // service, both do nothing.
            if (this.onlineDevices?.AllDeviceWatcher.IsProbing == false)
            {
                this.onlineDevices.AllDeviceWatcher.Reset();
            }
        }

        /// <summary>
        /// Forces explicit probing.
        /// </summary>
        public void Refresh()
        {
            if (this.onlineDevices?.AllDeviceWatcher.IsProbing == false)
            {
                this.onlineDevices.AllDeviceWatcher.Probe();
            }
        }

        public bool IsProbing => this.onlineDevices != null && this.onlineDevices.AllDeviceWatcher.IsProbing;

        public IDeviceWatcher DeviceWatcher => this.onlineDevices?.AllDeviceWatcher;

        /// <summary>
        /// Gets all available network drives.
        /// </summary>
        private static IEnumerable<KeyValuePair<DriveInfo, string>> NetworkDriveInfoUncPaths
        {
            get
            {
                // Evaluation is lazy, so every enumeration calls DriveInfo.GetDrives and WMI
                // again.
                return
                    DriveInfo.GetDrives()
                        .Where(di => di.DriveType == DriveType.Network)
                        .Select(
                            di => new KeyValuePair<DriveInfo, string>(
                                di, GetUncPath(di.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar))));
            }
        }

        public ISyritiaApplicationPathService PathService { get; }

        /// <summary>
        /// Builds the project file name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <param name="extensions">Extensions to remove.</param>
        /// <returns>The new file name.</returns>
        internal static string GetProjectFileName([NotNull] string projectName, [NotNull] string fileExtension, string[] extensions)
        {
            if (string.IsNullOrWhiteSpace(projectName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(projectName));
            }

            if (string.IsNullOrWhiteSpace(fileExtension))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(fileExtension));
            }

            // extensions must not be null, because Length is read before any null check. An empty
            // array is rejected because it would produce an empty alternation that matches nothing
            // useful.
            if (extensions.Length == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(extensions));
            }

            // fileExtension may come with or without a leading dot, as Path.GetExtension gives
            // ".x". Trimming it keeps the result from getting a double dot.
            var extensionWithoutDot = fileExtension.TrimStart('.');

            // The extensions are joined into one case-insensitive alternation anchored at the end,
            // so only a trailing match is stripped before the new extension is added. For example,
            // "Cell1.prj" with extensions { ".prj", ".pkg" } and fileExtension "pkg" gives
            // "Cell1.pkg". The extensions are inserted as regex text, so a dot in them matches any
            // character.
            return Regex.Replace(projectName, "(?i:(" + string.Join("|", extensions) + ")$)", string.Empty) + "." + extensionWithoutDot;
        }

        /// <summary>
        /// Converts the network path into a local path.
        /// </summary>
        /// <param name="path">Path to convert.</param>
        /// <returns>Returns the local path if the specified path could be converted into a local path; otherwise, the specified path.</returns>
        private static string ConvertToLogicalPath(string path)
        {
            var pathName = path;
            // The drive list is materialised once, so each network drive is queried through WMI
            // only once per conversion.
            foreach (var networkPath in NetworkDriveInfoUncPaths.ToList())
            {
                // The first mapped drive whose UNC path appears anywhere in the path wins. For
                // example, "\\srv\share\Projects" with Z: mapped to "\\srv\share" becomes
                // "Z:\Projects". The match is a case-insensitive substring, not a prefix test.
                if (pathName.Contains(networkPath.Value, StringComparison.InvariantCultureIgnoreCase))
                {
                    var pathRemainder = pathName.Remove(pathName.IndexOf(networkPath.Value, StringComparison.InvariantCultureIgnoreCase), networkPath.Value.Length);
                    return Path.Combine(networkPath.Key.Name, pathRemainder.Trim(Path.DirectorySeparatorChar));
                }
            }

            return path;
        }

        /// <summary>
        /// Returns the UNC path for the specified path, or its original value if the value could not be retrieved.
        /// </summary>
        /// <param name="path">The path to convert.</param>
        /// <returns>The converted path. Or its original value if the value could not be retrieved.</returns>
        private static string GetUncPath(string path)
        {
            // A path that already starts with a separator is taken to be UNC and returned without
            // a WMI query.
            if (path.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return path;
            }

            // The drive root must arrive without a trailing separator, for example "Z:", because
            // the WMI key is built as Win32_LogicalDisk='Z:'.
            var wmi = new ManagementObject { Path = new ManagementPath("Win32_LogicalDisk='" + path + "'") };
            // Only one DriveType value is followed to ProviderName. Every other drive type returns
            // the path unchanged.
            if (Convert.ToUInt32(wmi["DriveType"]) != 4)
            {
                return path;
            }

            // Presume path is a network drive.
            return Convert.ToString(wmi["ProviderName"]);
        }

        /// <summary>
        /// Checks if the option is to be downloaded.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="requiredOptions">The required options.</param>
        /// <param name="configFilePath">The path of the required options configuration file.</param>
        /// <returns><c>True</c>, if option should be downloaded, otherwise <c>false</c>.</returns>
        private bool CheckIfOptionShouldBeDownloaded(IOptionDescription optionDescription, IEnumerable<RequiredOptionToDownload> requiredOptions, string configFilePath)
        {
            var requiredOptionsToDownload = requiredOptions
                .Where(x => x.Name.Equals(optionDescription.Identifier, StringComparison.InvariantCultureIgnoreCase))
                .ToList();

            if (!requiredOptionsToDownload.Any())
            {
                return false;
            }

            foreach (var requiredOption in requiredOptionsToDownload)
            {
                Version version;
                try
                {
                    // An entry without a version returns true at once, even if other entries for
                    // the same option carry versions.
                    if (!string.IsNullOrEmpty(requiredOption.Version))
                    {
                        version = new Version(requiredOption.Version);
                    }
                    else
                    {
                        // The required version was not specified in the configuration file, so we assume it's needed without restrictions...
                        return true;
                    }
                }
                catch (ArgumentException)
                {
                    BrisaLioComponent.LogWarning("OptionVersionConfigAttributeError", optionDescription.Identifier, configFilePath);
                    continue;
                }

                // Only major and minor are compared, so a required "2.3" matches any MinVersion
                // 2.3.x. Build and revision are ignored.
                if (version.Major == optionDescription.MinVersion.Major && version.Minor == optionDescription.MinVersion.Minor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method for asynchronous downloading of an option file.
        /// </summary>
        /// <param name="target">The target controller.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="controller">The controller .</param>
        /// <param name="fullDownloadedOptionsDir">The full path to option download directory.</param>
        private void DownloadOptionFromController(DeviceInfo target, IOptionDescription optionDescription, IDeviceController controller, string fullDownloadedOptionsDir)
        {
            using (var optionFacade = new OptionPackageFacade(target, this.credentialProvider))
            {
                FullOptionData optionData;
                try
                {
                    // Names are compared case-sensitively here, unlike the case-insensitive match
                    // against the configuration.
                    optionData = optionFacade.GetOptions().FirstOrDefault(x => x.Name == optionDescription.Identifier);
                    if (optionData == null)
                    {
                        BrisaLioComponent.LogWarning("OptionNotFoundForDownload", optionDescription.DefaultName(), controller.DefaultName());
                        return;
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    BrisaLioComponent.LogWarning("TargetUnreachableForDownloadingOption", controller.DefaultName(), optionDescription.DefaultName());
                    return;
                }

                var optionFileInfo = new FileInfo(Path.Combine(fullDownloadedOptionsDir, Path.ChangeExtension(optionData.Name, ".kop")));
                // The option name comes from the device and is combined into a local path.
                // Anything that resolves outside the download directory is refused and logged
                // instead of written.
                if (!IsInsideDirectory(fullDownloadedOptionsDir, optionFileInfo.FullName))
                {
                    BrisaLioComponent.LogError("ErrorDownloadingOptionFromController", optionData.Name, optionData.Version, controller.DefaultName(), target.BaseAddress);
                    return;
                }

                if (optionFileInfo.Exists)
                {
                    try
                    {
                        var kopInfo = new KopFileInfoBuilder().BuildKopFileInfo(optionFileInfo.FullName);
                        // An existing file of the same name and an equal or newer version is kept,
                        // and the download is skipped. If the existing file cannot be read, the
                        // error is only logged and the download goes ahead and replaces it.
                        if (kopInfo.Name.Equals(optionData.Name, StringComparison.OrdinalIgnoreCase) &&
                            kopInfo.Version >= optionData.Version.ToSystemVersion())
                        {
                            BrisaLioComponent.LogInfo("OptionNotDownloadedNewerVersionAvailable", optionData.Name, kopInfo.Version, optionFileInfo.FullName);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                    }
                }

                try
                {
                    optionFacade.DownloadOption(optionFileInfo.FullName, optionData);
                    BrisaLioComponent.LogInfo("OptionDownloadedFromMessage", optionData.Name, optionData.Version, optionFileInfo.FullName);
                }
                catch (OnlineServiceFaultException ex)
                {
                    DebugLogger.WriteError(ex);
                    MessageLogger.WriteError("General", ex.Error.MessageKey, ex.Error.MessageResource, ex.Error.MessageArguments.OfType<object>().ToArray());
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    BrisaLioComponent.LogError("ErrorDownloadingOptionFromController", optionData.Name, optionData.Version, controller.DefaultName(), target.BaseAddress);
                }
            }
        }

        /// <summary>
        /// The actual downloading of the project, performed in a different thread.
        /// </summary>
        /// <param name="deviceInfo">The device to download the project from.</param>
        /// <param name="projectInfo">Project to download.</param>
        /// <returns>Downloaded project file info.</returns>
        private FileInfo DownloadProject(DeviceInfo deviceInfo, ProjectInfo projectInfo)
        {
            using (var deployFacade = new DeploymentFacade(deviceInfo, this.credentialProvider))
            {
                try
                {
                    // The progress total is 100 because OnProgressChanged forwards
                    // ProgressPercentage directly. The finally block always pairs Begin with End
                    // and removes the handler, even on early returns.
                    this.progressService.Begin(string.Format(Resources.DownloadProjectProgressText, projectInfo.Name, deviceInfo.BaseAddress), 100);
                    deployFacade.ProgressChanged += this.OnProgressChanged;

                    var tempFileName = Path.GetTempFileName();
                    // The returned name is used only for its extension, which decides between a
                    // deployed and a non-deployed project file name.
                    var fileExtension = Path.GetExtension(deployFacade.DownloadProject(tempFileName, projectInfo));

                    var projectFileName = GetProjectFileName(projectInfo.Name, fileExtension, new[] { this.objectStore.Configuration.ProjectExtension, this.objectStore.Configuration.DeployedProjectExtension });
                    var downloadedProjectsDirectory = this.GetConfiguredUserDirectory("DownloadedProjects", DownloadedProjectsDirectoryName);
                    var downloadedFileName =
                        Path.Combine(
                            downloadedProjectsDirectory,
                            projectFileName);
                    // The project name comes from the device. A file name that resolves outside
                    // the downloaded projects directory aborts the download through the general
                    // error handler.
                    if (!IsInsideDirectory(downloadedProjectsDirectory, downloadedFileName))
                    {
                        throw new InvalidOperationException($"The project file name '{projectFileName}' does not resolve to a file inside the downloaded projects directory.");
                    }

                    // If the target file cannot be freed, the download is abandoned and the caller
                    // gets null, the same as a failed download.
                    if (!BrisaLioComponent.EnsureFileIsFree(downloadedFileName))
                    {
                        return null;
                    }

                    // If the actual downloaded file name is the deployed one (project.***pkg), remove also the non deployed file name (project.***) AND ALL ASSOCIATED FILES (*.SRC)!
                    if (downloadedFileName.EndsWith(this.objectStore.Configuration.DeployedProjectExtension, StringComparison.OrdinalIgnoreCase) &&
                        !BrisaLioComponent.EnsureFileIsFree(Path.ChangeExtension(downloadedFileName, this.objectStore.Configuration.ProjectExtension)))
                    {
                        return null;
                    }

                    // The download first goes to a temporary file. It is moved into place only
                    // after the final name is known and checked, because the extension depends on
                    // what the device actually sent.
                    FileExtended.Move(tempFileName, downloadedFileName);

                    return new FileInfo(downloadedFileName);
                }
                catch (OnlineServiceFaultException ex)
                {
                    DebugLogger.WriteError(ex);
                    MessageLogger.WriteError("General", ex.Error.MessageKey, ex.Error.MessageResource, ex.Error.MessageArguments.OfType<object>().ToArray());
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    // The device may be a plain DeviceInfo. In that case the cast gives null and
                    // the unnamed-cell text is logged for both name and address.
                    var nameOfTargetCell = deviceInfo as FullDeviceInfo;
                    BrisaLioComponent.LogError(
                        "UnknownErrorWhenDownloadingProject",
                        projectInfo.Name,
                        string.IsNullOrEmpty(nameOfTargetCell?.Name) ? Resources.UnnamedCell : nameOfTargetCell.Name,
                        string.IsNullOrEmpty(nameOfTargetCell?.BaseAddress) ? Resources.UnnamedCell : nameOfTargetCell.BaseAddress,
                        ex.Message);
                }
                finally
                {
                    deployFacade.ProgressChanged -= this.OnProgressChanged;
                    this.progressService.End();
                }
            }

            return null;
        }

        private static bool IsInsideDirectory(string directory, string filePath)
        {
            // A trailing separator is forced onto the base so that a sibling such as
            // "...\Downloaded Options2\x" does not pass as inside "...\Downloaded Options". An
            // empty directory is treated as the current directory.
            var baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fileFullPath = Path.GetFullPath(filePath);
            // Both paths are made full first, so ".." segments in a name are resolved before the
            // prefix test. The test ignores case to match Windows path comparison.
            return fileFullPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase);
        }

        private bool EnsureNoSolutionOpen()
        {
            // A modal Yes/No dialog owned by the active form. Anything other than Yes keeps the
            // current project open.
            if (MessageBox.Show(Form.ActiveForm, Resources.QuestionOverwiteCurrentProjectWithDownload, Resources.TxtCaptionProjectManager, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }

            this.objectStore.Solution.Close();

            return !this.objectStore.Solution.IsOpen;
        }

        /// <summary>
        /// Handles <see cref="IDeviceWatcher.DevicesChangedEvent"/> and invokes <see cref="DevicesChangedEvent"/>.
        /// </summary>
        /// <param name="sender">Object on which the event was raised.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            // The original sender is passed on unchanged, so subscribers see the watcher as the
            // source.
            this.DevicesChangedEvent?.Invoke(sender, e);
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Percentages go straight into the progress range of 100 set in DownloadProject.
            this.progressService.Progress(e.ProgressPercentage);
        }
    }
}
