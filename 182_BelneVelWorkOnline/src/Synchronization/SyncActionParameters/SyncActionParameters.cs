/*
 * Defines the parameter objects that tell each sync action which path to read and which to write.
 * Upload variants read a modification's CurrentPath and write its OriginalPath. Downloads with a
 * modification read OriginalPath and write CurrentPath. A download built from a bare source path
 * has no modification until AddFilePreparation assigns one, so until then it falls back to the
 * stored path, parent directory and checksum. The generic variants hand both paths to
 * caller-supplied delegates.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Synchronization.SyncActions;
using System;
using System.IO;

namespace BelneVel.WorkOnline.Synchronization.SyncActionParameters
{
    /// <summary>
    /// Directory parameters whose paths come from delegates. Each read of SourcePath or
    /// DestinationPath invokes its delegate again on the current modification, so later changes to
    /// the modification show up in later reads.
    /// </summary>
    public class GenericDirectoryModificationParameters : DirectoryModificationParameters
    {
        private readonly Func<DirectoryModification, string> getDestinationPath;
        private readonly Func<DirectoryModification, string> getSourcePath;

        public GenericDirectoryModificationParameters([NotNull] DirectoryModification modification,
            [NotNull] Func<DirectoryModification, string> getSourcePath,
            [NotNull] Func<DirectoryModification, string> getDestinationPath)
            : base(modification)
        {
            // The base constructor has already stored the modification when these checks run; a
            // null still ends construction here with an exception.
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }

            if (getSourcePath == null)
            {
                throw new ArgumentNullException("getSourcePath");
            }

            if (getDestinationPath == null)
            {
                throw new ArgumentNullException("getDestinationPath");
            }

            this.getSourcePath = getSourcePath;
            this.getDestinationPath = getDestinationPath;
        }

        public override string DestinationPath
        {
            get { return this.getDestinationPath.Invoke(this.Modification); }
        }

        public override string SourcePath
        {
            get { return this.getSourcePath.Invoke(this.Modification); }
        }
    }

    /// <summary>
    /// File counterpart of GenericDirectoryModificationParameters; each path read invokes the
    /// matching delegate on the current Modification.
    /// </summary>
    public class GenericFileModificationParameters : FileModificationParameters
    {
        private readonly Func<FileModification, string> getDestinationPath;
        private readonly Func<FileModification, string> getSourcePath;


        public GenericFileModificationParameters(FileModification modification,
            [NotNull] Func<FileModification, string> getSourcePath,
            [NotNull] Func<FileModification, string> getDestinationPath)
            : base(modification)
        {
            this.getSourcePath = getSourcePath;
            this.getDestinationPath = getDestinationPath;
        }

        public override string DestinationPath
        {
            get { return this.getDestinationPath.Invoke(this.Modification); }
        }

        public override string SourcePath
        {
            get { return this.getSourcePath.Invoke(this.Modification); }
        }
    }

    /// <summary>
    /// Parameters for copying a file from source to destination in one of two modes: with an
    /// existing FileModification, or with only a source path, expected checksum and parent
    /// directory while the modification is still to be created.
    /// </summary>
    public class DownloadFileParameters : FileModificationParameters
    {
        private readonly string sourcePath;

        public DownloadFileParameters(FileModification modification)
            : base(modification)
        {
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }

            this.Modification = modification;
        }

        public DownloadFileParameters([NotNull] string source, [NotNull] string targetChecksum,
            [NotNull] DirectoryModification parentDirectory)
            : base(null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (targetChecksum == null)
            {
                throw new ArgumentNullException("targetChecksum");
            }

            if (parentDirectory == null)
            {
                throw new ArgumentNullException("parentDirectory");
            }

            this.sourcePath = source;
            // Goes through TargetChecksum's private setter, which stores the value in Checksum.
            this.TargetChecksum = targetChecksum;
            this.ParentDirectory = parentDirectory;
        }

        public DirectoryModification ParentDirectory { get; protected set; }

        public string Checksum { get; protected set; }

        public override string DestinationPath
        {
            get
            {
                // Without a modification, the destination is the parent's CurrentPath joined by
                // KnownMirrors.Combine with the file name of the source path. For a source path
                // ending in foo.src, the appended segment is foo.src.
                if (this.Modification == null)
                {
                    return KnownMirrors.Combine(this.ParentDirectory.CurrentPath,
                        Path.GetFileName(this.sourcePath));
                }

                return this.Modification.CurrentPath;
            }
        }

        public override string SourcePath
        {
            get
            {
                if (this.Modification == null)
                {
                    return this.sourcePath;
                }

                return this.Modification.OriginalPath;
            }
        }

        /// <summary>
        /// Once a modification exists, the expected checksum is its OriginalChecksum rather than
        /// the value given to the constructor.
        /// </summary>
        public virtual string TargetChecksum
        {
            get
            {
                if (this.Modification == null)
                {
                    // special case: modification isn't created until the sync action runs
                    return this.Checksum;
                }

                return this.Modification.OriginalChecksum;
            }

            private set
            {
                this.Checksum = value;
            }
        }
    }

    /// <summary>
    /// Base for directory parameters; Modification can only be set through this constructor.
    /// </summary>
    public abstract class DirectoryModificationParameters : ISyncActionParameters
    {
        protected DirectoryModificationParameters(DirectoryModification modification)
        {
            this.Modification = modification;
        }

        public DirectoryModification Modification { get; private set; }

        public abstract string SourcePath { get; }

        public abstract string DestinationPath { get; }
    }

    /// <summary>
    /// Directory counterpart of DownloadFileParameters, with the same fallback to sourcePath and
    /// ParentDirectory while Modification is null.
    /// </summary>
    public class DownloadDirectoryParameters : DirectoryModificationParameters
    {
        private readonly string sourcePath;

        public DownloadDirectoryParameters(DirectoryModification modification)
            : base(modification)
        {
        }

        public DownloadDirectoryParameters(string sourcePath, DirectoryModification parentDirectory)
            : base(null)
        {
            this.ParentDirectory = parentDirectory;
            this.sourcePath = sourcePath;
        }

        public override string DestinationPath
        {
            get
            {
                if (this.Modification == null)
                {
                    return KnownMirrors.Combine(this.ParentDirectory.CurrentPath,
                        Path.GetFileName(this.sourcePath));
                }

                return this.Modification.CurrentPath;
            }
        }

        public DirectoryModification ParentDirectory { get; set; }

        public override string SourcePath
        {
            get
            {
                if (this.Modification == null)
                {
                    return this.sourcePath;
                }

                return this.Modification.OriginalPath;
            }
        }
    }

    /// <summary>
    /// Base for file parameters. The internal setter on Modification lets code in this assembly
    /// attach a modification after construction.
    /// </summary>
    public abstract class FileModificationParameters : ISyncActionParameters
    {
        protected FileModificationParameters(FileModification modification)
        {
            this.Modification = modification;
        }

        public FileModification Modification { get; internal set; }

        public abstract string SourcePath { get; }

        public abstract string DestinationPath { get; }
    }

    /// <summary>
    /// Reads a directory from its CurrentPath and writes it to its OriginalPath.
    /// MoveDirectorySyncAction reads this pair as the new and the old location on the destination.
    /// </summary>
    public class UploadDirectoryParameters : DirectoryModificationParameters
    {
        public UploadDirectoryParameters([NotNull] DirectoryModification modification)
            : base(modification)
        {
            if (modification == null)
            {
                throw new ArgumentNullException("modification");
            }
        }

        public override string DestinationPath
        {
            get { return this.Modification.OriginalPath; }
        }

        public override string SourcePath
        {
            get { return this.Modification.CurrentPath; }
        }
    }

    /// <summary>
    /// Reads a file from CurrentPath and writes it to OriginalPath. The move and rename actions use
    /// the same pair as the new and the old path.
    /// </summary>
    public class UploadFileParameters : FileModificationParameters
    {
        public UploadFileParameters(FileModification modification)
            : base(modification)
        {
        }

        public override string SourcePath
        {
            get { return this.Modification.CurrentPath; }
        }

        public override string DestinationPath
        {
            get { return this.Modification.OriginalPath; }
        }
    }
}
