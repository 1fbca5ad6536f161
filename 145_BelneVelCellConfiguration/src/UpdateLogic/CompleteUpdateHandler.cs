using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.Properties;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.Commands;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;
using Syritia.UIFramework;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CellConfiguration.UpdateLogic
{
  /// <summary>
  /// Handles the update of a <see cref="IDeviceController">device controller</see>
  /// by directly transferring all missing external files 
  /// </summary>
  public class CompleteUpdateHandler : IUpdateHandler
  {
    private readonly ICommandProvider commandProvider;
    private readonly IAtomsServices atomsServices;
    private readonly IUIFramework2 uiFramework;


    /// <summary>
    /// Initializes a new instance of the <see cref="CompleteUpdateHandler"/> class.
    /// </summary>
    /// <param name="commandProvider">The <see cref="ICommandProvider"/> to access all commands</param>
    /// <param name="atomsServices">The <see cref="IAtomsServices"/>> to access the atoms services</param>
    /// <param name="projectHandling">The <see cref="IProjectHandling"/> to work atoms project. </param>
    /// <param name="uiFramework">The UI framework used to publish the update state.</param>
    public CompleteUpdateHandler(ICommandProvider commandProvider, IAtomsServices atomsServices, IProjectHandling projectHandling, IUIFramework2 uiFramework)
    {
      this.commandProvider = commandProvider;
      this.atomsServices = atomsServices;
      this.uiFramework = uiFramework;
      ProjectHandling = projectHandling;
    }

    /// <summary>
    /// Gets the project handling.
    /// </summary>
    public IProjectHandling ProjectHandling { get; private set; }

    /// <summary>
    /// Updates the given update information the mechanism.
    /// </summary>
    /// <param name="updateInfo">the <see cref="ControllerUpdateInformation">update informations</see> for a controller and its 
    /// associated project</param>
    /// <param name="progressReporter">the <see cref="IProgressReporter">progress reporter</see> used for direct progress</param>
    /// <exception cref="LocalizableException">thrown, if the update can not be performed</exception>
    public void Update(ControllerUpdateInformation updateInfo, IProgressReporter progressReporter)
    {
      if (progressReporter.Canceled)
      {
        return;
      }

      // Publish the in-progress state before any work so observers of the "ExternalFileUpdate"
      // context see the update start; the context is later overwritten with either Cancelled or
      // Completed.
      uiFramework.GetContext("ExternalFileUpdate").Value = new ExternalFileUpdateInfo
      {
        DeviceController = updateInfo.ControllerToUpdate,
        State = UpdateState.InProgress
      };
      progressReporter.Progress(10, Resources.ExtractingControllerFromProject);
      IDeviceController controller = ProjectHandling.GetLocalDeviceController(updateInfo.FileInfo);
      
      IAddExternalFileCommand command = commandProvider.GetCommand<IAddExternalFileCommand>();
      // The files being copied are ones the target lacks, but overwriting keeps a rerun from
      // failing on a file that appeared meanwhile.
      command.OverwriteExisting = true;

      IList<IExternalFile> filesToCopy;
      // The list is filled even when this returns false, so the available files are still copied
      // and the missing-file error is raised only after cleanup.
      bool allRequiredFilesAvailable = TryGetFilesToCopy(controller, updateInfo.ControllerToUpdate, out filesToCopy);
      int countOfFilesToCopy = filesToCopy.Count;

      for (int i = 0; i < filesToCopy.Count; i++)
      {
        IExternalFile externalFile = filesToCopy[i];
        // Copying spans progress 10 to 96: for 4 files, i = 0..3 gives 10, 31.5, 53 and 74.5. An
        // empty list skips the loop, so the division by zero never runs.
        double progressValue = ((double) i)/countOfFilesToCopy*86 + 10;
        progressReporter.Progress(progressValue, "Copying: " + externalFile.Manifest.ActionParameter);
        command.Execute(updateInfo.ControllerToUpdate, externalFile.Manifest, externalFile,
                        externalFile.Manifest.ActionParameter);
      }

      // Cancellation is checked only here, not inside the loop, so a cancel requested mid-copy
      // still lets every file copy finish; on cancel the temporary project is closed and
      // deleted too.
      if (progressReporter.Canceled)
      {
        uiFramework.GetContext("ExternalFileUpdate").Value = new ExternalFileUpdateInfo
        {
          DeviceController = updateInfo.ControllerToUpdate,
          State = UpdateState.Cancelled
        };
        ProjectHandling.Close();
        ProjectHandling.Delete();
        return;
      }
      uiFramework.GetContext("ExternalFileUpdate").Value = new ExternalFileUpdateInfo
      {
        DeviceController = updateInfo.ControllerToUpdate,
        State = UpdateState.Completed
      };
      // Close comes before Delete so the temporary project is released before its data is removed.
      progressReporter.Progress(96, Resources.DeletingTempData);
      ProjectHandling.Close();
      progressReporter.Progress(98, Resources.DeletingTempData);
      ProjectHandling.Delete();
      progressReporter.Progress(100, Resources.UpdateCompleted);

      // Thrown after the state is set to Completed and the temporary data is deleted, so the
      // copied files stay and the caller still gets the error.
      if (!allRequiredFilesAvailable)
      {
        throw new LocalizableException(new MessageInfo(ExceptionSource.KrcProgrammer, 815)
        {
          MessageKey = "MissingRequiredFile",
          MessageResource = typeof (Resources).FullName,
          Message = string.Format(Resources.MissingRequiredFile, updateInfo.ControllerToUpdate.DisplayName),
          MessageArguments = new List<string> {updateInfo.ControllerToUpdate.DisplayName}
        });
      }
    }

    /// <summary>
    /// Try to find a complete set of required files.
    /// If not complete required files could be found, the method still returns <c>true</c>, if all required files are shared with the other controller.
    /// Otherwise it returns <c>false</c>.
    /// </summary>
    /// <param name="source">the source controller to find the required files</param>
    /// <param name="target">the target controller</param>
    /// <param name="filesToCopy">list of files required files to check</param>
    /// <returns><c>true</c>, if a valid (or partially valid) set of required files exists</returns>
    private bool TryGetFilesToCopy(IDeviceController source, IDeviceController target, out IList<IExternalFile> filesToCopy)
    {
      IList<string> requiredFiles = atomsServices.GetRequiredFiles(source);
      // Removes from requiredFiles the entries the target already has, so requiredFiles is mutated
      // in place and afterwards holds only what is still missing.
      ComputeMissingRequiredFiles(target, requiredFiles);

      if (requiredFiles.Count == 0)
      {
        filesToCopy = new List<IExternalFile>();
        return true;
      }

      HashSet<string> existingFiles = GetExistingFiles(target);
      // Also removes from requiredFiles each name the source can supply; whatever remains
      // afterwards is missing from both controllers.
      filesToCopy = AddFilesToCopy(source, existingFiles, requiredFiles);

      if (requiredFiles.Any())
      {
        foreach (string missingFile in requiredFiles)
        {
          DebugLogger.WriteWarning("Deployment", string.Format("Missing required file {0}", missingFile ),
            815);
        }
        return false;
      }

      return true;
    }

    private static IList<IExternalFile> AddFilesToCopy(IDeviceController source, HashSet<string> existingFiles, IList<string> requiredFiles)
    {
      IList<IExternalFile> filesToCopy = new List<IExternalFile>();
      foreach (IExternalFile file in source.ExternalFiles)
      {
        // Source files marked OverwriteExisting are never copied and never count toward covering a
        // required file.
        if (file.Manifest.AdditionType == ExternalFileAdditionType.OverwriteExisting)
        {
          continue;
        }
        // Names are compared in lower case, so GetRequiredFiles must yield lower-case entries for
        // a match to happen.
        string filePath = file.Manifest.ActionParameter.ToLower();
        if (requiredFiles.Contains(filePath))
        {
          requiredFiles.Remove(filePath);
        }
        if (!existingFiles.Contains(filePath))
        {
          filesToCopy.Add(file);
        }
      }
      return filesToCopy;
    }

    private static HashSet<string> GetExistingFiles(IDeviceController target)
    {
      var existingFiles = new HashSet<string>();
      foreach (ExternalFileManifest manifest in target.ExternalFiles
                                                      .Where(e => e.Manifest != null && !string.IsNullOrEmpty(e.Manifest.ActionParameter))
                                                      .Select(e => e.Manifest))
      {
        // Entries without a manifest or name are skipped here, while ComputeMissingRequiredFiles
        // does not skip them.
        existingFiles.Add(manifest.ActionParameter.ToLower());
      }
      return existingFiles;
    }

    private static void ComputeMissingRequiredFiles(IDeviceController target, IList<string> requiredFiles)
    {
      foreach (IExternalFile file in target.ExternalFiles)
      {
        // Unlike GetExistingFiles, a null manifest or ActionParameter here throws a
        // NullReferenceException.
        string filePath = file.Manifest.ActionParameter.ToLower();
        if (requiredFiles.Contains(filePath))
        {
          requiredFiles.Remove(filePath);
        }
      }
    }
  }
}
