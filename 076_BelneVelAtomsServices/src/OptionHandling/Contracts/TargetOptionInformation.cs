using BelneVel.Atoms.Device;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    /// <summary>
    /// Holds all needed target system information for hybrid Ace-Based option handling
    /// </summary>
    public class TargetOptionInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetOptionInformation"/> class.
        /// </summary>
        /// <param name="deviceController">
        /// The device controller.
        /// </param>
        public TargetOptionInformation(IDeviceController deviceController)
        {
            if(deviceController == null)
            {
                throw new System.ArgumentNullException("deviceController");
            }

            // Copies the device's option list at construction, so later device changes are not
            // seen.
            Options = deviceController.Options.ToList();
            // FirmwareVersion must parse as a System.Version string, otherwise this constructor
            // throws.
            FirmwareVersion = new System.Version(deviceController.FirmwareVersion);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TargetOptionInformation"/> class.
        /// </summary>
        /// <param name="existingOptions">
        /// The existing options on the target system
        /// </param>
        /// <param name="firmwareVersion">
        /// The firmware version
        /// </param>
        public TargetOptionInformation(IList<IOptionDescription> existingOptions, System.Version firmwareVersion)
        {
            // This constructor stores the list and version as given, without copying or null
            // checks.
            this.Options = existingOptions;
            this.FirmwareVersion = firmwareVersion;
        }

        /// <summary>
        /// Gets the options.
        /// </summary>
        public IList<IOptionDescription> Options { get; private set; }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        public System.Version FirmwareVersion { get; private set; }
    }
}
