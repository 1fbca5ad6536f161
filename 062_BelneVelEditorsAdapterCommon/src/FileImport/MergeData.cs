namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System.IO;

    using JetBrains.Annotations;

    using BelneVel.Editors.Common.Contracts;
    using BelneVel.EditorsAdapter.Common.Properties;

    /// <inheritdoc />
    /// <summary>
    /// Object for providing data for merging.
    /// </summary>
    public class MergeData : IMergeData
    {
        private readonly IFileAccess fileAccess;

        public MergeData([NotNull] IFileAccess fileAccess)
        {
            // The null check runs at runtime because NotNull is only an analyzer annotation and is
            // not enforced.
            if (fileAccess == null)
            {
                throw new System.ArgumentNullException(nameof(fileAccess));
            }

            this.fileAccess = fileAccess;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the UTF-8 coded destination (base) content.
        /// </summary>
        public string DestinationContent
        {
            get
            {
                // The file is checked and read again on every access, so the content reflects the
                // disk at the moment it is read.
                if (!this.fileAccess.FileExists(this.DestinationPath))
                {
                    // The message names the file by its title, and the exception carries the path.
                    throw new FileNotFoundException(string.Format(Resources.DestinationFileNotFound, this.DestinationTitle), this.DestinationPath);
                }

                return this.fileAccess.GetText(this.DestinationPath);
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the destination (base) path.
        /// </summary>
        public string DestinationPath { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the destination (base) title.
        /// </summary>
        public string DestinationTitle { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the source (mine) title.
        /// </summary>
        public string SourceTitle { get; set; }

        /// <inheritdoc />
        /// <summary>
        /// Gets the UTF-8 coded source (mine) content.
        /// </summary>
        public string SourceContent
        {
            get
            {
                if (!this.fileAccess.FileExists(this.SourcePath))
                {
                    throw new FileNotFoundException(string.Format(Resources.SourceFileNotFound, this.SourceTitle), this.SourcePath);
                }

                return this.fileAccess.GetText(this.SourcePath);
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the source (mine) path.
        /// </summary>
        public string SourcePath { get; set; }
    }
}
