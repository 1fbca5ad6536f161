/*
 * Wraps an IArchiveFolder so its subfolders and files can be looked up, listed and copied to disk,
 * while creating, adding, clearing or copying into another archive folder throws
 * NotSupportedException. Every file or folder it returns is put in a new read-only wrapper,
 * whether it is found by path, by filter or through the Files and Folders lists. Each level below
 * therefore gets the same guard. Shared name, parent and attribute members come from
 * ReadOnlyArchiveObject.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Archive;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    /// <summary>
    /// Internal use only!
    /// Represents  a read only Archive folder, that ensures that the underlying archive folder will not be modified.
    /// </summary>
    public class ReadOnlyArchiveFolder : ReadOnlyArchiveObject, IReadOnlyArchiveFolder
    {
        /// <summary>
        /// The wrapped folder. It is passed to the base as well, so both hold the same object.
        /// </summary>
        private readonly IArchiveFolder archiveFolder;

        public ReadOnlyArchiveFolder(IArchiveFolder archiveFolder) : base(archiveFolder)
        {
            this.archiveFolder = archiveFolder;
        }


        public bool FileExists(string path)
        {
            return archiveFolder.FileExists(path);
        }

        public bool FolderExists(string path)
        {
            return archiveFolder.FolderExists(path);
        }

        public IArchiveFile GetFile(string path)
        {
            // Wrapping the result keeps writes blocked one level down; an unwrapped file would let
            // the caller call OpenWrite on it.
            return new ReadOnlyArchiveFile(archiveFolder.GetFile(path));
        }

        public IArchiveFolder GetFolder(string path)
        {
            // The same holds for subfolders: an unwrapped folder would accept CreateFile and Add.
            return new ReadOnlyArchiveFolder(archiveFolder.GetFolder(path));
        }

        public IArchiveFolder[] GetFolders(string filter)
        {
            // Select builds one wrapper per match, and the Cast makes ToArray produce an
            // IArchiveFolder[] rather than a ReadOnlyArchiveFolder[], so the array accepts any
            // IArchiveFolder element. An empty result from the wrapped folder gives an empty
            // array.
            return archiveFolder.GetFolders(filter)
                .Select(f => new ReadOnlyArchiveFolder(f))
                .Cast<IArchiveFolder>()
                .ToArray();
        }

        public IArchiveFile[] GetFiles(string filter)
        {
            return archiveFolder.GetFiles(filter)
                .Select(f => new ReadOnlyArchiveFile(f))
                .Cast<IArchiveFile>()
                .ToArray();
        }

        public IArchiveFile CreateFile(string path)
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }

        public IArchiveFolder CreateFolder(string path)
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }
        public void Copy(IArchiveFolder destination, bool overwrite)
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }

        public void Clear()
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }

        public System.Collections.Generic.IList<IArchiveFile> Files
        {
            get
            {
                // The list is built afresh on each get. Changes to the returned list do not reach
                // the folder, and repeated access creates new wrappers each time.
                return archiveFolder.Files.Select(f => new ReadOnlyArchiveFile(f))
                    .Cast<IArchiveFile>()
                    .ToList();
            }
        }

        public System.Collections.Generic.IList<IArchiveFolder> Folders
        {
            get
            {
                return archiveFolder.Folders.Select(f => new ReadOnlyArchiveFolder(f))
                    .Cast<IArchiveFolder>()
                    .ToList();
            }
        }

        /// <summary>
        /// Like the archive and file wrappers, copying the folder out to disk only reads it, so it
        /// passes through.
        /// </summary>
        public void Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
        {
            archiveFolder.Copy(dir, readOnly, overwrite);
        }

        public IArchiveFolder Add(DirectoryInfo dir)
        {
            // Both Add overloads throw, whether given a directory or a single file.
            throw new NotSupportedException("not allowed on readonly archive file");
        }

        public IArchiveFile Add(FileInfo file)
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }
    }
}
