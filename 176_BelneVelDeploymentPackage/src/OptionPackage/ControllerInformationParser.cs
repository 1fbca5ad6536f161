using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Class to extract compatibility informations out of <see cref="FullDeviceInfo"/>.
    /// </summary>
    public class ControllerInformationParser : IPlatformInformationParser
    {
        private readonly FullDeviceInfo deviceInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerInformationParser"/> class.
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        public ControllerInformationParser([NotNull] FullDeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            this.deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Returns the controller type.
        /// </summary>
        /// <returns>The controller type.</returns>
        public ControllerType GetControllerType()
        {
            // A missing type is reported as invalid data rather than passed on to the filter.
            if (deviceInfo.Type == null)
            {
                throw new InvalidDataException("Controller type is not set at the device info");
            }

            return PlatformDependencyFilter.GetControllerType(deviceInfo.Type);
        }

        /// <summary>
        /// Returns the firmware version.
        /// </summary>
        /// <returns>The firmware version.</returns>
        /// <exception cref="NotSupportedException">If the firmware version is not supported.</exception>
        public Version GetFirmwareVersion()
        {
            try
            {
                // Strips every "V", so "V8.3.22" parses as 8.3.22; a null firmware string throws
                // NullReferenceException here, which is not caught.
                return new Version(deviceInfo.FirmwareVersion.Replace("V", string.Empty));
            }
            catch (ArgumentException ae)
            {
                throw new NotSupportedException("Firmware Version '{0}' is not supported".FormatInvariant(deviceInfo.FirmwareVersion), ae);
            }
        }
    }
}
