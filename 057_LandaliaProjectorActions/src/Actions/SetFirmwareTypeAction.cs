/*
 * Sets the firmware type of the context's device controller to the configured FirmwareType, or to
 * the fixed value "KSS" when none is configured.
 */
using Landalia.Projector.ActionsCore;
using Landalia.Projector.ActionsCore.DeviceControllerActions;
using BelneVel.Atoms.Device;
using BelneVel.Logging;
using JetBrains.Annotations;
using ILogger = BelneVel.Logging.ILogger;

namespace Landalia.Projector.Actions.Actions
{
    internal class SetFirmwareTypeAction : ISetFirmwareTypeAction
    {
        #region Private fields

        private readonly ILogger logger = LoggerFactory.GetLogger<SetFirmwareTypeAction>();

        #endregion

        #region Constructors

       
        #endregion

        #region Public methods

        /// <summary>
        /// Null or empty selects the default type; any other string, even whitespace, is written as
        /// is.
        /// </summary>
        public string FirmwareType { get; set; }

        public void Execute(IGenerationContext context)
        {
            var deviceController = context.Get<IDeviceController>();
            if (deviceController == null)
            {
                // Thrown before anything is logged or changed.
                throw new MissingContextInformationException("Context does not contain a device controller");
            }

            string firmwareType = GetFirmwareType();
            logger.Info("Setting firmware type to " + firmwareType);
            // The controller's existing firmware type is always overwritten, including with the
            // default.
            deviceController.FirmwareType = firmwareType;
        }

        #endregion

        #region Private methods


        /// <summary>
        /// Returns the desired firmware type in order be able to specify a prerelease version.
        /// </summary>
        /// <returns>The desired firmware type.</returns>
        private string GetFirmwareType() {
            if (!string.IsNullOrEmpty(FirmwareType)) {
                return FirmwareType;
            }
            else {
                return "KSS";
            }
        }

        #endregion
    }
}
