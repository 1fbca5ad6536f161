/*
 * Gathers, from the device controller, the common safety data, the software options and the
 * communication interface, the inputs the peripheral contactor check reads. Every property is
 * computed on access, so results follow the current controller and configuration.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;

    using BelneVel.Atoms.Device;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common.BusConfiguration;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;
    using BelneVel.AtomsServices.DeviceControllerServices;

    public class PeripheralContactorPlausibilityParameters : IPeripheralContactorPlausibilityParameters
    {
        private readonly ICommonSafetyData commonData;

        private readonly ICommunicationInterface communicationInterface;

        private readonly IDeviceController deviceController;

        private readonly ISoftwareOptionsParameter softwareOptionsParameter;

        public PeripheralContactorPlausibilityParameters(IDeviceController deviceController, 
            ICommonSafetyData commonData,
            ISoftwareOptionsParameter softwareOptionsParameter,
            ICommunicationInterface communicationInterface)
        {
            this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
            this.commonData = commonData ?? throw new ArgumentNullException(nameof(commonData));
            this.softwareOptionsParameter = softwareOptionsParameter ?? throw new ArgumentNullException(nameof(softwareOptionsParameter));
            this.communicationInterface = communicationInterface ?? throw new ArgumentNullException(nameof(communicationInterface));
        }

        #region IPeripheralContactorPlausibilityParameters implementation
        public bool IsFirmwareVersion82
        {
            get
            {
                // System.Version throws on a null or malformed string. Example: "8.2.1" gives
                // Major 8 and Minor 2, so true, while "8.20" has Minor 20 and is false.
                var currentfirmwareVersion = new Version(this.deviceController.FirmwareVersion);
                return currentfirmwareVersion.Major == 8 && currentfirmwareVersion.Minor == 2;
            }
        }

        /// <summary>
        /// Asks the communication interface on each access whether a device for the external-PLC
        /// contactor exists on this controller.
        /// </summary>
        public bool ExistsDeviceForPeripheralContactorFromExternalPlc => this.communicationInterface.ExistsDeviceForPeripheralContactorFromExternalPlc(this.deviceController);

        public bool IsProfiSafeInterface => this.commonData.IsProfiSafeInterface;

        public IEnumValueData PeripheralContactor => this.commonData.PeripheralContactor;

        /// <summary>
        /// Option values the check compares against the current contactor value.
        /// </summary>
        public uint PeripheralContactorByExternalPlc => this.softwareOptionsParameter.PeripheralContactorByExternalPlc;

        public uint PeripheralContactorNotUsed => this.softwareOptionsParameter.PeripheralContactorNotUsed;

        public bool ExistsDeviceForPeripheralContactor => this.communicationInterface.ExistsDeviceForPeripheralContactor(this.deviceController);

        /// <summary>
        /// Parsed from the controller each time it is read.
        /// </summary>
        public ControllerSubtype ControllerSubtype => DeviceControllerTypeParser.GetControllerSubtype(this.deviceController);
        #endregion
    }
}
