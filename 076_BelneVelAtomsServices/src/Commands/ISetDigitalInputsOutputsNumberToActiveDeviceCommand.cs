using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// A command to set the DigitalInputOutputNumbers on Active Device
    /// </summary>
    public interface ISetDigitalInputsOutputsNumberToActiveDeviceCommand : ICommand
    {
        /// <summary>
        /// Gets the active device.
        /// </summary>
        IActiveDevice ActiveDevice { get; }

        /// <summary>
        /// Gets the digital inputs outputs number.
        /// </summary>
        DigitalInputOutputNumbersEnum DigitalInputsOutputsNumber { get; }

        /// <summary>
        /// Executes the specified active device.
        /// </summary>
        /// <param name="activeDevice">The active device.</param>
        /// <param name="digitalInputsOutputsNumber">The digital inputs outputs number.</param>
        void Execute(IActiveDevice activeDevice, DigitalInputOutputNumbersEnum digitalInputsOutputsNumber);
    }
}
