/*
 * Supplies the current user's temporary folder, from Path.GetTempPath, as the result-file path.
 */
using System.IO;

namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
    public class TempPathStrategy : IResultWriterStrategy
    {
        public string SubFolderName { get; set; }

        public string GetPath()
        {
            return Path.GetTempPath();
        }
    }
}
