/*
 * Checks each matched controller against the firmware version reported for it and yields one
 * conflict for each controller whose generation cannot take that version. Validate parses the
 * firmware string, converts it to a system version and passes it to the controller's compatibility
 * check. BuildConflict fills the message with the controller's name and generation and proposes
 * generating new code.
 */
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    using System.Collections.Generic;
    using Syritia.ObjectStore;
    using Atoms.Device;
    using AtomsServices.DeviceControllerServices;
    using AtomsServices.ExtensionMethods;
    using Contracts;
    using Contracts.DeviceInfoService;

    /// <summary>
    ///     The different generation conflict validation rule
    /// </summary>
    public class DifferentGenerationValidationRule : IValidationRule
    {
        /// <summary>
        ///     Validates the matched controllers.
        /// </summary>
        /// <returns></returns>
        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            List<DeploymentConflict> conflicts = new List<DeploymentConflict>();
            foreach (var controllerInfoPair in matchedController)
            {
                var controller = controllerInfoPair.Key;
                // The parse's second output is discarded; only the returned version goes into the
                // compatibility check.
                var version = Version.ExtendedParse(controllerInfoPair.Value.FirmwareVersion, out _);

                if (!controller.IsControllerGenerationCompatibleWithTargetVersion(version.ToSystemVersion()))
                {
                    conflicts.Add(this.BuildConflict(controller));
                }
            }

            // When every controller is compatible, the result is an empty list, not null.
            return conflicts;
        }

        /// <summary>
        ///     Builds the conflict.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <returns>The deployment conflict.</returns>
        private DeploymentConflict BuildConflict(IDeviceController controller)
        {
            // The description's format arguments are, in order, the controller's default name and
            // its generation.
            return new DeploymentConflict(Properties.Resources.InvalidGeneration,
                string.Format(Properties.Resources.InvalidGenerationDescription, controller.DefaultName(), controller.GetControllerGeneration()),
                ConflictResolutionType.GenerateCodeNew, ConflictType.InvalidGeneration);
        }
    }
}
