namespace BelneVel.EditorsAdapter.Common
{
    using System;
    using System.IO.Packaging;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;

    /// <summary>
    /// Describes one added, deleted or renamed controller file; for add and delete, OldName and
    /// NewName both hold the display name.
    /// </summary>
    public class FileChangedEventArgs:EventArgs
    {
        public FileChangedEventArgs(IExternalFile file, FileChangeType type, string oldName = null, string newName = null)
        {
            this.ChangedFile = file;
            this.ChangeType = type;
            this.OldName = oldName;
            this.NewName = newName;
        }

        /// <summary>
        /// Gets indicattor which type of change occured.
        /// </summary>
        public FileChangeType ChangeType { get; private set; }

        /// <summary>
        /// Gets the <see cref="IExternalFile"/> which has been changed.
        /// </summary>
        public IExternalFile ChangedFile { get; private set; }

        /// <summary>
        /// Gets the new name of the <see cref="ChangedFile"/>.
        /// </summary>
        public string NewName { get; private set; }

        /// <summary>
        /// Gets the new <see cref="Uri"/> of the <see cref="ChangedFile"/>.
        /// </summary>
        public Uri NewUri
        {
            get
            {
                // An empty path gives an empty relative Uri instead of an exception.
                if (!string.IsNullOrEmpty(ChangedFile.ArchiveFolderPath))
                {
                    return ExternalFilesUtilities.CreateArchiveFileUri(ChangedFile.ArchiveFolderPath);
                }
                else
                {
                    return new Uri(string.Empty, UriKind.RelativeOrAbsolute);
                }
            }
        }

        /// <summary>
        /// Gets the old name of the <see cref="ChangedFile"/>.
        /// </summary>
        public string OldName { get; private set; }

        /// <summary>
        /// Gets the old <see cref="Uri"/> of the <see cref="ChangedFile"/>.
        /// </summary>
        public Uri OldUri
        {
            get
            {
                // Built from the file's current folder plus OldName, so it assumes a rename
                // changes only the name and not the folder.
                return ExternalFilesUtilities.CreateArchiveFileUri(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.ChangedFile.ArchiveFolderPath), this.OldName));
            }
        }
    }
}
