namespace BelneVel.WorkVisualCommonUI.OnlineAccess
{
  using System;
  using System.ComponentModel;
  using System.IO;

  using Contracts;
  using Contracts.DeviceInfoService;

  using CoreUtil.Logging;

  using OnlineServicesFacade;

  /// <summary>
  /// This class represents the download manager. It contains a method to download a project in a local directory.
  /// </summary>
  /// <remarks>The download method can throws exceptions.</remarks>
  public class DownloadManager : IDownloadManager
  {
    /// <summary>
    /// May be null here; the Logger property falls back to the shared output window on first use.
    /// </summary>
    private IOutputWindow logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadManager"/> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    public DownloadManager(IOutputWindow logger)
    {
      this.logger = logger;
    }

    private const string DeployedProjectExtension = ".acz";

    private const string ProjectExtension = ".wvs";

    /// <summary>
    /// Occurs when [progress changed].
    /// </summary>
    public event ProgressChangedEventHandler ProgressChanged;

    /// <summary>
    /// Gets or sets the logger.
    /// </summary>
    /// <value>
    /// The logger.
    /// </value>
    public IOutputWindow Logger
    {
      // Lazily falls back to the shared output window so a null logger from the constructor still
      // works.
      get => this.logger ?? (this.logger = OutputWindow.GetInstance());
      set => this.logger = value;
    }

    /// <summary>
    /// Downloads the project.
    /// </summary>
    /// <param name="deviceInfo">The device info.</param>
    /// <param name="projectInfo">The project information.</param>
    /// <param name="credentialProvider">The credential provider.</param>
    /// <returns>The file that is downloaded.</returns>
    public FileInfo DownloadProject(DeviceInfo deviceInfo, ProjectInfo projectInfo, ICredentialProvider credentialProvider)
    {
      this.Logger.Info("Starting download for project {0} (target Id: {1}, BaseAddress {2})", projectInfo.Name, deviceInfo.Id, deviceInfo.BaseAddress);
      using (DeploymentFacade facade = new DeploymentFacade(deviceInfo, credentialProvider))
      {
        // A random file name in the temp directory keeps parallel downloads from using the same
        // path.
        string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Forwards the facade's progress as this object's ProgressChanged for the length of the
        // download.
        facade.ProgressChanged += this.OnProgressChanged;
        string receivedProjectPath = facade.DownloadProject(tempPath, projectInfo);
        // Keeps the random base name but takes the extension of the file the controller delivered.
        string newPathName = Path.ChangeExtension(tempPath, Path.GetExtension(receivedProjectPath));
        // MoveTo fails if the target already exists, so any leftover file is removed first; null
        // means it could not be removed.
        if (!EnsureFileIsFree(newPathName))
        {
          return null;
        }

        // For a deployed archive, the file with the project extension next to it must also be
        // free.
        if (Path.GetExtension(newPathName).Contains(DeployedProjectExtension.Replace(".", string.Empty)) && !EnsureFileIsFree(Path.ChangeExtension(newPathName, ProjectExtension)))
        {
          return null;
        }

        FileInfo tempFileInfo = new FileInfo(tempPath);
        tempFileInfo.MoveTo(newPathName);
        facade.ProgressChanged -= this.OnProgressChanged;
        FileInfo downloadedProject = new FileInfo(newPathName);
        this.Logger.Info("Project {0} was saved to {1}", projectInfo.Name, downloadedProject.FullName);

        return downloadedProject;
      }
    }

    /// <summary>
    /// Clears attributes so read-only files can be deleted. Returns false on any failure, after
    /// logging it.
    /// </summary>
    private static bool EnsureFileIsFree(string fileName)
    {
      try
      {
        FileInfo fileInfo = new FileInfo(fileName);
        if (fileInfo.Exists)
        {
          fileInfo.Attributes = FileAttributes.Normal;
          fileInfo.Delete();
        }
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
        return false;
      }

      return true;
    }

    private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      this.RaiseProgressChanged(e);
    }

    private void RaiseProgressChanged(ProgressChangedEventArgs e)
    {
      // Copied to a local so a handler removed between the check and the call cannot cause a null
      // reference.
      ProgressChangedEventHandler handler = this.ProgressChanged;
      handler?.Invoke(this, e);
    }
  }
}
