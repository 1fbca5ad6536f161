/*
 * Wraps a single IArchiveFile so its content can be read or copied to disk, while opening it for
 * writing or copying it into another archive file throws NotSupportedException. Name and attribute
 * members come from ReadOnlyArchiveObject.
 */
using System;
using System.IO;
using Syritia.Archive;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    /// <summary>
    /// Internal use only!
    /// Represents  a read only ArchiveFile, that ensures that the underlying archive file will not be modified.
    /// </summary>
    public class ReadOnlyArchiveFile : ReadOnlyArchiveObject, IReadOnlyArchiveFile
    {
        private readonly IArchiveFile archiveFile;

        public ReadOnlyArchiveFile(IArchiveFile archiveFile) : base(archiveFile)
        {
            this.archiveFile = archiveFile;
        }


        public Stream OpenWrite()
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }

        public Stream OpenRead()
        {
            // The wrapped file's stream is returned as is, with no read-only wrapper around it.
            return archiveFile.OpenRead();
        }

        public void Copy(IArchiveFile destination, bool overwrite)
        {
            throw new NotSupportedException("not allowed on readonly archive file");
        }

        public void Copy(FileInfo file, bool readOnly, bool overwrite)
        {
            // Copies to a disk file or directory are forwarded with their readOnly and overwrite
            // flags, since they write only outside the archive.
            archiveFile.Copy(file, readOnly, overwrite);
        }

        public FileInfo Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
        {
            return archiveFile.Copy(dir, readOnly, overwrite);
        }
    }
}
