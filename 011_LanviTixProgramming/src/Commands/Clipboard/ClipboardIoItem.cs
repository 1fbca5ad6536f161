namespace LanviTix.Programming.Commands.Clipboard
{
    /// <summary>
    /// One file or directory on the clipboard: its local path, the program item it came from (if it
    /// came from a cell) and whether it was cut (a paste then moves it).
    /// </summary>
    public class ClipboardIoItem
    {
        public ClipboardIoItem(string localPath, object simItem, bool isDirectory, bool isCutOut)
        {
            LocalPath = localPath;
            SimItem = simItem;
            IsDirectory = isDirectory;
            IsCutOut = isCutOut;
        }

        public string LocalPath { get; }

        /// <summary>The KRL file or directory of the cell the item was copied from, or null.</summary>
        public object SimItem { get; }

        public bool IsDirectory { get; }

        public bool IsCutOut { get; }
    }
}
