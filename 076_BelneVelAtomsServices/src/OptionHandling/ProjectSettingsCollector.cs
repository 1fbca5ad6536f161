/*
 * Carries the project object store, device controller and generator settings together as settable
 * properties, so they can be handed on as one object.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling
{
    public class ProjectSettingsCollector
    {
        public IObjectStore ProjectObjectStore { get; set; }

        public IDeviceController DeviceController { get; set; }

        public OptionInstructionGeneratorSettings Settings { get; set; }
    }
}
