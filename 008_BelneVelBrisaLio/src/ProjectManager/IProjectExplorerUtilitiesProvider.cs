using System;
using System.Collections.Generic;
using System.Net;
using Syritia.Components;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.BrisaLio.ProjectManager
{
    /// <summary>
    /// Contract for the project explorer. It covers device discovery, listing projects on
    /// controllers, downloading project files, opening and pinning projects, and the state of the
    /// current project.
    /// </summary>
    public interface IProjectExplorerUtilitiesProvider
    {
        /// <summary>
        /// Activate and open the specified project.
        /// </summary>
        /// <param name="project">ProjectInfo to activate.</param>
        /// <param name="fullDeviceInfo">Full deviceinfo status for wich project should be activate.</param>
        /// <returns>True if project was activated</returns>
        bool ActivateProject(ProjectInfo project, FullDeviceInfo fullDeviceInfo);

        /// <summary>
        /// Initiate an asynchronous download of the project file for the specified project.
        /// </summary>
        /// <param name="deviceInfo">Device containing the specified project.</param>
        /// <param name="projectInfo">Project to download.</param>
        /// <param name="userCallback">Callback method to be invoked with provided extra data.</param>
        /// <param name="stateObject">Object containing extra data to be processed by callback method</param>
        /// <returns>IAsyncResult instance</returns>
        IAsyncResult BeginDownloadProjectFile(DeviceInfo deviceInfo, ProjectInfo projectInfo, AsyncCallback userCallback, object stateObject);

        /// <summary>
        /// Check if the project to download is already open or not (currentproject or recentproject).
        /// </summary>
        /// <param name="projectInfo">ProjectInfo of the project to check.</param>
        /// <returns>True or False.</returns>
        bool CheckProjectToDownloadNotOpened(ProjectInfo projectInfo);

        /// <summary>
        /// Takes the options keyed by string. Because the input is a Dictionary, the same key
        /// cannot appear twice.
        /// </summary>
        void DownloadOptions(Dictionary<string, IOptionDescription> options);

        /// <summary>
        /// Download the file from the project
        /// </summary>        
        /// <param name="deviceInfo">Device containing the specified project.</param>
        /// <param name="projectInfo">Project containing the specified solution.</param>
        /// <returns>FileInfo instance for the downloaded file</returns>
        System.IO.FileInfo DownloadProjectFile(DeviceInfo deviceInfo, ProjectInfo projectInfo);

        /// <summary>
        /// Wait for the completion of an asynchronous download within the specified result.
        /// </summary>
        /// <param name="result">IAsyncResult instance returned by BeginDownloadProjectFile</param>
        /// <returns>FileInfo instance for the downloaded file</returns>
        System.IO.FileInfo EndDownloadProjectFile(IAsyncResult result);

        /// <summary>
        /// Find full device information for the specified IP address.
        /// </summary>
        /// <param name="deviceIp">IP address to search for.</param>
        /// <returns>Full device description.</returns>
        FullDeviceInfo FindDeviceByIp(IPAddress deviceIp);

        /// <summary>
        /// Returns every known device. It has no cell filter, unlike GetAvailableControllers.
        /// </summary>
        DeviceInfoCollection GetAllDevices();        

        /// <summary>
        /// Get list of available controllers.
        /// </summary>
        /// <param name="cellDescription">Cell description need to compute device list.</param>
        /// <returns>Available controllers.</returns>
        DeviceInfoCollection GetAvailableControllers(CellDescription cellDescription);

        /// <summary>
        /// Get list of available projects.
        /// </summary>
        /// <param name="cellDescription">Cell description need to compute device list.</param>
        /// <returns>Projects available on each device.</returns>
        Dictionary<FullDeviceInfo, DeviceProjects> GetAvailableProjects(CellDescription cellDescription);

        /// <summary>
        /// Get project available on the specified device.
        /// </summary>
        /// <param name="deviceInfo">Device for wich projects are requested.</param>
        /// <returns>Versioned projects</returns>
        DeviceProjects GetAvailableProjects(FullDeviceInfo deviceInfo);

        /// <summary>
        /// Get the available cell descriptions.
        /// </summary>
        /// <returns>Available cell descriptions.</returns>
        CellDescriptionCollection GetCells();

        /// <summary>
        /// Check if the specified device is available.
        /// </summary>
        /// <param name="deviceInfo">Device to check.</param>
        /// <returns>True if device is available, false otherwise.</returns>
        bool IsDeviceOnline(DeviceInfo deviceInfo);

        /// <summary>
        /// Check if the specified project is currently open.
        /// </summary>
        /// <param name="connectionString">Project connection string.</param>
        /// <returns>True if the project is currently open.</returns>
        bool IsLoadedProject(string connectionString);

        /// <summary>
        /// Force pinning action on the specified project.
        /// </summary>
        /// <param name="project">Project to pin/unpin.</param>
        /// <param name="fullDeviceInfo">Device info related to the project location.</param>
        /// <param name="pinningAction">Pinning status of the project.</param>
        /// <returns>True if succeed</returns>
        bool PinProject(ProjectInfo project, FullDeviceInfo fullDeviceInfo, ProjectPinningAction pinningAction);

        /// <summary>
        /// The current project, the recent files, the file extensions and the solutions path are
        /// read-only here. Callers query them but change them only through the methods above.
        /// </summary>
        IList<string> RecentFiles { get; }
        /// <summary>
        /// Raised when the set of discovered devices changes. Lists built earlier from
        /// GetAllDevices or GetAvailableControllers may be out of date after this event fires.
        /// </summary>
        event EventHandler<DevicesChangedEventArgs> DevicesChangedEvent;
        string CurrentProjectFullPath { get; }
        /// <summary>
        /// Reports whether discovery is running. Results read while probing is in progress may not
        /// be complete.
        /// </summary>
        bool IsProbing { get; }
        bool IsProjectOpen { get; }
        /// <summary>
        /// The deployed file extension and the project file extension are separate. Check the one
        /// that matches the file being handled.
        /// </summary>
        string DeployedProjectFileExtension { get; }
        string ProjectFileExtension { get; }
        string DefaultSolutionsPath { get; }
        /// <summary>
        /// Gives direct access to the watcher behind DevicesChangedEvent.
        /// </summary>
        IDeviceWatcher DeviceWatcher { get; }

        /// <summary>
        /// Get the properties of the specified cnf file.
        /// </summary>
        /// <param name="connectionString">Full path of the cnf file.</param>
        /// <returns>Persisted properties of the given cnf file.</returns>
        ProjectProperties GetProjectProperties(string connectionString);
        /// <summary>
        /// Settable so the resource service can be supplied after construction.
        /// </summary>
        ICommonResourceService2 CommonResources { get; set; }

        /// <summary>
        /// Refresh all the probing servers.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Reset the probing mechanisms.
        /// </summary>
        void Reset();

        /// <summary>
        /// Settable so the templates manager can be supplied after construction. NewFromTemplate
        /// depends on it.
        /// </summary>
        IProjectTemplatesManager ProjectTemplatesManager { get; set; }
    }
}
