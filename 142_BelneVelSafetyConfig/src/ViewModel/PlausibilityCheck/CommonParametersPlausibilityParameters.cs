using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides parameters which are used for plausibility checks of common parameters.
    /// </summary>
    public class CommonParametersPlausibilityParameters : ICommonParametersPlausibilityParameters
    {
        #region Private Members
        private readonly ICommunicationInterface communicationInterface;
        private readonly IDeviceController deviceController;
        private readonly ISafetyProductService safetyProductService;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonParametersPlausibilityParameters"/> class.
        /// </summary>
        /// <param name="deviceController">The project informations, must not be null.</param>
        /// <param name="communicationInterface">The communication interface evaluator, must not be null.</param>
        /// <param name="safetyProductService">The service providing the information about installed software options.</param>
        /// <exception cref="ArgumentNullException">The passed values are null.</exception>
        public CommonParametersPlausibilityParameters(
            IDeviceController deviceController,
            ICommunicationInterface communicationInterface,
            ISafetyProductService safetyProductService)
        {
            // All three arguments throw when null, including safetyProductService.
            this.deviceController = deviceController ?? throw new ArgumentNullException("deviceController");
            this.communicationInterface = communicationInterface ?? throw new ArgumentNullException("communicationInterface");
            this.safetyProductService = safetyProductService ?? throw new ArgumentNullException("safetyProductService");
        }
        #endregion

        #region ICommonParametersPlausibilityParameters members
        /// <summary>
        /// Gets a value indicating whether a device for the mastering test input exists outside the safety controller, like SPMC or SLB.
        /// </summary>
        public bool ExistsDeviceForMasteringTestInputAtCabinet
        {
            // The communication interface is asked again on each read, with this device
            // controller. No result is cached here.
            get { return this.communicationInterface.ExistsDeviceForMasteringTestInputAtCabinet(this.deviceController); }
        }

        /// <summary>
        /// Gets a value indicating whether a device for the mastering test input exists outside the safety controller via the bus interface.
        /// </summary>
        public bool ExistsDeviceForMasteringTestInputByBusInterface
        {
            get { return this.communicationInterface.ExistsDeviceForMasteringTestInputByBusInterface(this.deviceController); }
        }

        /// <summary>
        /// Gets a value indicating whether the left and right space monitoring is available.
        /// </summary>
        public bool SafeOperationOption
        {
            get
            {
                // The installed options are queried on each read. The common check skips its work
                // only when this and SafeRangeMonitoringOption are both false.
                return this.safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeOperation);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the space monitoring is available.
        /// </summary>
        public bool SafeRangeMonitoringOption
        {
            get
            {
                return this.safetyProductService.IsOptionInstalled(SafetyProductEnum.SafeRangeMonitoring);
            }
        }

        /// <summary>
        /// Gets device controller firmware version number as <see cref="Version"/>.
        /// </summary>
        public Version FirmwareVersion
        {
            // A new Version is parsed from the controller's string on every read. A null or
            // malformed string throws. A two-part string such as "2.5" gives Major 2, Minor 5 and
            // Build -1.
            get { return new Version(this.deviceController.FirmwareVersion); }
        }
        #endregion
    }
}
