using Syritia.ObjectStore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.KrcTypes;
using KrcSupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;
namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Defines reference object to access kinematic machine instances.
    /// </summary>
    public interface IKinematicMachineVariantReference
    {
        /// <summary>
        /// Gets the machine this variant belongs to.
        /// </summary>
        IKinematicMachineReference Machine { get; }

        /// <summary>
        /// Gets the floor, shelf or ceiling mounting orientation.
        /// </summary>
        MachineOrientation? Orientation { get; }

        /// <summary>
        /// Gets controller generation this machine supports.
        /// </summary>
        ControllerGenerationType ControllerGeneration { get; }

        /// <summary>
        /// Gets firmware type for the supported controller hardware.
        /// </summary>
        ControllerFirmwareType FirmwareType { get; }

        /// <summary>
        /// Gets minimum firmware version for the supported controller hardware.
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// Gets configured supply voltage.
        /// </summary>
        KrcSupplyVoltage SupplyVoltage { get; }

        /// <summary>
        /// Gets the machine variant orion version.
        /// </summary>
        string VariantVersion { get; }

        /// <summary>
        /// Creates new instance of kinematic machine.
        /// </summary>
        /// <param name="objectStore">ObjectStore instance.</param>
        /// <returns>New kinematic machine instance or null if creation of kinematic was not successful.</returns>
        IKinematicMachine CreateKinematicMachine(IObjectStore objectStore);

        /// <summary>
        /// Creates new instance of kinematic machine and names it.
        /// </summary>
        /// <param name="objectStore">ObjectStore instance.</param>
        /// <param name="displayName">Display name of the kinematice machine.</param>
        /// <returns>New kinematic machine instance or null if creation of kinematic was not successful.</returns>
        IKinematicMachine CreateKinematicMachine(IObjectStore objectStore, string displayName);

        /// <summary>
        /// Checks, if this variant is compatible to requested controller properties.
        /// </summary>
        /// <param name="controllerGeneration">Controller generation.</param>
        /// <param name="firmwareType">Firmware type of controller.</param>
        /// <param name="firmwareVersion">Firmware version of controller.</param>
        /// <param name="supplyVoltage">Requested supply voltage.</param>
        /// <param name="selectionMode">Selection mode.</param>
        /// <returns>True if compatible for controller, else false.</returns>
        bool IsCompatibleWith(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion, KrcSupplyVoltage supplyVoltage,
            KinematicMachineSelectionMode selectionMode);

        /// <summary>
        /// Checks, if this variant is compatible to requested device controller and it's mounting position.
        /// </summary>
        /// <param name="controller">Device controller.</param>
        /// <returns>True if compatible for controller, else false.</returns>
        bool IsCompatibleWith(IDeviceController controller);
    }
}
