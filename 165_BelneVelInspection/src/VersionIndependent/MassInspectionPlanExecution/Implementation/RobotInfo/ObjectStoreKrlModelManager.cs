/*
 * Builds KRL models for device controllers whose files live in the read-only object store by
 * overriding the hooks of the generic KrlModelManager. Files are exposed as read-only KRL sources
 * that wrap archive files. Each controller's initial file list comes from its external files as
 * archive URIs, and the model's root path and name come from the controller. GetOwner maps a file
 * path back to its controller: operate paths are first cut back to their archive folder, then the
 * controller name is parsed out of the archive URI and matched against the cell's device
 * controllers, with a direct object store lookup as the fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.RobotInfo
{
    public class ObjectStoreKrlModelManager : KrlModelManager<IDeviceController>
    {
        /// <summary>
        /// Marks object store archive file URI strings. It is stripped by length when controller
        /// names are parsed and by Replace when operate paths are cleaned.
        /// </summary>
        private static string objectStoreArchiveFileUriPrefix = "###ARCHIVEFILE###";

        private readonly IAtomsServices atomsServices;
        private readonly IReadOnlyObjectStore objectStore;

        /// <summary>
        /// Cached list of the cell's device controllers, filled by the first GetDeviceControllers
        /// call that finds a non-null list.
        /// </summary>
        private IDomainObjectList<IDeviceController> deviceControllers;

        /// <summary>
        /// Only atomsServices is checked for null; objectStore is stored as given.
        /// </summary>
        public ObjectStoreKrlModelManager([NotNull] IAtomsServices atomsServices, IReadOnlyObjectStore objectStore)
        {
            this.atomsServices = atomsServices ?? throw new ArgumentNullException(nameof(atomsServices));
            this.objectStore = objectStore;
        }

        protected override IKrlSource CreateDefaultSource(string filePath)
        {
            // A missing archive file yields no source at all (null) rather than a source whose
            // Exists is false.
            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(ExternalFilesUtilities.CreateArchiveFileUri(filePath), this.objectStore);
            if (archiveFile == null || !archiveFile.Exists)
            {
                return null;
            }

            return new ReadOnlyArchiveFileSource(archiveFile);
        }

        protected override KrlModel CreateKrlModel(IDeviceController owner, string filePath)
        {
            // filePath is not used here; the root path depends only on the owner's absolute path.
            return KrlModel
                .ForKrlModelManager(this)
                .WithDefaultSystemModulesProvider()
                .WithRootPath(owner.AbsolutePath())
                .Build();
        }

        protected override LazyModel CreateLazyModel(IDeviceController owner, KrlModel krlModel)
        {
            return new LazyModel(krlModel, this)
            {
                Name = owner.DefaultName(),
                Path = owner.AbsolutePath()
            };
        }

        protected override IEnumerable<string> GetInitialFilePaths(IDeviceController owner)
        {
            // Each external file's ArchiveFolderPath becomes an archive URI whose OriginalString
            // is used as the path. ToArray evaluates this once, when the method is called.
            return owner.ExternalFiles.Select(x => ExternalFilesUtilities.CreateArchiveFileUri(x.ArchiveFolderPath).OriginalString).ToArray();
        }

        protected override IDeviceController GetOwner(string hintPath)
        {
            string path = hintPath;

            // if the file (operate) is located on the robot (hintpath FILE:/C:/KRC/Roboter/Config/...)
            // we have to modify the hintpath to get the original archive file uri.
            if (path.IsOperate())
            {
                // The path must contain \KRC, compared ignoring case; otherwise LastIndexOf gives
                // -1 and Remove throws. Everything from the last \KRC onward is cut off and the
                // prefix is removed, and CreateArchiveFileUri then rebuilds an archive URI from
                // the remaining folder path.
                int indexKrc = path.LastIndexOf("\\KRC", StringComparison.InvariantCultureIgnoreCase);
                path = path.Remove(indexKrc).Replace(objectStoreArchiveFileUriPrefix, string.Empty);
            }

            Uri archiveFileUri = ExternalFilesUtilities.CreateArchiveFileUri(path);

            // find the device controller linked to the archiveFileUri
            IDeviceController deviceControllerParent = this.GetDeviceControllerParent(archiveFileUri);

            if (deviceControllerParent == null)
            {
                // if the archiveFileUri does not belong to any device controller,
                // it should be an archive file object which contains object data services (zip,dat)
                deviceControllerParent = this.objectStore.ObjectManager.GetObject(archiveFileUri.OriginalString) as IDeviceController;
            }

            return deviceControllerParent;
        }

        private IDeviceController GetDeviceControllerParent(Uri archiveFileUri)
        {
            // only archive file uris can belong to a device controller
            if (!ExternalFilesUtilities.IsArchiveFileUri(archiveFileUri))
            {
                return null;
            }

            // example for an objectStore formated external file uri that would the string needed to be parsed for:
            // ###ARCHIVEFILE###Cell/Controller/ExternalFiles/Archive_Robot/KRC/ROBOTER/KRC/R1/SYSTEM
            string path;
            // The prefix is removed by length without checking that it is present, relying on the
            // IsArchiveFileUri test above.
            path = archiveFileUri.OriginalString.Remove(0, objectStoreArchiveFileUriPrefix.Length);

            // Takes the text before the '/' that precedes 'ExternalFiles'. For
            // 'Cell/Controller/ExternalFiles/...', IndexOf is 16, minus 1 gives 15, so objectName
            // is 'Cell/Controller'. Without 'ExternalFiles', IndexOf is -1, Math.Max clamps -2 to
            // 0, and objectName is empty.
            string objectName = path.Substring(0, Math.Max(0, path.IndexOf("ExternalFiles", StringComparison.InvariantCultureIgnoreCase) - 1));

            IDomainObjectList<IDeviceController> domainObjects = this.GetDeviceControllers();
            if (domainObjects == null)
            {
                return null;
            }

            // find the device controller you are looking for by comparing the objectnames of the device controllers.
            IDeviceController deviceController = domainObjects.FirstOrDefault(dc => dc.Name.Equals(objectName, StringComparison.InvariantCultureIgnoreCase));

            return deviceController;
        }

        private IDomainObjectList<IDeviceController> GetDeviceControllers()
        {
            // Only a non-null list is cached; while TheCell or its DeviceControllers is null, each
            // call queries atomsServices again.
            return this.deviceControllers ?? (this.deviceControllers = this.atomsServices.TheCell?.DeviceControllers);
        }

        /// <summary>
        /// KRL source over one archive file that always reports read-only: the Text setter throws,
        /// UpdateComplete does nothing, and Changed fires only through RaiseChanged.
        /// </summary>
        private class ReadOnlyArchiveFileSource : IKrlSource
        {
            private readonly IArchiveFile file;

            public ReadOnlyArchiveFileSource([NotNull] IArchiveFile file)
            {
                this.file = file ?? throw new ArgumentNullException(nameof(file));
                // FilePath is captured once, from FullName, at construction.
                this.FilePath = file.FullName;
            }

            public event EventHandler<KrlSourceChangedEventArgs> Changed;

            public void UpdateComplete(KrlModel model)
            {
            }

            public string FilePath { get; }

            public string Text
            {
                get
                {
                    return this.GetText();
                }

                set
                {
                    throw new InvalidOperationException("This file is read only");
                }
            }

            public bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            public bool Exists
            {
                get
                {
                    return this.file.Exists;
                }
            }

            /// <summary>
            /// Returns the type name, which is the same for every instance, not the file name.
            /// </summary>
            public string Name
            {
                get
                {
                    // ReSharper disable once ArrangeThisQualifier
                    return this.GetType().Name;
                }
            }

            protected virtual void RaiseChanged(KrlSourceChangedEventArgs e)
            {
                this.Changed?.Invoke(this, e);
            }

            private string GetText()
            {
                using (Stream stream = this.file.OpenRead())
                {
                    // Encoding detection reads from the stream, so a seekable stream is rewound
                    // before it is read with the detected encoding. A non-seekable stream cannot
                    // be rewound and is handed whole to StreamEncoding.ReadToEnd.
                    if (stream.CanSeek)
                    {
                        Encoding encoding = StreamEncoding.GetEncoding(stream);
                        stream.Seek(0, SeekOrigin.Begin);

                        using (var reader = new StreamReader(stream, encoding))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                    else
                    {
                        return StreamEncoding.ReadToEnd(stream);
                    }
                }
            }
        }
    }
}
