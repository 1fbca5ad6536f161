/*
 * Base for items of a FileSystemRepository, holding the item's full path, its repository path and
 * the owning repository. Subclasses say whether the item exists and how to delete it, and
 * disposing drops the repository reference.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    [DebuggerDisplay("RepositoryPath = {RepositoryPath}")]
    public abstract class RepositoryItem : IRepositoryItem, IDisposable
    {
        public abstract bool Exists { get; }

        protected FileSystemRepository repository;

        public abstract void Delete();

        protected RepositoryItem(FileSystemRepository repository, string repositoryPath, string fullPath)
        {
            this.repository = repository;
            RepositoryPath = repositoryPath;
            FullPath = fullPath;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string FullPath { get; protected internal set; }
        public string Name
        {
            // Derived from FullPath with Path.GetFileName; for example, c:\repo\docs\a.txt gives
            // a.txt.
            get { return Path.GetFileName(FullPath); }
        }
        public string RepositoryPath { get; protected internal set; }
        public IFileRepository Repository
        {
            get { return repository; }
        }

        private bool disposed;

        /// <summary>
        /// The disposed flag means the repository reference is cleared at most once. After
        /// Dispose(true), the Repository property returns null, while Dispose(false) only sets the
        /// flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Get rid of managed resources		
                    repository = null;
                }
            }
            disposed = true;
        }
    }
}
