/*
 * Forwards four instance calls unchanged to the static ExternalFilesUtilities methods, keeping no
 * state, so code that takes an IExternalFilesUtilitiesWrapper, such as
 * MovedOptionExternalFilesInR1Handler through its constructor, can be given a substitute.
 */
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// wraps external files utilities for testing purpose
    /// </summary>
    public class ExternalFilesUtilitiesWrapper : IExternalFilesUtilitiesWrapper
    {
        /// <summary>
        /// wrapper for ExternalFilesUtilities.GetArchiveFile
        /// </summary>
        /// <param name="externalFile"></param>
        /// <returns></returns>
        public IArchiveFile GetArchiveFile(IExternalFile externalFile)
        {
            return ExternalFilesUtilities.GetArchiveFile(externalFile);
        }

        /// <summary>
        /// wrapper for ExternalFilesUtilities.CreateArchiveFile
        /// </summary>
        public IArchiveFile CreateArchiveFile(IObjectStore objectStore, string archiveFolderPath, IDomainObject domainObject, bool overwriteExisting)
        {
            // MovedOptionExternalFilesInR1Handler passes true for overwriteExisting here when
            // creating the archive entry at the option file's resolved target path.
            return ExternalFilesUtilities.CreateArchiveFile(objectStore, archiveFolderPath, domainObject, overwriteExisting);
        }

        /// <summary>
        /// wrapper for ExternalFilesUtilities.CopyExternalFileProperties
        /// </summary>
        public void CopyExternalFileProperties(IObjectStore objectStore, IExternalFile sourceExternalFile, IExternalFile targetExternalFile)
        {
            // The handler calls this only after it has set the manifest, display name and archive
            // path on the new external file.
            ExternalFilesUtilities.CopyExternalFileProperties(objectStore, sourceExternalFile, targetExternalFile);
        }

        /// <summary>
        /// wrapper for ExternalFilesUtilities.CopyFiles
        /// </summary>
        public void CopyFiles(IArchiveFile source, IArchiveFile destination)
        {
            // The handler copies from the moved file's archive file into the one just created by
            // CreateArchiveFile.
            ExternalFilesUtilities.CopyFiles(source, destination);
        }
    }
}
