/*
 * Backs the online project picker. On construction it resolves the online device for a controller,
 * loads its projects and preselects the first user project. DownloadProjectVersionFromController
 * downloads the selected project through OnlineProjectDownloader and records each returned file so
 * Dispose can delete it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.MergeComponent.Properties;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.MergeComponent.Implementations
{
  internal class ProjectDownloaderViewModel : NotifyPropertyChanged, IDisposable
  {
    private readonly IDeviceController deviceController;
    private readonly IOnlineDevices onlineDevices;
    private ProjectInfoViewModel selectedProject;
    private IList<FileInfo> downloadedFilesToDispose;

    public ProjectDownloaderViewModel(IDeviceController deviceController, IOnlineDevices onlineDevices)
    {
      this.onlineDevices = onlineDevices;
      this.deviceController = deviceController;
      // Can be null; LoadProjects then leaves Projects empty.
      this.DeviceInfo = onlineDevices.GetTargetDevice(deviceController);
      this.downloadedFilesToDispose = new List<FileInfo>();
      this.LoadProjects();
    }

    public void Dispose()
    {
      if (this.downloadedFilesToDispose != null)
      {
        foreach (var file in this.downloadedFilesToDispose)
        {
          if (File.Exists(file.FullName))
            File.Delete(file.FullName);
        }

        this.downloadedFilesToDispose.Clear();
      }
    }

    public bool CanDownload
    {
      get { return this.SelectedProject != null; }
    }

    public FullDeviceInfo DeviceInfo { get; }

    public IList<ProjectInfoViewModel> Projects { get; private set; }

    public bool ProjectsAvailable
    {
      get { return this.Projects.Count > 0; }
    }

    public string ProjectsNotAvailableReason
    {
      get
      {
        // Returns an empty string when projects exist; otherwise a missing base address and a
        // failed connection yield different messages.
        if (this.ProjectsAvailable)
          return string.Empty;

        if (string.IsNullOrEmpty(this.deviceController.BaseAddress))
          return Resources.NoOnlineControllerConfigured;

        return string.Format(Resources.NoConnection, deviceController.BaseAddress);
      }
    }

    public ProjectInfoViewModel SelectedProject
    {
      get { return this.selectedProject; }
      set
      {
        // Equal values return early, so no change notice is raised.
        if (Equals(value, this.selectedProject))
          return;

        this.selectedProject = value;
        FirePropertyChanged(() => this.SelectedProject);
      }
    }

    [CanBeNull]
    internal FileInfo DownloadProjectVersionFromController()
    {
      if (this.SelectedProject == null)
        return null;

      // A new downloader is created per call, so the online device lookup runs again on each
      // download.
      var projectDownloader = new OnlineProjectDownloader(this.onlineDevices, this.deviceController);
      var fileInfo = projectDownloader.DownloadProjectFromController(this.SelectedProject.ProjectInfo);
      // Each download is recorded so Dispose removes it.
      this.downloadedFilesToDispose.Add(fileInfo);
      return fileInfo;
    }

    private void LoadProjects()
    {
      // The list is created before the try, so Projects is never null; a failure keeps whatever
      // was added before the error.
      this.Projects = new List<ProjectInfoViewModel>(10);
      if (this.DeviceInfo != null)
      {
        try
        {
          using (var deviceInfoFacade = new DeviceInfoFacade(DeviceInfo))
          {
            var deviceProjects = deviceInfoFacade.GetProjects();
            // Order in the list: initial, base and active projects first, then each project in the
            // device's project list.
            if (deviceProjects.InitialProject != null)
              this.Projects.Add(new ProjectInfoViewModel(deviceProjects.InitialProject));

            if (deviceProjects.BaseProject != null)
              this.Projects.Add(new ProjectInfoViewModel(deviceProjects.BaseProject));

            if (deviceProjects.ActiveProject != null)
              this.Projects.Add(new ProjectInfoViewModel(deviceProjects.ActiveProject));

            foreach (var projectInfo in deviceProjects.Projects)
              this.Projects.Add(new ProjectInfoViewModel(projectInfo));
          }
        }
        catch (System.Exception e)
        {
          DebugLogger.WriteError(e);
        }
      }

      // With no user project nothing is selected and CanDownload stays false until the user picks
      // one.
      this.SelectedProject = this.Projects.FirstOrDefault(p => p.ProjectInfo.ProjectType == ProjectType.UserProject);
    }
  }
}
