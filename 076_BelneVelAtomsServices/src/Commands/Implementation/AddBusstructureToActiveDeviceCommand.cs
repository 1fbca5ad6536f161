/*
 * Copies a device controller into the composite that holds an active device, then copies the
 * controller's external directories to the copy. The copy's active devices are replaced by that
 * one device, and the copy's digital I/O resource maximum sets the device's digital input/output
 * number through a nested command. Execute stores both inputs in properties before running.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddBusstructureToActiveDeviceCommand : CommandBase, IAddBusstructureToActiveDeviceCommand
    {
        public AddBusstructureToActiveDeviceCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        public IActiveDevice ActiveDevice { get; private set; }

        public IDeviceController DeviceController { get; private set; }

        /// <summary>
        /// Gets the name of the command. It is unique.
        /// </summary>
        public override string CommandName => "AddBusstructureCommand";


        public IActiveDevice Execute(IActiveDevice activeDevice, IDeviceController deviceController)
        {
            DeviceController = deviceController;
            ActiveDevice = activeDevice;
            Execute();
            return ActiveDevice;
        }

        protected override void DoExecute()
        {
            // ActiveDevice.Parent must be an IComposite or the cast throws; the as-cast gives null
            // if Add returns something that is not an IDeviceController.
            var clonedDeviceController = ((Syritia.ObjectStore.Model.IComposite)ActiveDevice.Parent).Add((Syritia.ObjectStore.Model.IObject)DeviceController) as IDeviceController;

            ExternalFilesUtilities.CopyDirectoriesFromCatalog(DeviceController, clonedDeviceController);

            if (clonedDeviceController == null)
            {
                return;
            }
            // the exact controller has been added. clear the existing KinematicMachines
            // and add this one.
            clonedDeviceController.ActiveDevices.Clear();
            clonedDeviceController.ActiveDevices.Add(ActiveDevice);

            // The resource is looked up by the enum member's name as a string key.
            var resource = clonedDeviceController.Resources[PredefinedResourceList.DigitalIo.ToString()];
            var maxCount = resource.MaxCount;

            var command = new SetDigitalInputsOutputsNumberToActiveDeviceCommand(ObjectStore);
            // The integer maximum is cast directly to the enum type.
            command.Execute(ActiveDevice, (DigitalInputOutputNumbersEnum) maxCount);
        }
    }
}
