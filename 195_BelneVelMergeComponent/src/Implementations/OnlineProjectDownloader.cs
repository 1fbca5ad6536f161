/*
 * Downloads a project from the online controller that corresponds to an offline device controller
 * and returns the downloaded file. DownloadProjectFromController first resolves the online target,
 * falling back to the list of target devices with one retry after resetting the device watcher. It
 * then reads the device info and passes it to DownloadProjectFile. That method downloads into a
 * randomly named file under a merge temp folder, clears any existing files at the final names, and
 * renames the download so it carries the extension of the file reported by the deployment.
 */
using System.IO;
using System.Threading;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.Logging;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using IObject = Syritia.ObjectStore.Model.IObject;

namespace BelneVel.MergeComponent.Implementations
{
  internal class OnlineProjectDownloader
  {
    private readonly IDeviceController offlineController;
    private readonly IOnlineDevices onlineDevices;
    private ITraceLogger logger;

    public OnlineProjectDownloader(IOnlineDevices onlineDevices, IDeviceController offlineController)
    {
      this.onlineDevices = onlineDevices;
      this.offlineController = offlineController;
    }

    public FileInfo DownloadProjectFromController(ProjectInfo projectInfo)
    {
      if (projectInfo == null)
        throw new FileNotFoundException();

      var onlineTargetController = this.onlineDevices.GetKnownTargetInfo(offlineController);
      // A known target without a base address counts as unknown, so the device-list lookup below
      // runs.
      if (onlineTargetController != null && string.IsNullOrEmpty(onlineTargetController.BaseAddress))
        onlineTargetController = null;

      if (onlineTargetController == null)
      {
        try
        {
          var deviceInfoCollection = this.onlineDevices.GetTargetDevices();
          if (!deviceInfoCollection.Contains(offlineController.Identifier))
          {
            // When the controller is not listed yet, the watcher is reset and the list is read
            // again after waiting 750 milliseconds; only one retry is made.
            this.onlineDevices.AllDeviceWatcher.Reset();
            Thread.Sleep(750);
            deviceInfoCollection = this.onlineDevices.GetTargetDevices();
          }

          if (deviceInfoCollection.Contains(offlineController.Identifier))
            onlineTargetController = deviceInfoCollection[offlineController.Identifier];
        }
        catch (System.Exception e)
        {
          DebugLogger.WriteError(e);
          onlineTargetController = null;
        }
      }

      if (onlineTargetController == null)
        throw new System.InvalidOperationException();

      var controllerInfo = new DeviceInfoFacade(onlineTargetController).GetDeviceInfo();
      return this.DownloadProjectFile(controllerInfo, projectInfo);
    }

    /// <summary>
    /// Clears the file attributes before deleting so a leftover file can be removed. Returns false
    /// after logging when deletion fails, and true when the path was free or has been freed.
    /// </summary>
    private static bool EnsureFileIsFree(string fileName)
    {
      try
      {
        var currentFile = new FileInfo(fileName);
        if (currentFile.Exists)
        {
          currentFile.Attributes = FileAttributes.Normal;
          currentFile.Delete();
        }
      }
      catch (System.Exception e)
      {
        DebugLogger.WriteError(e);
        return false;
      }

      return true;
    }

    private static string GetMergeTempDir()
    {
      return Path.Combine(Path.GetTempPath(), "TempMergeDir");
    }

    private static IObjectStore GetObjectStore(IDeviceController controller)
    {
      // Composite controllers take the object store from their root's object manager; others
      // request it as a service.
      var compositeDeviceController = controller as IComposite;

      return compositeDeviceController != null
        ? compositeDeviceController.Root.ObjectManager as IObjectStore
        : controller.GetService<IObjectStore>();
    }

    public ITraceLogger TraceLogger
    {
      get { return logger ?? (logger = LoggerFactory.GetLogger("BelneVel.Merge")); }
    }

    private FileInfo DownloadProjectFile(DeviceInfo deviceInfo, ProjectInfo projectInfo)
    {
      TraceLogger.Debug("Downloading project {0} from controller {1}", projectInfo.Name, deviceInfo.BaseAddress);
      
      using (var deploy = new DeploymentFacade(deviceInfo))
      {
        var projectRandomFilename = Path.Combine(GetMergeTempDir(), Path.GetRandomFileName());
        var projectFileDownloaded = deploy.DownloadProject(projectRandomFilename, projectInfo);
        // E.g. a random name k3f9q2zr.1xa and a reported file proj.abc give k3f9q2zr.abc in the
        // same temp folder.
        var projectFilenameToUse = Path.ChangeExtension(projectRandomFilename, Path.GetExtension(projectFileDownloaded));
        if (!EnsureFileIsFree(projectFilenameToUse))
          return null;

        var objectStore = GetObjectStore(offlineController);
        var projectExt = Path.GetExtension(projectFilenameToUse);
        var objectStoreConfig = objectStore.Configuration;

        // If the extension contains the deployed-project extension with dots removed, the
        // project-extension file of the same name is also cleared, and a failure there returns
        // null.
        if (projectExt != null && projectExt.Contains(objectStoreConfig.DeployedProjectExtension.Replace(".", string.Empty)))
        {
          var vrpFile = Path.ChangeExtension(projectFilenameToUse, objectStoreConfig.ProjectExtension);
          if (!EnsureFileIsFree(vrpFile))
            return null;
        }

        var fileInfo = new FileInfo(projectRandomFilename);
        // The file at the random path is renamed to the final name, and a fresh FileInfo for that
        // name is returned.
        fileInfo.MoveTo(projectFilenameToUse);
        return new FileInfo(projectFilenameToUse);
      }
    }
  }
}
