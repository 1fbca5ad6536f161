/*
 * Routes rename requests to one of two handlers, one for the object store and one for the file
 * system, and picks the handler for each path through a DataSourceSwitch. Initialize must be
 * called before any rename. It initializes both handlers and subscribes to module rename requests
 * raised by editors. Each such request is carried out, and its outcome is written back into the
 * event args.
 */
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl.Events;
using BelneVel.EditorsAdapter.Common;
using BelneVel.EditorsAdapter.Common.Documents;

namespace BelneVel.EditorsAdapter.RenameHandlers
{
  public class CombinedFileRenameHandler : IFileHandlingServices
  {
    private readonly DataSourceSwitch<IFileHandlingServices> sourceSwitch;

    public CombinedFileRenameHandler(FileSystemFileRenameHandler fileSystemFileRenameHandler, ObjectStoreFileRenameHandler objectStoreFileRenameHandler)
    {
      // Argument order matters to the switch: the object store handler goes first and the file
      // system handler second.
      sourceSwitch = new DataSourceSwitch<IFileHandlingServices>(objectStoreFileRenameHandler, fileSystemFileRenameHandler);
    }

    public void Initialize()
    {
      sourceSwitch.ObjectStoreVariant.Initialize();
      sourceSwitch.FileSystemVariant.Initialize();
      EditorEvents.GetEvent<RenameModuleRequestEvent>().Subscribe(OnModuleRenameRequest, false);
    }

    public bool Rename(string path, string newPath, RenameMode mode)
    {
      var handler = sourceSwitch.GetHandler(path);
      return handler.Rename(path, newPath, mode);
    }

    public bool RenameAllowed(string oldPath, string newPath, bool silent)
    {
      var handler = sourceSwitch.GetHandler(oldPath);
      return handler.RenameAllowed(oldPath, newPath, silent);
    }

    private void OnModuleRenameRequest(RenameModuleEventArgs args)
    {
      var handler = this.sourceSwitch.GetHandler(args.Path);
      // Editor-raised renames always use RenameAndKeepReferences, and the result is handed back
      // through RenameSuccessfull.
      args.RenameSuccessfull = handler.Rename(args.Path, args.NewPath, RenameMode.RenameAndKeepReferences);
    }
  }
}
