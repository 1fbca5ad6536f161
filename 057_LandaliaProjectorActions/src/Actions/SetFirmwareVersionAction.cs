/*
 * Determines a firmware version for the context's device controller, checks it against a minimum
 * and stores it as a three-part string. TryGetFirmwareVersion takes the version from the
 * FirmwareVersion property. It asks atomsServices for the latest version when only major and minor
 * are given or nothing is set. The result is then normalized, compared with 8.3.0 and written back
 * to the controller.
 */
namespace Landalia.Projector.Actions.Actions
{
    using System;
    using Landalia.Logging;
    using Landalia.Projector.ActionsCore;
    using Landalia.Projector.ActionsCore.DeviceControllerActions;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.ExtensionMethods;
    using JetBrains.Annotations;
    using BelneVel.Atoms.Device;
    using ILogger = Landalia.Logging.ILogger;

    internal class SetFirmwareVersionAction : ISetFirmwareVersionAction
    {
        #region Private fields

        /// <summary>
        /// Lowest accepted version, compared after normalization.
        /// </summary>
        private static readonly Version MinimalVersion = new Version("8.3.0");

        private readonly IAtomsServices atomsServices;

        private readonly ILogger logger = LoggerFactory.GetLogger<SetFirmwareVersionAction>();

        #endregion

        #region Constructors

        public SetFirmwareVersionAction([NotNull] IAtomsServices atomsServices)
        {
            if (atomsServices == null) throw new ArgumentNullException(nameof(atomsServices));
            this.atomsServices = atomsServices;
        }
        #endregion

        #region Public methods

        public void Execute(IGenerationContext context)
        {
            IDeviceController deviceController = context.Get<IDeviceController>();
            if (deviceController == null)
            {
                throw new GeneratorActionException("Context does not contain a device controller");
            }

            Version version;
            if (!TryGetFirmwareVersion(deviceController, out version))
            {
                // Both an unparsable property and an unparsable service answer end up here.
                throw new ParameterValidationException(nameof(FirmwareVersion), "FirmwareVersion is missing or in an invalid format.");
            }

            version = version.NormalizeVersion();

            // For example 8.2.9 is rejected and 8.3.0 passes, since Version compares component by
            // component.
            if (version < MinimalVersion)
            {
                // Reports the FirmwareVersion property, which is null or empty when the version
                // came from the service, together with the minimum formatted as "8.3.0".
                throw new FirmwareVersionNotSupportedException(FirmwareVersion, MinimalVersion.ToString(3));
            }

            // Only major, minor and build are written, so a fourth revision part is dropped.
            var actualVersion = version.ToString(3);
            logger.Info("Setting firmware version to " + actualVersion);
            deviceController.FirmwareVersion = actualVersion;
        }

        /// <summary>
        /// Null or empty lets the latest version for the controller be used.
        /// </summary>
        public string FirmwareVersion { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Tries to get the firmware version for the given controller.
        /// </summary>
        /// <param name="controller">The controller for which to look for firmware version.</param>
        /// <param name="version">When successful, the firmware version. Otherwise, <c>null</c>.</param>
        /// <returns><c>true</c>, when the firmware version was retrieved, otherwise <c>false</c>.</returns>
        private bool TryGetFirmwareVersion(IDeviceController controller, out Version version)
        {
            if (!string.IsNullOrEmpty(FirmwareVersion))
            {
                if (!Version.TryParse(FirmwareVersion, out version))
                {
                    return false;
                }

                // A value such as "8.6" parses with Build -1, so that partial string is passed to
                // GetLatestVersion with the controller, and the answer replaces the parsed
                // version.
                if (version.Build < 0)
                {
                    if (!Version.TryParse(atomsServices.GetLatestVersion(controller, FirmwareVersion), out version))
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (!Version.TryParse(atomsServices.GetLatestVersion(controller), out version))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
