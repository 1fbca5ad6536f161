/*
 * Adapts the device controller, common safety data, software option codes and communication
 * interface into the flat values that CustomerInterfacePlausibility reads. Nothing is cached: each
 * property goes back to its source on every access, so a check sees the configuration as it is at
 * that moment. The bus-related flags each call into the communication interface with the stored
 * device controller. The uint properties are option codes from the software options parameter,
 * which the check compares against the current CustomerInterface value.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.MadaConfiguration;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Implements the parameters for the customer interface plausibility check.
    /// </summary>
    public class CustomerInterfacePlausibilityParameters : ICustomerInterfacePlausibilityParameters
    {
        private readonly ICommonSafetyData commonData;
        private readonly ICommunicationInterface communicationInterface;
        private readonly IDeviceController deviceController;
        private readonly ISoftwareOptionsParameter softwareOptionsParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerInterfacePlausibilityParameters"/> class.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="commonData">The common safety data.</param>
        /// <param name="softwareOptionsParameter">Parameters for the software options.</param>
        /// <param name="communicationInterface">Access to the communication interface.</param>
        public CustomerInterfacePlausibilityParameters(
            IDeviceController deviceController,
            ICommonSafetyData commonData,
            ISoftwareOptionsParameter softwareOptionsParameter,
            ICommunicationInterface communicationInterface)
        {
            // All four collaborators are required because the properties dereference them without
            // further checks.
            if (deviceController is null)
            {
                throw new ArgumentNullException(nameof(deviceController));
            }

            if (commonData is null)
            {
                throw new ArgumentNullException(nameof(commonData));
            }

            if (softwareOptionsParameter is null)
            {
                throw new ArgumentNullException(nameof(softwareOptionsParameter));
            }

            if (communicationInterface is null)
            {
                throw new ArgumentNullException(nameof(communicationInterface));
            }

            this.deviceController = deviceController;
            this.commonData = commonData;
            this.softwareOptionsParameter = softwareOptionsParameter;
            this.communicationInterface = communicationInterface;
        }

        /// <inheritdoc/>
        public IEnumValueData CustomerInterface => this.commonData.CustomerInterface;

        /// <inheritdoc/>
        public uint CustomerInterfaceAutomatically => this.softwareOptionsParameter.AutomaticCustomerInterface;

        /// <inheritdoc/>
        public uint CustomerInterfaceOperatingModeOutputOnPeripheralEnabled => this.softwareOptionsParameter.SibRetrofitCustomerInterface;

        /// <inheritdoc/>
        public uint DiscreteWithOperatingModeOutput => this.softwareOptionsParameter.DiscreteWithOperatingModeOutput;

        /// <inheritdoc/>
        public uint DiscreteC5MicroWithJr => this.softwareOptionsParameter.DiscreteC5MicroWithJr;

        /// <inheritdoc/>
        public uint DiscreteC5MicroWithJrAndOperatingModeOutput => this.softwareOptionsParameter.DiscreteC5MicroWithJrAndOperatingModeOutput;

        /// <inheritdoc/>
        public uint ProfisafeWithMedical2ndBrake => this.softwareOptionsParameter.ProfisafeWithMedical2ndBrake;

        /// <inheritdoc/>
        public bool ExistsDeviceWithOperatingModeOutput => this.communicationInterface.ExistsDeviceForOperatingModeOutput(this.deviceController);

        /// <inheritdoc/>
        public bool IsC5MicroController => this.deviceController.ControllerType.Equals(DeviceControllerTypeValue.GetValue(DeviceControllerType.C5Micro80M480))
            || this.deviceController.ControllerType.Equals(DeviceControllerTypeValue.GetValue(DeviceControllerType.C5Micro120MpX120));

        /// <inheritdoc/>
        public bool IsC5Controller => this.deviceController.ControllerGeneration.Equals("C5");

        /// <inheritdoc/>
        public bool HasProfiSafe => this.communicationInterface.ExistsProfiSafe(this.deviceController);

        /// <inheritdoc/>
        public bool HasIfbsafe => this.communicationInterface.IsIfbsafeAdded(this.deviceController);
    }
}
