/*
 * Wraps an IArchive so callers can browse its contents and copy or export them, while calls that
 * would change, open, close or rebind the archive throw NotSupportedException. Queries are
 * forwarded to the wrapped archive. Each file or folder it hands out is put in a new
 * ReadOnlyArchiveFile or ReadOnlyArchiveFolder, so the same guard carries down the tree. Name,
 * attribute and statistic members come from the ReadOnlyArchiveObject base, which is given the
 * same archive.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Syritia.Archive;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    /// <summary>
    /// Internal use only!
    /// Represents  a read only Archive, that ensures that the underlying archive will not be modified.
    /// </summary>
    public class ReadOnlyArchive : ReadOnlyArchiveObject, IReadOnlyArchive
    {
        /// <summary>
        /// The wrapped archive. The base class holds its own reference to the same object for the
        /// shared archive-object members.
        /// </summary>
        private readonly IArchive archive;

        /// <summary>
        /// Only the reference is stored and nothing is copied, so changes made to the archive
        /// through other references show up here.
        /// </summary>
        public ReadOnlyArchive(IArchive archive)
            : base(archive)
        {
            this.archive = archive;
        }

        public event CancelEventHandler Recover;
        public event EventHandler Reload;
        public event EventHandler StateChanged;

        public bool FileExists(string path)
        {
            return archive.FileExists(path);
        }

        public bool FolderExists(string path)
        {
            return archive.FolderExists(path);
        }

        public IArchiveFile GetFile(string path)
        {
            // Each call returns a fresh wrapper, so two calls for the same path give distinct
            // objects even when the wrapped archive returns the same file.
            return new ReadOnlyArchiveFile(archive.GetFile(path));
        }

        public IArchiveFolder GetFolder(string path)
        {
            return new ReadOnlyArchiveFolder(archive.GetFolder(path));
        }

        public IArchiveFolder[] GetFolders(string filter)
        {
            // Casting to the interface before ToArray makes the result a true IArchiveFolder[].
            // Without the cast the array would be typed ReadOnlyArchiveFolder[], and storing any
            // other IArchiveFolder in it would throw ArrayTypeMismatchException. The same holds in
            // GetFiles.
            return archive.GetFolders(filter)
                .Select(f => new ReadOnlyArchiveFolder(f))
                .Cast<IArchiveFolder>()
                .ToArray();
        }

        public IArchiveFile[] GetFiles(string filter)
        {
            return archive.GetFiles(filter)
                .Select(f => new ReadOnlyArchiveFile(f))
                .Cast<IArchiveFile>()
                .ToArray();
        }

        public IArchiveFile CreateFile(string path)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public IArchiveFolder CreateFolder(string path)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Copy(IArchiveFolder destination, bool overwrite)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public System.Collections.Generic.IList<IArchiveFile> Files
        {
            get
            {
                // A new list of new wrappers is built on every get. Adding to or removing from the
                // returned list leaves the archive untouched, and each access costs one wrapper
                // per entry.
                return archive.Files.Select(f => new ReadOnlyArchiveFile(f))
                    .Cast<IArchiveFile>()
                    .ToList();
            }
        }

        public System.Collections.Generic.IList<IArchiveFolder> Folders
        {
            get
            {   
                return archive.Folders.Select(f => new ReadOnlyArchiveFolder(f))
                    .Cast<IArchiveFolder>()
                    .ToList();
            }
        }

        public void Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
        {
            // Copying the archive out to a directory on disk is forwarded, since it writes outside
            // the archive; readOnly and overwrite pass through unchanged.
            archive.Copy(dir, readOnly, overwrite);
        }

        public IArchiveFolder Add(DirectoryInfo dir)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public IArchiveFile Add(FileInfo file)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Dispose()
        {
            // Disposing the wrapper disposes the wrapped archive as well, so a wrapper should only
            // be disposed by whoever owns that archive.
            archive.Dispose();
        }

        public void BeginUpdate()
        {
            // BeginUpdate, EndUpdate and AbortUpdate all throw, so code that brackets its reads in
            // an update cannot run against this wrapper.
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void EndUpdate()
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void AbortUpdate()
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Create(string dataSource)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Reopen(string dataSource)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Close()
        {
            // Close throws while Dispose is forwarded, so the only way to release the archive
            // through this wrapper is to dispose it.
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Compact(string dataSource)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Copy(IArchive destination)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Rename(string dataSource, string newName)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Delete()
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Delete(string dataSource)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Clear()
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public void Export(string fileName)
        {
            // Export is forwarded like the copies to disk, while its counterpart Import throws.
            archive.Export(fileName);
        }

        public void Import(string fileName)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public IArchive CreateSubArchive(IArchiveFolder root)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }

        public bool IsSubArchive
        {
            get { return archive.IsSubArchive; }
        }

        public bool IsOpen
        {
            get { return archive.IsOpen; }
        }

        public bool Changed
        {
            get { return archive.Changed; }
        }

        public bool ReadOnly
        {
            // Always true, whatever the wrapped archive reports, while IsOpen, Changed and the
            // other state properties show the wrapped archive's live values.
            get { return true; }
        }

        public string DataSource
        {
            get { return archive.DataSource; }
        }

        public bool SupportsCompression
        {
            get { return archive.SupportsCompression; }
        }

        public int Count
        {
            get { return archive.Count; }
        }

        /// <summary>
        /// Opening is refused like Reopen, as it would reload or rebind the wrapped archive.
        /// </summary>
        public void Open(string dataSource, FileAccess access)
        {
            throw new NotSupportedException("not allowed on readonly archive");
        }
    }
}
