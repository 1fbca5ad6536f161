using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Represents a directory containing project files.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("RepositoryPath = {RepositoryPath}")]
    public class DirectoryImplementation : RepositoryItem, IDirectory
	{
		#region Construction

		/// <summary>
		/// Creates a new instance of the <see cref="DirectoryImplementation"/> class.
		/// </summary>
		/// <param name="repository">
		/// The repository this directory belongs to.
		/// </param>
		/// <param name="fullPath">
		/// The absolute path of the represented directory in the local file system.
		/// </param>
		/// <param name="repositoryPath">
		/// The path of the represented directory relative to the project.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="repository"/> is a null reference.
		/// </exception>
		public DirectoryImplementation(FileSystemRepository repository, string fullPath, string repositoryPath)
            : base(repository, repositoryPath, fullPath)
		{ 
            // The null check runs only after the base constructor has run with a null repository.
            if(repository == null)
            {
                throw new ArgumentNullException("repository", "The DirectoryImplementation does not work without a repository. So it can't be null");
            }
           
		}

		#endregion

		#region Events

        /// <summary>
        /// Occurs after this directory has been removed or renamed, i.e. it is not in the repository anymore.
        /// </summary>
        public event EventHandler<DirectoryChangedEventArgs> Deleted
        {
            // Handlers are stored by the repository under the full path, not on this instance, so
            // they belong to the path.
            add
            {
                this.repository.RegisterDirectoryDeletedHandler(this.FullPath, value);
            }
            remove
            {
                this.repository.UnregisterDirectoryDeletedHandler(this.FullPath, value);
            }
        }

        /// <summary>
        /// Occurs if the directory has been renamed or moved.
        /// </summary>
        public event EventHandler<DirectoryRenamedEventArgs> Renamed
        {
            add
            {
                this.repository.RegisterDirectoryRenamedHandler(FullPath, value);
            }
            remove
            {
                this.repository.UnregisterDirectoryRenamedHandler(FullPath, value);
            }
        }

        /// <summary>
        /// Occurs if a new file has been added to the directory.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileAdded
        {
            add
            {
                this.repository.RegisterFileAddedHandler(this.FullPath, value);
            }
            remove
            {
                this.repository.UnregisterFileAddedHandler(this.FullPath, value);
            }
        }

        /// <summary>
        /// Occurs if a new directory has been added to the directory.
        /// </summary>
        public event EventHandler<DirectoryChangedEventArgs> DirectoryAdded
        {
            add
            {
                this.repository.RegisterDirectoryAddedHandler(this.FullPath, value);
            }
            remove
            {
                this.repository.UnregisterDirectoryAddedHandler(this.FullPath, value);
            }
        }

		#endregion

        #region Implementation of IDirectory
        /// <summary>
        /// Returns all the files that are stored within this directory.
        /// </summary>
        /// <returns>A collection of the files in this directory.</returns>
        public IEnumerable<IFile> GetFiles()
        {
            return this.repository.GetFiles(this.RepositoryPath, false);
        }

        /// <summary>
        /// Returns all the directories that are stored within this directory.
        /// </summary>
        /// <returns>A collection of directories in this directory.</returns>
        public IEnumerable<IDirectory> GetDirectories()
        {
            return this.repository.GetDirectories(this.RepositoryPath);
        }

        public void Move(String path)
        {
            // The source is passed as a repository path, while FileImplementation.Move passes a
            // full path.
            this.repository.MoveDirectory(this.RepositoryPath, path);
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether the directory represented by this instance is empty or
        /// not.
        /// </summary>
        public bool IsEmpty()
        {
            if(Exists == false)
            {
                throw new DirectoryNotFoundException(String.Format("The directory {0} was not found", FullPath));
            }

            // Any failure of the emptiness check is passed on to the caller.
            return this.repository.IsDirectoryEmpty(this);
        }

        /// <summary>
        /// Gets a value indicating whether the directory represented by this instance exists on the
        /// local file system.
        /// </summary>
        public override bool Exists
        {
            get
            {
                return this.repository.DirectoryExists(this.FullPath);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the directory represented by this instance is accessible
        /// or not.
        /// </summary>
        public bool IsAccessible
        {
            get
            {
                return this.repository.IsDirectoryAccessible(FullPath);
            }
        }

        #region Methods

        /// <summary>
        /// Deletes the whole subtree of this directory.
        /// </summary>
        public override void Delete()
        {
            this.repository.DeleteDirectory(this.FullPath);
        }

        #endregion
    }
}
