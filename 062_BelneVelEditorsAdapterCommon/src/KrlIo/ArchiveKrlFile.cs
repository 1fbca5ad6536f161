using System.IO;

using Syritia.Archive;

using BelneVel.Krl2.Io.Base;

namespace BelneVel.EditorsAdapter.Common.KrlIo
{
    /// <summary>
    /// Represents an <see cref="ArchiveKrlFile"/>
    /// </summary>
    internal class ArchiveKrlFile : KrlFileBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of a <see cref="ArchiveKrlFile"/>
        /// </summary>
        /// <param name="parent">The parent <see cref="ArchiveKrlDirectory"/>.</param>
        /// <param name="archiveFile">The underlying <see cref="IArchiveFile"/>.</param>
        public ArchiveKrlFile(ArchiveKrlDirectory parent, IArchiveFile archiveFile)
            : base(parent.FileSystem, parent, archiveFile.Name)
        {
            // The typed parent is kept alongside the base parent so archive-specific code can
            // reach the directory without casting.
            InternalParent = parent;
            ArchiveFile = archiveFile;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The internal parent directory
        /// </summary>
        public ArchiveKrlDirectory InternalParent { get; private set; }

        /// <summary>
        /// The <see cref="IArchiveFile"/>
        /// </summary>
        public IArchiveFile ArchiveFile { get; internal set; }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override Stream OpenRead()
        {
            // Each call opens a new stream on the archived entry; the caller owns it and must
            // dispose it.
            return ArchiveFile.OpenRead();
        }

        /// <inheritdoc />
        public override Stream OpenWrite()
        {
            return ArchiveFile.OpenWrite();
        }

        #endregion

        /// <summary>
        /// Event call handler for moved archive files.
        /// </summary>
        /// <param name="parent">The new parent <see cref="ArchiveKrlDirectory"/>.</param>
        /// <param name="archiveFile">The new <see cref="ArchiveFile"/> instance.</param>
        internal void OnMoved(ArchiveKrlDirectory parent, IArchiveFile archiveFile)
        {
            // The entry reference is replaced before Update so that any stream opened after the
            // move goes to the relocated entry rather than the old one.
            ArchiveFile = archiveFile;
            Update(parent, archiveFile.Name);
            // The typed parent is set after Update so both parent references end up pointing at
            // the new folder.
            InternalParent = parent;
        }
    }
}
