/*
 * Gives access to a device controller's external-files archive folder, which the import and export
 * logic read and write. Every call goes through the object store injected at construction.
 */
using System;
using Syritia.Archive;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.MadaConfiguration.FileImportExport
{
    public class ExternalFiles : IExternalFiles
    {
        private readonly IObjectStore objectStore;

        public ExternalFiles([NotNull]IObjectStore objectStore)
        {
            // The check fails fast here, so GetRootFolder never meets a null store.
            if (objectStore == null)
            {
                throw new ArgumentNullException(nameof(objectStore));
            }

            this.objectStore = objectStore;
        }

        public IArchiveFolder GetRootFolder(IDeviceController deviceController)
        {
            // The folder is looked up anew on every call and is not cached.
            return ExternalFilesUtilities.GetExternalFilesRepository(objectStore, deviceController);
        }
    }
}
