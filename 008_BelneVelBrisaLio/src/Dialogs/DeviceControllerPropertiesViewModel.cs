using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.BrisaLio.Dialogs
{
    /// <summary>
    /// View model of the device controller properties dialog: the firmware version and the number
    /// of digital inputs and outputs of one controller, with the checks made before they are
    /// written to the object store.
    /// </summary>
    public class DeviceControllerPropertiesViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// The first firmware version a KRC5 controller runs.
        /// </summary>
        private static readonly Version FirstKrc5Version = new Version(8, 7, 0);

        private readonly IDeviceController deviceController;

        private string firmwareVersion;

        private DigitalInputOutputNumbersEnum digitalInputsOutputsNumber;

        /// <summary>
        /// Initializes a new instance with the controller's current values.
        /// </summary>
        /// <param name="deviceController">The controller whose properties are edited.</param>
        /// <param name="atomsServices">The atoms services (may be null).</param>
        public DeviceControllerPropertiesViewModel(IDeviceController deviceController, IAtomsServices atomsServices)
        {
            this.deviceController = deviceController ?? throw new ArgumentNullException(nameof(deviceController));
            this.AtomsServices = atomsServices;
            this.firmwareVersion = deviceController.FirmwareVersion;
            var digitalInputs = deviceController.Resources[PredefinedResourceList.DigitalInputs.ToString()];
            this.digitalInputsOutputsNumber = digitalInputs != null && digitalInputs.MaxCount == (int)DigitalInputOutputNumbersEnum.SmallInputOutputRange
                ? DigitalInputOutputNumbersEnum.SmallInputOutputRange
                : DigitalInputOutputNumbersEnum.ExtendedInputOutputRange;
        }

        /// <summary>
        /// Gets the atoms services.
        /// </summary>
        public IAtomsServices AtomsServices { get; }

        /// <summary>
        /// Gets the name of the controller.
        /// </summary>
        public string ControllerName => this.deviceController.DisplayName;

        /// <summary>
        /// Gets the controller type.
        /// </summary>
        public string ControllerType => this.deviceController.ControllerType;

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get => this.firmwareVersion;
            set
            {
                this.firmwareVersion = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the numbers of digital inputs and outputs a controller can have.
        /// </summary>
        public DigitalInputOutputNumbersEnum[] DigitalInputsOutputsNumbers { get; } =
        {
            DigitalInputOutputNumbersEnum.SmallInputOutputRange,
            DigitalInputOutputNumbersEnum.ExtendedInputOutputRange
        };

        /// <summary>
        /// Gets or sets the number of digital inputs and outputs.
        /// </summary>
        public DigitalInputOutputNumbersEnum DigitalInputsOutputsNumber
        {
            get => this.digitalInputsOutputsNumber;
            set
            {
                this.digitalInputsOutputsNumber = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Checks whether the firmware version can run on the controller's generation: a KRC5
        /// controller needs 8.7.0 or later. A version that cannot be parsed is left to
        /// <see cref="IsValidFirmwareVersion"/>.
        /// </summary>
        public static bool IsValidForControllerGeneration(IDeviceController deviceController, string firmwareVersion)
        {
            if (deviceController.GetControllerGenerationType() != ControllerGenerationType.Krc5)
            {
                return true;
            }

            return !Version.TryParse(firmwareVersion, out var version) || version >= FirstKrc5Version;
        }

        /// <summary>
        /// Checks whether the firmware version has at least major, minor and build number.
        /// </summary>
        public bool IsValidFirmwareVersion()
        {
            return Version.TryParse(this.FirmwareVersion, out var version) && version.Build >= 0;
        }

        /// <summary>
        /// Checks whether the controller may change to the new version: a controller without a
        /// (readable) version may take any; otherwise only versions of the same major and minor
        /// version are allowed.
        /// </summary>
        public bool IsChangeToNewVersionAllowed()
        {
            if (string.IsNullOrEmpty(this.deviceController.FirmwareVersion) || !Version.TryParse(this.deviceController.FirmwareVersion, out var oldVersion))
            {
                return true;
            }

            return Version.TryParse(this.FirmwareVersion, out var newVersion)
                && newVersion.Major == oldVersion.Major
                && newVersion.Minor == oldVersion.Minor;
        }
    }
}
