using System.IO;

using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for adding an external file to an <see cref="ExternalFileAware"/> instance.
    /// </summary>
    public interface IAddExternalFileCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the archive.
        /// </summary>
        /// <value>
        /// The archive.
        /// </value>
        string ArchiveFolderPath { get; set; }

        /// <summary>
        /// Gets or sets the source path.
        /// </summary>
        /// <value>
        /// The source path.
        /// </value>
        string SourcePath { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the manifest.
        /// </summary>
        /// <value>
        /// The manifest.
        /// </value>
        ExternalFileManifest Manifest { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite existing file].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [overwrite existing file]; otherwise, <c>false</c>.
        /// </value>
        bool OverwriteExisting { get; set; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        IDomainObject Parent { get; set; }

        /// <summary>
        /// Gets or sets the archive file info.
        /// </summary>
        /// <value>
        /// The archive file info.
        /// </value>
        IArchiveFile ArchiveFileInfo { get; set; }

        /// <summary>
        /// Gets the file.
        /// </summary>
        /// <value>
        /// The file.
        /// </value>
        IExternalFile CreatedFile { get; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        /// <param name="archiveFolderPath">The archive folder.</param>
        void Execute(IDomainObject parent, ExternalFileManifest manifest, string source, string archiveFolderPath);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        /// <param name="archiveFolderPath">The archive folder.</param>
        void Execute(IDomainObject parent, ExternalFileManifest manifest, FileInfo source, string archiveFolderPath);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        /// <param name="archiveFolderPath">The archive folder.</param>
        void Execute(IDomainObject parent, ExternalFileManifest manifest, IArchiveFile source, string archiveFolderPath);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        void Execute(IDomainObject parent, ExternalFileManifest manifest, IArchiveFile source);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="manifest">The manifest.</param>
        /// <param name="source">The source.</param>
        /// <param name="archiveFolderPath">The archive folder.</param>
        void Execute(IDomainObject parent, ExternalFileManifest manifest, IExternalFile source, string archiveFolderPath);
    }
}
