using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// A command to set the DigitalInputOutputNumbers in DeviceController
    /// </summary>
    public interface ISetDigitalInputsOutputsNumberToDeviceControllerCommand : ICommand
    {
        /// <summary>
        /// Gets the device controller.
        /// </summary>
        IDeviceController DeviceController { get; }

        /// <summary>
        /// Gets the digital inputs outputs number.
        /// </summary>
        DigitalInputOutputNumbersEnum DigitalInputsOutputsNumber { get; }

        /// <summary>
        /// Executes the specified device controller.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="digitalInputsOutputsNumber">The digital inputs outputs number.</param>
        void Execute(IDeviceController deviceController, DigitalInputOutputNumbersEnum digitalInputsOutputsNumber);
    }
}
