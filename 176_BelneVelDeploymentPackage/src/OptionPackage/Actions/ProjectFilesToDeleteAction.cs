/*
 * Records, in the project file history, the project files that an option lists for deletion, and
 * queues a Delete child action for each of them. Initialize must run before Execute. It builds
 * filesToDelete from the option's delete list, keeps only paths under the KRC or Config roots, and
 * drops files whose deletion the project history already holds. It then either reports no
 * modification or adds the delete children. Execute runs the add-to-history command for each
 * listed file that exists on disk and keeps the returned history, so that Compensate can remove
 * exactly those entries.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.DeploymentPackage.Installer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AtomsServices = BelneVel.AtomsServices.Commands.Implementation;
using Op = BelneVel.AtomsServices.OptionHandling;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  public class ProjectFilesToDeleteAction : InstallAction
  {
    private const string ConfigRoot = @"Config:\";
    private const string KrcRoot = @"KRC:\";
    private readonly IFileHistoryManager fileHistoryManager;
    private readonly ITargetFileResolver targetFileResolver;
    private readonly IOptionFileDeleteProvider optionFileDeleteProvider;
    private readonly ISolutionContainer newSolutionContainer;
    private readonly IOptionDescription optionDescription;
    private readonly IPackageElementActionHandler packageElementActionHandler;
    /// <summary>
    /// Histories returned by Execute, in the order they were created; Compensate removes each one
    /// of them.
    /// </summary>
    private readonly List<FileHistory> createdFileHistories;
    private readonly OptionActionDataContext dataContext;

    /// <summary>
    /// Stays null until Initialize assigns it; Execute iterates it without a null check.
    /// </summary>
    private List<string> filesToDelete;

    /// <summary>
    /// Placed at the ProjectFilesToDelete step and named after the option; unlike the other
    /// option-level actions, it does not pass the global flag to the base.
    /// </summary>
    internal ProjectFilesToDeleteAction(OptionActionDataContext dataContext, IOptionActionOperationContext operationContext)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = dataContext.KopFileContainer.OptionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.ProjectFilesToDelete), dataContext.KopFileContainer.OptionName, (int)InstallSequence.ProjectFilesToDelete)
    {
        this.dataContext = dataContext;
        this.fileHistoryManager = operationContext.FileHistoryManager;
        this.targetFileResolver = operationContext.TargetFileResolver;
        this.optionFileDeleteProvider = operationContext.OptionFileDeleteProvider;
        this.packageElementActionHandler = operationContext.PackageElementActionHandler;
        this.newSolutionContainer = dataContext.NewSolutionContainer;
        this.optionDescription = dataContext.KopFileContainer.Option;
        this.createdFileHistories = new List<FileHistory>();
    }

    public override void Compensate()
    {
      var removeFileFromProjectFileHistoryCommand = new AtomsServices.Commands.Implementation.RemoveFileFromProjectFileHistoryCommand(newSolutionContainer.ObjectStore, fileHistoryManager);
      // Only the entries recorded during Execute are removed. Files that were missing at that time
      // created no history and are left alone.
      foreach (var createdFileHistory in createdFileHistories) {
        removeFileFromProjectFileHistoryCommand.Execute(createdFileHistory, newSolutionContainer.DeviceController);
      }
    }

    public override void Execute(IInstallationSession session)
    {
      foreach (var fileToDelete in filesToDelete) {
        var absoluteFilePath = targetFileResolver.ResolveAbsolutePath(fileToDelete);
        // A missing file is skipped, so it gets no history entry and leaves nothing to compensate.
        if (File.Exists(absoluteFilePath)) {
          var createdFileHistory = new AtomsServices.Commands.Implementation.AddFileToProjectFileHistoryCommand(newSolutionContainer.ObjectStore, fileHistoryManager, targetFileResolver)
            .Execute(absoluteFilePath, optionDescription, newSolutionContainer.DeviceController);
          createdFileHistories.Add(createdFileHistory);
        }
      }
    }

    public override void Initialize(IInstallationSession session)
    {
      WriteInitializing(this);

      var firmwareVersion = dataContext.FirmwareVersion;
      var controllerType = dataContext.ControllerType;
      // The prefix check ignores case, so both "krc:\..." and "KRC:\..." pass; paths under any
      // other root are dropped here.
      filesToDelete = optionFileDeleteProvider.GetFileDeleteFiles(optionDescription, newSolutionContainer.DeviceController.ExternalFiles, controllerType, firmwareVersion)
        .Where(fileToDelete => fileToDelete.StartsWith(KrcRoot, StringComparison.InvariantCultureIgnoreCase) ||
          fileToDelete.StartsWith(ConfigRoot, StringComparison.InvariantCultureIgnoreCase)).ToList();

      // This is a deferred query, so it runs again for every Contains check in the next step.
      var deletedFilesInProject = GetDeletedFilesInProject();
      // Only the candidate is lowercased here; GetDeletedFilesInProject lowercases its own side,
      // so the match ignores case. Example: "KRC:\R1\a.src" becomes "krc:\r1\a.src" and is dropped
      // if a Delete history resolves to that same string.
      filesToDelete = filesToDelete.Where(fileToDelete => !deletedFilesInProject.Contains(fileToDelete.ToLower())).ToList();

      // When no files are left, no children are added and the action reports NoModification.
      if (!filesToDelete.Any()) {
        WriteInfoToAllLogs("[{0}]\tNo project files to delete - nothing to do", Name);
        Modification = Contracts.Deployment.ModificationType.NoModification;

        return;
      }

      Modification = Contracts.Deployment.ModificationType.InstalledPackage;
      AddUserFilesDeleteActions(session);
    }

    private IEnumerable<string> GetDeletedFilesInProject()
    {
      // Only Delete-type histories count. Each original path loses its "<controller
      // name>\ExternalFiles\" prefix, is resolved to an absolute path, is converted back to an
      // external file path and is then lowercased.
      return fileHistoryManager.GetFileHistories(newSolutionContainer.DeviceController, newSolutionContainer.ObjectStore)
        .Where(history => history.HistoryTypeEnum == HistoryType.Delete)
        .Select(history => history.OriginalExternalFilePath.Replace($@"{newSolutionContainer.DeviceController.Name}\ExternalFiles\", string.Empty))
        .Select(path => targetFileResolver.ResolveAbsolutePath(path))
        .Select(absoluteFilePath => targetFileResolver.ResolveExternalFilePath(absoluteFilePath).ToLower());
    }

    private void AddUserFilesDeleteActions(IInstallationSession session)
    {
      // Builds one Delete manifest per file. The element type is "config" when the path starts
      // with "Config:\" exactly as written, and "krl" otherwise.
      var elementInfos = filesToDelete
        .Select(fileToDelete => new FileElementInfo(
          new ExternalFileManifest()
          {
            Action = "Delete",
            ActionParameter = fileToDelete,
            ElementType = fileToDelete.StartsWith(ConfigRoot) ? "config" : "krl",
          },
          0,
          fileToDelete))
        .OfType<PackageElementInfo>().ToList();

      // The element infos are handed to the handler together with this action's Children
      // collection, the session and the option logger.
      packageElementActionHandler.AddActionsToChildren(elementInfos, Children, false, false, session, OptionInstallationLogger, true);
    }
  }
}
