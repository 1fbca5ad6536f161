/*
 * Recent folder paths kept as a settable list of strings, with load and save operations.
 */
using System.Collections.Generic;

namespace BelneVel.Controls.FolderPicker
{
    public interface IRecentFolders
    {
        IList<string> Folders { get; set; }

        IList<string> LoadFolders();

        void SaveFolders();
    }
}
