/*
 * Contract for renaming a file to a suggested name, with a silent flag.
 */
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.ViewModel
{
  public interface INodeRenameManager
  {
    bool RenameFile(IFile fileToRename, string suggestedName, bool silent);
  }
}
