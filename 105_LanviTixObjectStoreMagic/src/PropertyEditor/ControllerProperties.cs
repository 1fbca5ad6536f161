/*
 * Builds the property-editor entries for a robot's controller from two sources: the robot
 * component, and an optional device controller. The constructor reads the allowed firmware
 * versions once from the configuration service. It then sorts the component's "Controller::"
 * properties into the fields that GetProperties consults. The getters and setters given to
 * PropertySetup read and write the device controller, the robot's own controller and any separate
 * controller component. Validators return null when a value is accepted and a resource message
 * when it is not.
 */
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.DeviceControllerServices;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ObjectStoreMagic.SimObjectsHelpers;
using LanviTix.ObjectStoreMagic.Properties;

using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.PropertyEditor
{
    public class ControllerProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
    {
        /// <summary>
        /// The application and robot component are required and throw ArgumentNullException when
        /// null. The device controller may be null; then the allowed firmware list is empty and the
        /// fast-measurement entry is left out.
        /// </summary>
        public ControllerProperties(IApplication application, ISimComponent robotComponent, IDeviceController deviceController, ISyritiaConfigurationService configurationService)
        {
            this.Application = application ?? throw new ArgumentNullException(nameof(application));
            this.RobotComponent = robotComponent ?? throw new ArgumentNullException(nameof(robotComponent));
            this.DeviceController = deviceController;

            // ToArray runs the lazy iterator here, so the configuration service is queried only
            // while the object is built. Later configuration changes are not picked up by this
            // instance.
            this.allowedFirmwareVersions = this.GetAllowedFirmwareVersions(deviceController, configurationService).ToArray();

            this.InitializeControllerProperties();
        }

        public event EventHandler PropertyCollectionChanged;

        public IApplication Application { get; }

        public ISimComponent RobotComponent { get; }

        public IDeviceController DeviceController { get; }

        /// <summary>
        /// This is an iterator, so descriptors are built anew on each enumeration. They come in a
        /// fixed order: name, firmware version, fast measurement, palletizing mode, then the
        /// remaining "Controller::" properties in component order.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return PropertySetup.For(
                "Name",
                this.GetControllerName,
                this.SetControllerName)
                .WithDisplayName(Resources.ControllerName)
                .AddValidation(v => Validation.ValidateControllerName((string)v));

            // The firmware entry depends on the component having a "Controller::Firmware Version"
            // property, and it reads its value from that property, not from the device controller.
            // The combo box suggests allowedFirmwareVersions but stays editable, so typed values
            // still pass through ValidateNewFirmwareVersion.
            if (this.firmwareVersionProperty != null)
            {
                yield return PropertySetup.For(
                    nameof(this.DeviceController.FirmwareVersion),
                    () => (string)this.firmwareVersionProperty.Value,
                    this.SetNewFirmwareVersion)
                    .WithDisplayName(Resources.FirmwareVersion)
                    .UseEditableComboBox(this.allowedFirmwareVersions)
                    .AddValidation(o => this.ValidateNewFirmwareVersion((string)o));
            }

            if (this.DeviceController != null)
            {
                yield return PropertySetup.For(
                    "FastMeasurement",
                    () => FastMeasurementHelper.IsFastMeasurementActivated(this.DeviceController),
                    this.SetFastMeasurement)
                    .WithDisplayName(Resources.FastMeasurement);
            }

            if (this.palletizingModeProperty != null)
            {
                yield return new SimPropertyDescriptor(this.palletizingModeProperty)
                    .WithDisplayName(Resources.PalletizingMode);
            }

            foreach (var property in this.remainingProperties)
            {
                yield return new SimPropertyDescriptor(property);
            }
        }
        /// <summary>
        /// Checks whether the given string is a valid version format (at least major, minor and build number).
        /// </summary>
        private static bool IsValidFirmwareVersion(string versionString, out Version version)
        {
            // Version.TryParse needs at least two numeric parts, so "8" fails. "8.6" parses with
            // Build -1 and is rejected below, while "8.6.10" passes.
            if (!Version.TryParse(versionString, out version))
            {
                return false;
            }

            if (version.Build < 0)
            {
                // build number (i.e. third number) is required
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the name of the controller
        /// </summary>
        private string GetControllerName()
        {
            // if there is an atoms controller use its name
            if (this.DeviceController != null)
            {
                return this.DeviceController.DisplayName;
            }

            var controllerComponent = this.GetControllerComponent();

            // if a controller node is available use its name instead
            if (controllerComponent != null)
            {
                return controllerComponent.Name;
            }

            var robot = this.RobotComponent.GetRobot();

            if (robot == null)
            {
                return null;
            }

            var controllerComponetFromWorkVisual = robot.RobotController;

            if (controllerComponetFromWorkVisual != null)
            {
                return controllerComponetFromWorkVisual.Name;
            }

            return null;
        }

        /// <summary>
        /// Gets the controller node.
        /// </summary>
        private ISimComponent GetControllerComponent()
        {
            // A missing or empty path property means no separate controller component can be
            // matched.
            string path = this.RobotComponent.GetPropertyValue("WoVDeviceControllerSystemPath", string.Empty);
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Takes the first other world component whose path value equals the robot's, ignoring
            // case. The robot itself is excluded because it carries the same value.
            return this.Application.World.Components.FirstOrDefault(c => c != this.RobotComponent && path.Equals(c.GetPropertyValue("WoVDeviceControllerSystemPath", string.Empty), System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sets a new value for the controller name.
        /// </summary>
        private void SetControllerName(string name)
        {
            // The getter uses only the first source it finds, but this setter writes the name to
            // every source that exists. Whichever source the getter reaches next therefore shows
            // the new name.
            if (this.DeviceController != null)
            {
                this.DeviceController.DisplayName = name;
            }

            var controllerComponentFromTelveVo = this.RobotComponent.GetRobot()?.RobotController;

            if (controllerComponentFromTelveVo != null)
            {
                // in any case rename the node
                controllerComponentFromTelveVo.Name = name;
            }

            var controllerComponent = this.GetControllerComponent();

            if (controllerComponent != null)
            {
                // in any case rename the node
                controllerComponent.Name = name;
            }
        }

        /// <summary>
        /// Validate a new firmware version of the controller
        /// </summary>
        /// <param name="newVersionString">The new version number as a string</param>
        /// <returns>nullOrEmpty if successful, error message on failure</returns>
        private string ValidateNewFirmwareVersion(string newVersionString)
        {
            // Example with a current version of "8.6.5": "8.6.10" is accepted, "8.7.0" gives the
            // upgrade message, "8.5.3" gives the downgrade message, and "8.6" gives the
            // invalid-format message.
            if (!IsValidFirmwareVersion(newVersionString, out var newVersion))
            {
                return Resources.InvalidFirmwareVersion;
            }

            // When the current version is empty or cannot be parsed, any well-formed new version
            // is accepted.
            if (string.IsNullOrEmpty(this.DeviceController.FirmwareVersion) || !Version.TryParse(this.DeviceController.FirmwareVersion, out var oldVersion))
            {
                return null;
            }

            // A change only in build or revision is allowed; only a change of major or minor is
            // refused.
            if (newVersion.Major == oldVersion.Major && newVersion.Minor == oldVersion.Minor)
            {
                return null;
            }

            // Reached only when major or minor differ, so this comparison only picks which refusal
            // message is returned.
            if (newVersion < oldVersion)
            {
                return Resources.MajorVersionDowngradeNotSupported;
            }

            return Resources.MajorVersionUpgradeNotSupported;

        }

        /// <summary>
        /// Sets new firmware version
        /// </summary>
        private void SetNewFirmwareVersion(string newVersionString)
        {
            // Both stores are written: the displayed value comes from the component property,
            // while validation reads the device controller's version.
            this.firmwareVersionProperty.Value = newVersionString;
            this.DeviceController.FirmwareVersion = newVersionString;
        }

        /// <summary>
        /// retrieves all software versions which match to the actual firmware version of the controller
        /// </summary>
        /// <param name="deviceController">the RobotController object</param>
        /// <param name="syritiaConfigurationService">SYRITIA config service</param>
        private IEnumerable<string> GetAllowedFirmwareVersions(IDeviceController deviceController, ISyritiaConfigurationService syritiaConfigurationService)
        {
            // Without a parseable current version the sequence is empty, leaving the combo box
            // with no suggestions.
            if (!string.IsNullOrEmpty(deviceController?.FirmwareVersion))
            {
                if (Version.TryParse(deviceController.FirmwareVersion, out var controllerVersion))
                {
                    foreach (var version in this.GetAllConfiguredVersions(syritiaConfigurationService))
                    {
                        // Only configured versions with the same major and minor as the controller
                        // are kept. For controller "8.6.5", configured "8.6.10", "8.7.1" and
                        // "8.6.2" yield "8.6.10" and "8.6.2".
                        if (version.Major == controllerVersion.Major && version.Minor == controllerVersion.Minor)
                        {
                            yield return version.ToString(3);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all configured software versions (full version known to SYRITIA) from the SYRITIA configuration service 
        /// </summary>
        /// <param name="syritiaConfigurationService">SYRITIA config service</param>
        /// <returns>version number with major, minor and build</returns>
        private IEnumerable<Version> GetAllConfiguredVersions(ISyritiaConfigurationService syritiaConfigurationService)
        {
            // get all configured software version numbers
            var configurations = syritiaConfigurationService.ReadConfiguration("BelneVel.DeviceController.SuggestedVersions") as ControllerVersionConfiguration[];

            // The as-cast gives null when the configuration is missing or of another type, and the
            // sequence then ends empty.
            if (configurations == null)
            {
                yield break;
            }

            // Version compares by value, so a version repeated across entries is yielded only
            // once.
            var handled = new HashSet<Version>();

            foreach (var config in configurations)
            {
                // split multiple versions if separated with ',' or ' '
                string[] configVersions = config.SuggestedVersions.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string configVersion in configVersions)
                {
                    if (IsValidFirmwareVersion(configVersion, out var version) && !handled.Contains(version))
                    {
                        handled.Add(version);
                        yield return version;
                    }
                }
            }
        }

        private void InitializeControllerProperties()
        {
            this.remainingProperties = new List<IProperty>();

            // Properties with a null name are skipped before any name comparison is made.
            foreach (var property in this.RobotComponent.Properties.Where(p => p.Name != null))
            {
                // The two special names are matched exactly and case-sensitively. They are taken
                // out of remainingProperties so they are not listed twice, and if a name repeats
                // the last match wins.
                if (property.Name.Equals("Controller::PalletizingMode"))
                {
                    this.palletizingModeProperty = property;
                }
                else if (property.Name.Equals("Controller::Firmware Version"))
                {
                    this.firmwareVersionProperty = property;
                }
                else if (property.Name.StartsWith("Controller::", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.remainingProperties.Add(property);
                }
            }
        }

        /// <summary>
        /// Sets the fast measurement enabled/disabled
        /// </summary>
        /// <param name="value">The new value</param>
        private void SetFastMeasurement(bool value)
        {
            // The device controller and the robot component are updated together. The layout is
            // then flagged as modified.
            FastMeasurementHelper.SetFastMeasurement(this.DeviceController, value);
            FastMeasurementHelper.AdjustFastMeasurement(this.RobotComponent, value);
            this.Application.SetLayoutModified();
        }


        #region Dispose support

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
            }

            this.disposed = true;
        }

        /// <summary>
        /// Raise <see cref="PropertyCollectionChanged"/>.
        /// </summary>
        protected virtual void OnPropertyCollectionChanged() => this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Filled once in the constructor and offered as combo-box suggestions for the firmware
        /// entry.
        /// </summary>
        private readonly string[] allowedFirmwareVersions;

        private IProperty firmwareVersionProperty;

        private IProperty palletizingModeProperty;

        /// <summary>
        /// Created anew by InitializeControllerProperties and enumerated by every GetProperties
        /// call.
        /// </summary>
        private List<IProperty> remainingProperties;

        private bool disposed;
    }
    #endregion

}
