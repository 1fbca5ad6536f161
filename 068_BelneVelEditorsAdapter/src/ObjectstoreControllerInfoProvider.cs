/*
 * Looks up the device controller behind a path in the object store and turns its firmware version,
 * type and option identifiers into a ControllerInfo. Returns null when none of the lookups yields
 * a device controller.
 */
using System;
using System.Linq;

namespace BelneVel.EditorsAdapter
{
    using JetBrains.Annotations;

    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.EditorsAdapter.Common;
    using BelneVel.WorkOnline.Contracts;

    internal class ObjectstoreControllerInfoProvider : IControllerInfoProvider
    {
        readonly IAtomsServices atomsServices;
        private readonly Syritia.ObjectStore.IObjectStore objectStore;

        public ObjectstoreControllerInfoProvider([NotNull] IAtomsServices atomsServices)
        {
            this.atomsServices = atomsServices ?? throw new ArgumentNullException(nameof(atomsServices));
            this.objectStore = atomsServices.ObjectStore;
        }

        public IControllerInfo GetControllerInfo(string path)
        {
            var uri = ExternalFilesUtilities.CreateArchiveFileUri(path);

            // Three lookups are tried in order, and the first result that is an IDeviceController
            // wins: the parent of the archive file URI, the object stored under the raw path, then
            // the object stored under the URI string.
            var controller = ExternalFilesUtilities.GetArchiveFileParent(this.atomsServices, uri) as Atoms.Device.IDeviceController
                          ?? this.objectStore.ObjectManager.GetObject(path) as Atoms.Device.IDeviceController
                          ?? this.objectStore.ObjectManager.GetObject(uri.OriginalString) as Atoms.Device.IDeviceController;

            if (controller == null)
            {
                return null;
            }

            return CreateControllerInfo(controller);
        }

        private static ControllerInfo CreateControllerInfo(Atoms.Device.IDeviceController controller)
        {
            Version version;

            // Version.TryParse needs a plain numeric form such as "8.6.3". An empty firmware
            // string, or one it cannot parse such as "V8.6", leaves the version null.
            if (string.IsNullOrEmpty(controller.FirmwareVersion)
                || !Version.TryParse(controller.FirmwareVersion, out version))
            {
                version = null;
            }

            return new ControllerInfo(
                version,
                PlatformDependencyFilter.GetControllerType(controller.ControllerType),
                controller.Options.Select(x => x.Identifier));
        }
    }
}
