/*
 * Copies saved project files over the base and initial project locations, and uploads a backup
 * file as a deployment package through the deployment facade. It also reads cell name, controller
 * name and firmware version out of a stored project. File copies go through the injected file
 * system access, and copy errors are rethrown as backup exceptions carrying a BackupManagerError
 * code. Target paths and project info come from the ProjectAccess singleton. Dispose only marks
 * the instance as disposed and releases nothing.
 */
using System;
using System.ComponentModel;
using System.IO;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.IO;
using BelneVel.Contracts;
using BelneVel.Contracts.Archive;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage;
using BelneVel.OnlineServicesFacade;
using BelneVel.BackupManagerService.Enums;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Interfaces;

namespace BelneVel.BackupManagerService.Implementation
{
  public class ProjectManager : IProjectManager, IDisposable
  {
    private IFacadeFactory FacadeFactory { get; }

    private IFileSystemAccess FileSystemAccess { get; }

    private IProjectPackageBuilderFactory PackageBuilderFactory { get; }

    private IProjectAccess ProjectAccessor => ProjectAccess.Instance;

    public ProjectManager([NotNull] IFacadeFactory facadeFactory, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IProjectPackageBuilderFactory packageBuilderFactory)
    {
      if (facadeFactory == null) throw new ArgumentNullException(nameof(facadeFactory));
      if (fileSystemAccess == null) throw new ArgumentNullException(nameof(fileSystemAccess));
      if (packageBuilderFactory == null) throw new ArgumentNullException(nameof(packageBuilderFactory));
      FacadeFactory = facadeFactory;
      FileSystemAccess = fileSystemAccess;
      PackageBuilderFactory = packageBuilderFactory;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void RestoreBaseProject(string baseProjectFilePath)
    {
      // The target path is read from ProjectAccess.Instance at call time.
      RestoreProjectFile(baseProjectFilePath, this.ProjectAccessor.BaseProjectPath);
    }

    public void RestoreInitialProject(string initialProjectFilePath)
    {
      RestoreProjectFile(initialProjectFilePath, this.ProjectAccessor.InitialProjectPath);
    }

    /// <summary>
    /// Only internal used, because we have the BaseProject or InitialProject as special cases.
    /// </summary>
    /// <param name="sourceProjectFilePath">full path to source. Must be coreect path to file.</param>
    /// <param name="targetProjectPath">
    /// This might becaome the full path including file name for backup project file or directory for initial project file. </param>
    public void RestoreProjectFile(string sourceProjectFilePath, string targetProjectPath)
    {
      // The name is computed before validation. It is used only in the error exceptions and in the
      // final log line.
      var name = Path.GetFileNameWithoutExtension(sourceProjectFilePath);

      // An empty string also throws ArgumentNullException, not ArgumentException.
      if (string.IsNullOrEmpty(sourceProjectFilePath))
        throw new ArgumentNullException(nameof(sourceProjectFilePath));

      if (string.IsNullOrEmpty(targetProjectPath))
        throw new ArgumentNullException(nameof(targetProjectPath));


      LogHelper.WriteInfo("Start restore ({0}) -> {1}", sourceProjectFilePath, targetProjectPath);

      try
      {
        this.FileSystemAccess.Copy(sourceProjectFilePath, targetProjectPath);
      }
      catch (FileNotFoundException fnfEx)
      {
        LogHelper.WriteError("FileNotFoundException Error while restoring project {0}. Expected file is not available at {1}.", sourceProjectFilePath, targetProjectPath);
        // This clause must stay before the IOException catch, because FileNotFoundException
        // derives from IOException and the missing-file code would otherwise never be used.
        throw new BackupIOException(BackupManagerError.RestoreProjectFileNotFound, fnfEx, name, sourceProjectFilePath);
      }
      catch (IOException ioEx)
      {
        LogHelper.WriteError("IOException Could not restore file '{0}' to '{1}'! Error: {2}", sourceProjectFilePath,
          targetProjectPath, ioEx.Message);

        throw new BackupIOException(BackupManagerError.RestoreFailed, ioEx, name, sourceProjectFilePath, ioEx.Message);
      }
      catch (UnauthorizedAccessException uaEx)
      {
        LogHelper.WriteError("No permissions to restore file '{0}' to '{1}'! Error: {2}", sourceProjectFilePath,
          targetProjectPath, uaEx.Message);
        // Permission failures get their own exception type but share the RestoreFailed code with
        // other IO errors.
        throw new BackupPermissionException(BackupManagerError.RestoreFailed, uaEx, name, sourceProjectFilePath,
          uaEx.Message);
      }


      LogHelper.WriteInfo("Restore of ({0}) completed.", name);
    }

    /// <summary>
    /// Restore <see cref="ProjectAccess.WorkingProjectPath"/> project from package file.
    /// </summary>
    /// <param name="packageFilePath">full path to package file</param>
    public BelneVel.Contracts.ProjectInfo UploadPackage(string packageFilePath)
    {
      try
      {
        using (var deviceInfoFacade = this.FacadeFactory.GetDeviceInfoFacade())
        using (var deploymentFacade = this.FacadeFactory.GetDeploymentFacade())
        {
          // Project info is read from a .wvs file beside the package with the same base name; for
          // example, C:\b\X.zip reads C:\b\X.wvs.
          var packageInfoFilePath = Path.ChangeExtension(packageFilePath, ".wvs");
          var projectInfo = ProjectAccessor.GetProjectInfo(packageInfoFilePath);

          PackageInfo manifest;
          string fullName;

          FullDeviceInfo deviceInfo = deviceInfoFacade.GetDeviceInfo();

          // Manifest and FullName are read inside the using block, so they are captured before the
          // builder is disposed and the upload starts.
          using (var packageBuilder = PackageBuilderFactory.GetProjectPackageBuilder(projectInfo, deviceInfo, Path.GetDirectoryName(packageFilePath)))
          {
            // The package holds this one backup file, tagged with the Start action.
            packageBuilder.AddItem(packageFilePath, KrcTargetHelper.GetElementManifest(KrcElementType.Backup, Path.GetFileName(packageFilePath), DeploymentPackage.Action.Start));
            manifest = packageBuilder.Manifest;
            fullName = packageBuilder.FullName;
          }

          deploymentFacade.UploadPackage(manifest, fullName);

          return projectInfo;
        }
      }
      catch (OnlineServiceFaultException onEx)
      {
        // Only online service faults are wrapped; file, project info or builder errors propagate
        // unchanged.
        LogHelper.WriteWarning("Online Error while restoring project {0} from {1}. Reason: {2}",
          "'Working Project'", packageFilePath, onEx.Message);
        throw new BackupOnlineServiceException(BackupManagerError.RestoreFailed, onEx,
          "'Working Project'", packageFilePath, onEx.Message);
      }
    }

    public RestoreProjectInfo GetProjectInfo(string projectPath)
    {
      // The object store and atoms component are disposed on return, after their values have been
      // copied into RestoreProjectInfo.
      using (var objectStore = new ObjectStore(new Component()))
      {
        objectStore.Solution.Open(projectPath);

        using (var atomsComponent = new AtomsServicesComponent(objectStore))
        {
          string invalidFormatExceptionMessage;

          // The controller name falls back to the identifier when the display name is null. The
          // firmware parse message is discarded.
          return new RestoreProjectInfo
          {
            CellName = atomsComponent.TheCell.DefaultName(),
            ControllerName =
              atomsComponent.LocalDeviceController.DisplayName ?? atomsComponent.LocalDeviceController.Identifier,
            FirmwareVersion =
              BelneVel.Contracts.Version.ExtendedParse(atomsComponent.LocalDeviceController.FirmwareVersion, out invalidFormatExceptionMessage)
          };
        }
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      // Nothing is held, so only the flag is set; a subclass can override this to release its own
      // resources.
      if (!this.disposed)
      {
      }
      this.disposed = true;
    }

    private bool disposed;
  }
}
