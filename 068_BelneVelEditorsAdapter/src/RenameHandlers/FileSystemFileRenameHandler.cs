/*
 * Renames files held in repositories obtained from an IRepositoryManager, and fills the hooks of
 * FileRenameHandlerBase with message boxes and repository lookups. RenameAllowed adds to the base
 * check two tests: the new path must map to a repository, and no file may already exist there. It
 * warns the user about an existing file unless silent is set. RenameModule renames the file and
 * then, if KrlExtensions reports a module partner, renames that partner to the new name with the
 * partner's own extension. A single-file rename moves the file and then runs the editor-path and
 * content updates.
 */
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;
using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common;
using BelneVel.EditorsAdapter.Common.RenameHandlers;
using BelneVel.EditorsAdapter.Properties;
using System.IO;
using System.Windows;
using BelneVel.Krl2;
using BelneVel.WorkVisualCommonUI;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.EditorsAdapter.RenameHandlers
{
  public class FileSystemFileRenameHandler : FileRenameHandlerBase
  {
    private readonly IRepositoryManager repositoryManager;

    public FileSystemFileRenameHandler(IEditorEnvironment environment, FileSystemFileAccess fileAccess, IRepositoryManager repositoryManager)
      : base(environment, fileAccess)
    {
      this.repositoryManager = repositoryManager;
    }

    protected override bool RenameAllowedOverride(string oldPath, string newPath)
    {
      // Any answer other than No lets the rename go on.
      return LandaliaMessageBox.Show(string.Format(Resources.ChangeExtensionCaption, Path.GetFileName(oldPath)), string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.No;
    }

    public override bool  RenameAllowed(string oldPath, string newPath, bool silent)
    {
      if (!base.RenameAllowed(oldPath, newPath, silent))
      {
        return false;
      }
      // The repository is looked up by the new path, and a null result refuses the rename without
      // showing a message.
      IFileRepository fileRepositoryFrom = repositoryManager.GetRepository(newPath);
      if (fileRepositoryFrom == null)
        return false;

      if (fileRepositoryFrom.FileExists(newPath))
      {
        if (!silent)
        {
          LandaliaMessageBox.Show(string.Format(Resources.FileAllreadyExistsMessage, Path.GetFileName(newPath)), Resources.RenamingFailedCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        return false;
      }

      return true;
    }

    protected override bool ModulePartnerExists(string modulePartnerPath)
    {
      IFileRepository sourceRepository = repositoryManager.GetRepository(modulePartnerPath);
      if (sourceRepository == null)
        return false;
      return sourceRepository.GetFile(modulePartnerPath).Exists;
    }

    protected override void InvalidRenameOverride(string message)
    {
      LandaliaMessageBox.Show(message, Resources.RenamingFailedCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
    }

    protected override bool RenameModule(string path, string newPath)
    {
      if (!RenameSingleFile(path, newPath))
      {
        return false;
      }

      if (KrlExtensions.GetModulePartner(path) == null)
      {
        return true;
      }

      // The partner keeps its own extension: if newPath is b.src and the partner ends in .dat, the
      // partner becomes b.dat.
      string partnerNewPath = Path.ChangeExtension(newPath, Path.GetExtension(KrlExtensions.GetModulePartner(path)));

      return RenameSingleFile(KrlExtensions.GetModulePartner(path), partnerNewPath);
    }

    protected override bool? RenameModuleQuestion()
    {
      var messageBoxResult = LandaliaMessageBox.Show(Resources.ModuleRenameQuestion,
                                       Resources.ModuleRenameHeader, MessageBoxButton.YesNoCancel,
                                       MessageBoxImage.Question);
      // Yes maps to true, No to false, and any other result, such as Cancel, to null.
      return messageBoxResult == MessageBoxResult.Yes
               ? true
               : (messageBoxResult == MessageBoxResult.No ? false : null);
    }

    protected override bool RenameSingleFile(string oldPath, string newPath)
    {
      var file = this.repositoryManager.GetRepository(oldPath).GetFile(oldPath);
      if (file.Exists)
      {
        file.Move(newPath);
        // Both updates run only after the move. Because && short-circuits, content is changed only
        // if the editor path update succeeded, and a failure returns false even though the file
        // has already moved.
        return ChangeEditorFilePath(oldPath, newPath) && ChangeFileContent(oldPath, newPath);
      }

      return false;
    }
  }
}
