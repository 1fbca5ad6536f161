namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views
{
    using System.Collections.ObjectModel;
    using System.Windows.Media;

    /// <summary>
    /// used for creating a tree view with expandable project paths
    /// each instance represents one expandable project path
    /// </summary>
    public class FileStructure
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileStructure"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file or folder.</param>
        public FileStructure(string fileName)
        {
            // A null file name throws at the Contains check below.
            this.FileName = fileName;
            this.BorderColor = new SolidColorBrush { Color = Colors.White };

            // Any name containing "Project", with that exact case, gets the file icon. Every other
            // name gets the folder icon.
            if (this.FileName.Contains("Project"))
            {
                this.DisplayedImage = "pack://application:,,,/BelneVel.Inspection;component/Resources/FileIcon.png";
            }
            else
            {
                this.DisplayedImage = "pack://application:,,,/BelneVel.Inspection;component/Resources/FolderIcon.png";
            }
        }

        /// <summary>
        /// Gets the color of the border of the selected project path.
        /// </summary>
        public SolidColorBrush BorderColor
        {
            get;
        }

        /// <summary>
        /// Gets or sets the displayed image.
        /// </summary>
        public string DisplayedImage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sub files.
        /// </summary>
        public ObservableCollection<FileStructure> SubFiles
        {
            get;
            set;
        }
    }
}
