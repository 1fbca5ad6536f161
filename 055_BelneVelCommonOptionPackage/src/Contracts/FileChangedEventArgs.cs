/*
 * Event data for a file change: the change type, optional old and new paths and URIs, and the file
 * that changed. The two file-specific constructors chain to the general one, which sets the type,
 * paths and URIs. Each then sets only its own file property, so at most one of ChangedExternalFile
 * and ChangedOptionPackageFile is non-null. Both stay null when the general constructor is called
 * directly.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System;
    using Atoms.Device;

    public class FileChangedEventArgs : EventArgs
    {
        public FileChangedEventArgs(IExternalFile changedExternalFile, FileChangeType fileChangeType, string oldFullPath = null, string newFullPath = null, Uri oldUri = null, Uri newUri = null) 
            : this(fileChangeType, oldFullPath, newFullPath, oldUri, newUri)
        {
            ChangedExternalFile = changedExternalFile;
            FileChangeType = fileChangeType;
        }

        public FileChangedEventArgs(IOptionPackageFile changedOptionPackageFile, FileChangeType fileChangeType, string oldFullPath = null, string newFullPath = null, Uri oldUri = null, Uri newUri = null)
            : this(fileChangeType, oldFullPath, newFullPath, oldUri, newUri)
        {
            ChangedOptionPackageFile = changedOptionPackageFile;
        }

        /// <summary>
        /// Any path or URI the caller omits stays null, so handlers must check these values before
        /// using them.
        /// </summary>
        public FileChangedEventArgs(FileChangeType fileChangeType, string oldFullPath = null, string newFullPath = null, Uri oldUri = null, Uri newUri = null)
        {
            FileChangeType = fileChangeType;
            OldFullPath = oldFullPath;
            NewFullPath = newFullPath;
            OldUri = oldUri;
            NewUri = newUri;
        }

        public IExternalFile ChangedExternalFile { get; private set; }

        public IOptionPackageFile ChangedOptionPackageFile { get; private set; }

        /// <summary>
        /// Gets the type of the file change.
        /// </summary>
        /// <value>
        /// The type of the file change.
        /// </value>
        public FileChangeType FileChangeType { get; private set; }

        public string NewFullPath { get; private set; }

        public Uri NewUri { get; private set; }

        public string OldFullPath { get; private set; }

        public Uri OldUri { get; private set; }
    }
}
