using System;

using JetBrains.Annotations;

using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.OnlineServicesFacade
{
  using System.IO;
  using ErrorCode = BelneVel.OnlineServicesFacade.Implementation.ErrorCode;


  /// <summary>
  /// Defines methods for deploying packages (projects) on the LANDALIA robot.
  /// </summary>
  public class DeploymentFacade : StreamedFacadeBase<IAsyncDeploymentService>, IDeploymentFacade, IDisposable
  {
    #region Methods

    #region AsyncInterface

    protected override string GetEndPointName()
    {
      return "Deployment";
    }

    #endregion
    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentFacade"/> class.
    /// </summary>
    public DeploymentFacade()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentFacade" /> class using the credential provider specified to ask for username and password.
    /// </summary>
    /// <param name="target">The target.</param>
    public DeploymentFacade(DeviceInfo target)
      : this(target, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentFacade"/> class using the credentials specified while connecting.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <param name="credentialProvider">The credential provider.</param>
    public DeploymentFacade(DeviceInfo target, ICredentialProvider credentialProvider)
      : base(target, credentialProvider)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentFacade" /> class.
    /// </summary>
    /// <param name="targetAddress">The target address.</param>
    public DeploymentFacade(string targetAddress)
      : this(targetAddress, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DeploymentFacade" /> class using the credentials specified while connecting.
    /// </summary>
    /// <param name="targetAddress">The target address.</param>
    /// <param name="credentialProvider">The credential provider.</param>
    public DeploymentFacade(string targetAddress, ICredentialProvider credentialProvider)
      : this(new DeviceInfo { BaseAddress = targetAddress }, credentialProvider)
    {
    }

    #endregion

    #region SyncInterface

    /// <summary>
    /// Copies the project.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="newName">The new name.</param>
    /// <returns>Returns the new ProjectInfo object for the copied project.</returns>
    public ProjectInfo CopyProject(ProjectInfo project, string newName)
    {
      return CopyProject(project, newName, ProjectPinningAction.Unpin, null);
    }

    /// <summary>
    /// Copies the project.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="newName">The new name.</param>
    /// <param name="pinningAction">The pinning action.</param>
    /// <param name="newDescription">The new description.</param>
    /// <returns>Returns the new ProjectInfo object for the copied project.</returns>
    public ProjectInfo CopyProject(ProjectInfo project, string newName, ProjectPinningAction pinningAction, string newDescription)
    {
      RequestCopyProject request = new RequestCopyProject
      {
        ProjectInfo = project,
        PinningAction = pinningAction,
        NewName = newName,
        NewDescription = newDescription
      };

      return ExecuteRequest(p => p.CopyProject(request), "CopyProject").ProjectInfo;
    }

    /// <summary>
    /// Deletes the project specified.
    /// </summary>
    /// <param name="project">The project.</param>
    public void DeleteProject([NotNull]ProjectInfo project)
    {
      if (project == null)
      {
        throw new ArgumentNullException("project");
      }

      ExecuteRequest(p => p.DeleteProject(new RequestDeleteProject { ProjectInfo = project }), "DeleteProject");
    }

    /// <summary>
    /// Downloads the specified project to the specified directory.
    /// </summary>
    /// <param name="directoryInfo">The directory info.</param>
    /// <param name="project">The project.</param>
    /// <param name="setUseHistoryFlag">If `true`, the project date is set to (end) downloading.</param>
    /// <returns>Returns the name of the file downloaded.</returns>
    public string DownloadProject(DirectoryInfo directoryInfo, ProjectInfo project, bool setUseHistoryFlag)
    {
      // The server call completes before anything touches the target directory, so a rejected file
      // name still costs the full request but leaves no file behind.
      DownloadProjectResult result = InternalDownloadProject(project, setUseHistoryFlag);
      // Both paths are normalised with GetFullPath so that ".." segments in the server-supplied
      // file name are resolved before the containment test below.
      string directoryPath = Path.GetFullPath(directoryInfo.FullName);
      string filePath = Path.GetFullPath(Path.Combine(directoryPath, result.FileName));

      // The file name comes from the controller; a name such as "..\x.zip" or an absolute path
      // would otherwise write outside directoryInfo.
      if (!IsInsideDirectory(directoryPath, filePath))
      {
        throw new InvalidDataException("The file name of the downloaded project does not denote a file in the target directory.");
      }

      // The save happens only after the containment check has passed.
      SaveProjectStream(result, filePath);

      return result.FileName;
    }

    /// <summary>
    /// Downloads the specified project to the specified file.
    /// </summary>
    /// <param name="filePath">The path to the target file.</param>
    /// <param name="project">The project.</param>
    /// <returns>The name of the file downloaded.</returns>
    public string DownloadProject(string filePath, ProjectInfo project)
    {
      // This overload writes to the caller's own path, so the server file name is only returned
      // and never used to build a path, and no use-history flag is set.
      DownloadProjectResult result = InternalDownloadProject(project, false);

      SaveProjectStream(result, filePath);

      return result.FileName;
    }

    /// <summary>
    /// Gets the external project files and directories.
    /// </summary>
    /// <returns>Returns an instance of the <see cref="ProjectFilePathsResult"/> class.</returns>
    public ProjectFilePathsResult GetActiveProjectExternalFilePaths()
    {
      return ExecuteRequest(p => p.GetActiveProjectExternalFilePaths(),
                            "GetActiveProjectExternalFilePaths");
    }


    /// <summary>
    /// Sets the project properties.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="pinningAction">The pinning action.</param>
    public void SetProjectProperties(ProjectInfo project, ProjectPinningAction pinningAction)
    {
      SetProjectProperties(project, pinningAction, null);
    }

    /// <summary>
    /// Changes the name of the project..
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="newName">The new name.</param>
    public void SetProjectProperties(ProjectInfo project, string newName)
    {
      SetProjectProperties(project, ProjectPinningAction.PreservePinnedState, newName);
    }

    /// <summary>
    /// Sets the project properties.
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="pinningAction">The pinning action.</param>
    /// <param name="newName">The new name.</param>
    /// <exception cref="ArgumentNullException">project is null</exception>
    public void SetProjectProperties([NotNull]ProjectInfo project, ProjectPinningAction pinningAction, string newName)
    {
      if (project == null)
      {
        throw new ArgumentNullException("project");
      }

      var request = new RequestSetProjectProperties
      {
        ProjectInfo = project,
        PinningAction = pinningAction,
        NewName = newName
      };

      ExecuteRequest(p => p.SetProjectProperties(request), "SetProjectProperties");
    }

    /// <summary>
    /// Uploads the specified project to the project manager.
    /// </summary>
    /// <param name="package">The package.</param>
    public void UploadPackage(PackageInfo package)
    {
      UploadPackage(package, ProjectAccess.Instance.GetPackagePath(package));
    }

    /// <summary>
    /// Uploads the package. Use the preferred overload method.
    /// </summary>
    /// <param name="packageInfo">The package information.</param>
    /// <param name="packagePath">The package path.</param>
    public void UploadPackage(PackageInfo packageInfo, string packagePath)
    {
      // The file is opened read-only and disposed after the request returns, so it stays locked
      // for the whole upload.
      using (FileStream packageStream = File.Open(packagePath, FileMode.Open, FileAccess.Read))
      {
        using (StreamWithProgress uploadStream = new StreamWithProgress(packageStream))
        {
          UploadPackageRequest uploadRequest = new UploadPackageRequest
          {
            PackageInfo = packageInfo,
            FileByteStream = uploadStream,
          };

          // Progress events are wired after the request is built but before it is sent, so every
          // read by the transport is reported.
          uploadStream.ProgressChanged += StreamWithProgressProgressChanged;

          ExecuteRequest(p => p.UploadPackage(uploadRequest), "UploadPackage");
        }
      }
    }
    #endregion

    #region Internals

    /// <summary>
    /// Returns true only for paths strictly below directoryPath. The trailing separator keeps
    /// "C:\data2\x" from matching root "C:\data", and the length test rejects the directory itself.
    /// Comparison ignores case, matching Windows file names.
    /// </summary>
    private static bool IsInsideDirectory(string directoryPath, string filePath)
    {
      string root = directoryPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
        ? directoryPath
        : directoryPath + Path.DirectorySeparatorChar;

      // With root "C:\dl\", "C:\dl\p.zip" passes, while "C:\dl\" (equal length) and "C:\dlx\p.zip"
      // fail.
      return filePath.Length > root.Length && filePath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    private DownloadProjectResult InternalDownloadProject(ProjectInfo project, bool setUseHistoryFlag)
    {
      DownloadProjectRequest request = new DownloadProjectRequest
      {
        Project = project,
        SetUseHistoryFlag = setUseHistoryFlag
      };

      return ExecuteRequest(p => p.DownloadProject(request), "DownloadProject");
    }

    private void SaveProjectStream(DownloadProjectResult result, string filePath)
    {
      // result.Length is passed so progress can be reported against the total size announced by
      // the server.
      StreamWithProgress receivedStream = new StreamWithProgress(result.FileByteStream, result.Length);

      receivedStream.ProgressChanged += StreamWithProgressProgressChanged;

      StreamCopy.SaveStreamToFile(receivedStream, filePath);

      // Timestamps and the checksum are applied only when the server returned project details;
      // without ProjectInfo the file is kept unverified.
      if (File.Exists(filePath) && result.ProjectInfo != null)
      {
        // Both file times are set to the project's change date so the saved file reflects the
        // project age, not the download time.
        File.SetLastWriteTime(filePath, result.ProjectInfo.ChangedDate);
        File.SetCreationTime(filePath, result.ProjectInfo.ChangedDate);

        // An empty or missing checksum skips verification; the file written above then remains as
        // received.
        if (!string.IsNullOrEmpty(result.Checksum))
        {
          string downloadFileChecksum = FileExtended.GetMd5Hash(filePath);

          // The comparison is ordinal and case-sensitive, so both sides must use the same hex
          // letter case. On mismatch the file is not deleted before the fault is thrown.
          if (result.Checksum != downloadFileChecksum)
          {
            // The fault carries a FullDeviceInfo; a plain DeviceInfo target is wrapped so callers
            // always get that type.
            throw new OnlineServiceFaultException(ExceptionHandler.CreateErrorInfo(ExceptionSource.FileSystem, ErrorCode.InvalidChecksum, Target, result.ProjectInfo.Name)) { TargetDevice = Target as FullDeviceInfo ?? new FullDeviceInfo(Target) };
          }
        }
      }
    }

    #endregion

    #endregion
  }
}
