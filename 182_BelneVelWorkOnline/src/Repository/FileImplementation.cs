using System;
using System.IO;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Represents a project file stored within a repository.
    /// </summary>
	[System.Diagnostics.DebuggerDisplay("RepositoryPath = {RepositoryPath}")] 
    public class FileImplementation : RepositoryItem, IFile
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="FileImplementation"/> class.
		/// </summary>
		/// <param name="repository"> The repository this file belongs to.</param>
		/// <param name="repositoryPath">The file path relative to the project root. </param>
		/// <param name="fullPath">The absolute path of the file in the local file system.</param>
		public FileImplementation(FileSystemRepository repository, string repositoryPath, string fullPath) : 
            base(repository, repositoryPath, fullPath)
		{ }
		#endregion

		#region Implementation of IFile

        /// <summary>
        /// Occurs if the file has been renamed or moved.
        /// </summary>
        public event EventHandler<FileRenamedEventArgs> Renamed
        {
            add
            {
                this.repository.RegisterFileRenamedHandler(this.FullPath, value);
            }
            remove
            {
                // Removal goes through a different registry method than RegisterFileRenamedHandler
                // used above.
                this.repository.UnregisterRenamedHandler(this.FullPath, value);
            }
        }

        /// <summary>
        /// The file is identified by its full path, unlike DirectoryImplementation.Move, which uses
        /// the repository path.
        /// </summary>
        public void Move(String path)
        {
            this.repository.MoveFile(this.FullPath, path);
        }
        #endregion



        #region Implementation of StorageBase


        /// <summary>
        /// Creates a System.Io.Stream object used to read the content of this file.
        /// </summary>
        /// <returns>A stream object used to read from this file.</returns>
        public Stream OpenRead()
        {
            return Repository.OpenRead(this.FullPath);
        }

        /// <summary>
        /// Creates a System.Io.Stream object used to write into this file.
        /// </summary>
        /// <returns>The stream object to write to this file.</returns>
        public Stream OpenWrite()
        {
            return Repository.OpenWrite(this.FullPath);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs if the file has been removed or it isn't in the repository anymore.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> Deleted
        {
            add
            {
                this.repository.RegisterFileDeletedHandler(this.FullPath, value);
            }
            remove
            {
                // Registration and removal both use FullPath; if the item moved in between, the
                // handler is looked up under a different path.
                this.repository.UnregisterFileDeletedEvent(this.FullPath, value);
            }
        }

        /// <summary>
        /// Occurs if the file has been changed on disk.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> Changed
        {
            add
            {
                this.repository.RegisterFileChangedHandler(this.FullPath, value);
            }
            remove
            {
                this.repository.UnregisterFileChangedHandler(this.FullPath, value);
            }
        }
        #endregion

        #region Override of StorageBase



        /// <summary>
        /// Deletes the file from disk.
        /// </summary>
        public override void Delete()
        {
            this.repository.DeleteFile(FullPath);
        }

        /// <summary>
        /// Gets a value indicating whether the file exists.
        /// </summary>
        public override bool Exists
        {
            get
            {
                return this.repository.FileExists(this.FullPath);
            }
        }
        #endregion
    }
}
