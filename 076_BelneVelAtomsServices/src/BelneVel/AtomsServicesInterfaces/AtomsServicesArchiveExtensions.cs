using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.AtomsServicesInterfaces
{
    /// <summary>
    /// Finding the project object a file of the project archive belongs to.
    /// </summary>
    public static class AtomsServicesArchiveExtensions
    {
        /// <summary>
        /// The owner (controller, or the cell for cell files) of the external file whose archive
        /// folder path the archive URI names; null when no external file of the cell has it.
        /// </summary>
        public static IDomainObject GetArchiveFileParent(this IAtomsServices atomsServices, Uri archiveFileUri)
        {
            if (atomsServices == null)
            {
                throw new ArgumentNullException(nameof(atomsServices));
            }

            if (!ExternalFilesUtilities.IsArchiveFileUri(archiveFileUri))
            {
                return null;
            }

            string uri = archiveFileUri.OriginalString;
            var cell = atomsServices.TheCell;
            if (cell == null)
            {
                return null;
            }

            foreach (IDeviceController controller in cell.DeviceControllers)
            {
                foreach (IExternalFile externalFile in controller.ExternalFiles)
                {
                    if (!string.IsNullOrEmpty(externalFile.ArchiveFolderPath) && string.Equals(ExternalFilesUtilities.CreateArchiveFileUri(externalFile.ArchiveFolderPath).OriginalString, uri, StringComparison.OrdinalIgnoreCase))
                    {
                        return controller;
                    }
                }
            }

            foreach (IExternalFile externalFile in cell.ExternalFiles)
            {
                if (!string.IsNullOrEmpty(externalFile.ArchiveFolderPath) && string.Equals(ExternalFilesUtilities.CreateArchiveFileUri(externalFile.ArchiveFolderPath).OriginalString, uri, StringComparison.OrdinalIgnoreCase))
                {
                    return cell;
                }
            }

            return null;
        }
    }
}
