/*
 * Renames files kept as archive files in the object store of IAtomsServices, and fills the hooks
 * of FileRenameHandlerBase. Paths are turned into archive file URIs through
 * ExternalFilesUtilities, and NormalizeToUri passes their original string to the base editor-path
 * and content updates. RenameAllowed refuses when the archive file for the new path cannot be
 * resolved or already exists. A single-file rename sets the archive file's name and updates the
 * matching external file's folder path, display name and a cloned manifest. It then clears the
 * current transaction domain's transactions before updating editors and content.
 */
using System.IO;
using System.Windows;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.EditorsAdapter.Common;
using BelneVel.EditorsAdapter.Common.RenameHandlers;
using BelneVel.Editors.Common;
using Syritia.Archive;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.WorkVisualCommonUI;
using BelneVel.Krl2;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.EditorsAdapter.RenameHandlers
{
  public class ObjectStoreFileRenameHandler : FileRenameHandlerBase
  {
    private readonly IAtomsServices atomsServices;

    public ObjectStoreFileRenameHandler(IEditorEnvironment environment, IFileAccess objectStoreFileAccess, IAtomsServices atomsServices)
      : base(environment, objectStoreFileAccess)
    {
      this.atomsServices = atomsServices;
    }

    public override bool RenameAllowed(string oldPath, string newPath, bool silent)
    {
      if (!base.RenameAllowed(oldPath, newPath, silent))
      {
        return false;
      }

      // A null archive file means the new path could not be resolved in the object store, so the
      // rename is refused without a message.
      var archiveFile = ExternalFilesUtilities.GetArchiveFile(ExternalFilesUtilities.CreateArchiveFileUri(newPath), atomsServices.ObjectStore);
      if (archiveFile == null)
      {
        return false;
      }

      if (archiveFile.Exists)
      {
        if (!silent)
        {
          LandaliaMessageBox.Show(string.Format(Resources.FileAllreadyExistsMessage, Path.GetFileName(newPath)), Resources.RenamingFailedCaption);
        }

        return false;
      }
      
      return true;
    }
    protected override bool ChangeEditorFilePath(string oldPath, string newPath)
    {
      // Both paths are normalized to archive URI strings before the base implementation runs;
      // ChangeFileContent below does the same.
      return base.ChangeEditorFilePath(NormalizeToUri(oldPath), NormalizeToUri(newPath));
    }

    protected override bool ChangeFileContent(string oldPath, string newPath)
    {
      return base.ChangeFileContent(NormalizeToUri(oldPath), NormalizeToUri(newPath));
    }

    protected override bool ModulePartnerExists(string modulePartnerPath)
    {
      var partnerArchiveFile = ExternalFilesUtilities.GetArchiveFile(ExternalFilesUtilities.CreateArchiveFileUri(NormalizeToUri(modulePartnerPath)), atomsServices.ObjectStore);
      return partnerArchiveFile != null && partnerArchiveFile.Exists;
    }

    protected override void InvalidRenameOverride(string message)
    {
      LandaliaMessageBox.Show(message, Resources.RenamingFailedCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
    }

    protected override bool RenameAllowedOverride(string oldPath, string newPath)
    {
      return LandaliaMessageBox.Show(string.Format(Resources.ChangeExtensionCaption, Path.GetFileName(oldPath)), string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question)
        != MessageBoxResult.No;
    }

    protected override bool RenameModule(string path, string newPath)
    {
      // The first rename gets normalized paths, but the partner rename below passes raw paths;
      // RenameSingleFile builds the archive URI from its path itself.
      if (!RenameSingleFile(NormalizeToUri(path), NormalizeToUri(newPath)))
      {
        return false;
      }

      if (KrlExtensions.GetModulePartner(path) == null)
      {
        return true;
      }

      // Example: if newPath is b.src and the partner ends in .dat, the partner is renamed to
      // b.dat.
      string partnerNewPath = Path.ChangeExtension(newPath, Path.GetExtension(KrlExtensions.GetModulePartner(path)));

      return RenameSingleFile(KrlExtensions.GetModulePartner(path), partnerNewPath);
    }

    protected override bool? RenameModuleQuestion()
    {
      var messageBoxResult = LandaliaMessageBox.Show(Resources.ModuleRenameQuestion,
                                       Resources.ModuleRenameHeader, MessageBoxButton.YesNoCancel,
                                       MessageBoxImage.Question);
      // Yes gives true, No gives false, and anything else gives null.
      return messageBoxResult == MessageBoxResult.Yes
               ? true
               : (messageBoxResult == MessageBoxResult.No ? false : null);
    }

    protected override bool RenameSingleFile(string path, string newPath)
    {
      // Only the file name of newPath is used, so any folder part of newPath has no effect on the
      // archive file.
      var name = Path.GetFileName(newPath);
      var externalFileUri = ExternalFilesUtilities.CreateArchiveFileUri(path);
      var archiveFile = ExternalFilesUtilities.GetArchiveFile(externalFileUri, atomsServices.ObjectStore);
      if (archiveFile == null || !archiveFile.Exists)
        return false;
      archiveFile.Name = name;

      var editorIImage = ExternalFilesUtilities.GetExternalFile(atomsServices, externalFileUri);
      editorIImage.ArchiveFolderPath = archiveFile.FullName;
      editorIImage.DisplayName = name;
      // The manifest is cloned, edited and assigned back, not changed in place. ActionParameter
      // keeps its directory and takes the new name, so dir\a.src becomes dir\b.src.
      ExternalFileManifest newManifest = (ExternalFileManifest) editorIImage.Manifest.Clone();
      newManifest.ActionParameter = Path.Combine(Path.GetDirectoryName(newManifest.ActionParameter), name);
      
      editorIImage.Manifest = newManifest;

      atomsServices.ObjectStore.CurrentTransactionDomain.ClearTransactions();
      return ChangeEditorFilePath(path, newPath) && ChangeFileContent(path, newPath);
    }

    private string NormalizeToUri(string path)
    {
      return ExternalFilesUtilities.CreateArchiveFileUri(path).OriginalString;
    }
  }
}
