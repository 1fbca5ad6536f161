/*
 * Serves as the base for the archive, folder and file wrappers. It forwards the name, path,
 * existence, attribute and statistic reads of any IArchiveObject, and throws NotSupportedException
 * from Remove, Create and the Name and Attributes setters. Its Archive and Parent getters wrap
 * their results again, so moving upward also stays behind the read-only wrappers.
 */
using System;
using System.IO;
using Syritia.Archive;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    /// <summary>
    /// Internal use only!
    /// Represents  a read only IArchiveObject, that ensures that the underlying archive object will not be modified.
    /// </summary>
    public class ReadOnlyArchiveObject : IReadOnlyArchiveObject
    {
        private readonly IArchiveObject archiveObject;

        public ReadOnlyArchiveObject(IArchiveObject archiveObject)
        {
            this.archiveObject = archiveObject;
        }

        public void Remove()
        {
            throw new NotSupportedException("not allowed on readonly archive object");
        }

        public void Create()
        {
            throw new NotSupportedException("not allowed on readonly archive object");
        }

        public ArchiveStatistic Statistic()
        {
            return archiveObject.Statistic();
        }

        /// <summary>
        /// A new ReadOnlyArchive is made on every get. ReadOnlyArchive.Dispose disposes what it
        /// wraps, so disposing this result disposes the real archive.
        /// </summary>
        public IArchive Archive { get { return new ReadOnlyArchive(archiveObject.Archive); } }
        public IArchiveFolder Parent { get { return new ReadOnlyArchiveFolder(archiveObject.Parent); } }

        public string Name
        {
            get { return archiveObject.Name; }
            // Renaming throws, while the getter keeps showing the wrapped object's current name.
            set { throw new NotSupportedException("not allowed on readonly archive object"); }
        }
        public string FolderName { get { return archiveObject.FolderName; } }
        public string FullName { get { return archiveObject.FullName; } }

        public FileAttributes Attributes
        {
            get { return archiveObject.Attributes; }
            set { throw new NotSupportedException("not allowed on readonly archive object"); }
        }

        public bool Exists { get { return archiveObject.Exists; } }
    }
}
