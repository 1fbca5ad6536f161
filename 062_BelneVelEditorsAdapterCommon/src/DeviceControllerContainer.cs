/*
 * Presents a device controller as a file container. The name and path come straight from the
 * controller. Its external files are wrapped lazily in a nested adapter. The adapter reports an
 * archive URI and reads the archived file through the object store, which it gets from the file
 * itself.
 */
namespace BelneVel.EditorsAdapter.Common
{
    using System.Collections.Generic;
    using System.IO;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Krl2.Contracts;

    public class DeviceControllerContainer : IFileContainer
    {
        private readonly IDeviceController controller;

        public DeviceControllerContainer(IDeviceController controller)
        {
            this.controller = controller;
        }

        #region IFileContainer Members

        public string Name
        {
            get { return this.controller.DefaultName(); }
        }

        public string Path
        {
            get { return this.controller.AbsolutePath(); }
        }

        public IEnumerable<IFileSource> Files
        {
            get
            {
                // The iterator is deferred, so each enumeration of Files reads ExternalFiles again
                // and creates fresh wrappers.
                foreach (var file in this.controller.ExternalFiles)
                {
                    yield return new ExternalFileAcces(file);
                }
            }
        }

        #endregion

        public class ExternalFileAcces : IFileSource
        {
            private readonly IExternalFile externalFile;

            public ExternalFileAcces(IExternalFile externalFile)
            {
                this.externalFile = externalFile;
            }

            #region IFileSource Members

            public string FullPath
            {
                // The result is the original string of an archive URI built from the archive
                // folder path, not a plain file-system path.
                get
                { return ExternalFilesUtilities.CreateArchiveFileUri(this.externalFile.ArchiveFolderPath).OriginalString; }
            }

            public Stream OpenRead()
            {
                // Every call looks up the object store from the external file before opening the
                // archived copy.
                return this.externalFile.GetArchiveFile(this.externalFile.GetService<IObjectStore>()).OpenRead();
            }

            #endregion
        }
    }
}
