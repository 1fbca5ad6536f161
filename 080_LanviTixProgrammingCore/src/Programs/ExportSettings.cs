using BelneVel.Krl2.Io;

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// Class to save the settings used while exporting.
    /// </summary>
    public class ExportSettings
    {
        /// <summary>
        /// Gets or sets destination path of the <see cref="IKrlFile"/> to be exported.
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// Gets or sets value to indicate extended view should be used.
        /// </summary>
        public bool IsExtendedViewSelected { get; set; }

        /// <summary>
        /// Gets or sets a value to indicate existing file should be overwritten.
        /// </summary>
        public bool ReplaceExistsingFiles { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettings"/> class.
        /// </summary>
        /// <param name="destinationPath">
        /// Directory path on harddisk.
        /// </param>
        /// <param name="isExtendedViewSelected">
        /// Value indicating use of extended or user mode.
        /// </param>
        /// <param name="replaceExistsingFiles">
        /// Value indicating overwritting of existing file.
        /// </param>
        public ExportSettings(string destinationPath, bool isExtendedViewSelected, bool replaceExistsingFiles)
        {
            // The extended-view flag decides whether default programs and system directories are
            // exported as well.
            DestinationPath = destinationPath;
            IsExtendedViewSelected = isExtendedViewSelected;
            ReplaceExistsingFiles = replaceExistsingFiles;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSettings"/> class.
        /// </summary>
        /// <param name="destinationPath">
        /// Directory path on harddisk.
        /// </param>
        /// <param name="replaceExistsingFiles">
        /// Value indicating overwritting of existing file.
        /// </param>
        public ExportSettings(string destinationPath, bool replaceExistsingFiles)
        {
            // This overload leaves IsExtendedViewSelected false, so default programs and system
            // directories are skipped on export.
            DestinationPath = destinationPath;
            ReplaceExistsingFiles = replaceExistsingFiles;
        }
    }
}
