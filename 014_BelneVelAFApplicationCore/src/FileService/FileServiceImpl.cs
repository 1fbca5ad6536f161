namespace BelneVel.AFApplicationCore.FileService
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore.Contracts;

    /// <summary>
    /// Lets the user choose files in an open file dialog owned by the main window.
    /// </summary>
    internal class FileServiceImpl : IFileService
    {
        private readonly ISyritiaComponentFramework componentFramework;

        public FileServiceImpl(ISyritiaComponentFramework componentFramework)
        {
            this.componentFramework = componentFramework;
        }

        public IFileServiceResult GetFilesFromUser(string filter)
        {
            return GetFilesFromUser(filter, null);
        }

        /// <summary>
        /// Shows the dialog with the reason as its title. Cancelling gives a result without files.
        /// </summary>
        public IFileServiceResult GetFilesFromUser(string filter, string reason)
        {
            var fileNames = new List<string>();
            using (var dialog = new OpenFileDialog { Filter = filter, Multiselect = true, Title = reason ?? string.Empty })
            {
                IWin32Window owner = this.componentFramework?.GetService<IUIFramework2>()?.UIParent as IWin32Window;
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    fileNames.AddRange(dialog.FileNames);
                }
            }

            return new FileServiceResult(this.componentFramework, fileNames);
        }
    }
}
