/*
 * Declares the questions the safety configuration can ask about a controller's safety
 * communication. Each member takes an IDeviceController or an IFieldBusNode and either answers yes
 * or no, or returns devices or a node. Callers can therefore check one feature without walking the
 * bus themselves.
 */
namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    using BelneVel.Atoms.Device;
    using BelneVel.SafetyConfig.ViewModel.Model;

    /// <summary>
    /// Queries the safety communication devices of a controller.
    /// </summary>
    public interface ICommunicationInterface
    {
        bool ExistsDeviceForMasteringTestInputAtCabinet(IDeviceController deviceController);

        bool ExistsDeviceForMasteringTestInputByBusInterface(IDeviceController deviceController);

        bool ExistsDeviceForMontoringByInputOfSpace12To16(IDeviceController deviceController);

        bool ExistsDeviceForOperatingModeOutput(IDeviceController deviceController);

        bool ExistsDeviceForPeripheralContactor(IDeviceController deviceController);

        bool ExistsDeviceForPeripheralContactorFromExternalPlc(IDeviceController deviceController);

        bool ExistsDeviceForRescueSystemInput(IDeviceController deviceController);

        bool ExistsDeviceForSafetyStopGroups(IDeviceController deviceController);

        bool ExistsDeviceForSecondBrakeOutput(IDeviceController deviceController);

        bool ExistsProfiSafe(IDeviceController deviceController);

        bool IsIfbsafeAdded(IDeviceController deviceController);

        /// <summary>
        /// Returns the CommunicationDevices model for a controller. The next method covers
        /// controllers that are inactive, so the caller must choose the one that applies.
        /// </summary>
        CommunicationDevices GetCommunicationDevices(IDeviceController deviceController);

        CommunicationDevices GetCommunicationDevicesForInactiveController(IDeviceController deviceController);

        /// <summary>
        /// Maps a field bus node to another IFieldBusNode. IsFsoEActivated below also takes a node
        /// rather than a controller.
        /// </summary>
        IFieldBusNode GetFsoeNode(IFieldBusNode fieldBusNode);

        bool IsFsoEActivated(IFieldBusNode fieldBusNode);

        bool IsFsoESupported(IDeviceController deviceController);

        bool IsFsoESecondarySupported(IDeviceController deviceController);

        bool IsFullSafetyCommunicationInterface(IDeviceController deviceController);
    }
}
