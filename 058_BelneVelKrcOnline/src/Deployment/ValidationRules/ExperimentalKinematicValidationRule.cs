/*
 * Flags kinematic machines marked experimental in their properties unless their display name
 * contains "pinkbot". Validate walks every kinematic machine of every matched controller and uses
 * only the controller half of each pair, ignoring the device info. Each flagged machine yields one
 * conflict whose resolution omits deployment, and the result is null when nothing was flagged.
 */
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Atoms;
    using Atoms.Device;
    using AtomsServices.ExtensionMethods;
    using AtomsServicesInterfaces;
    using Contracts;
    using Contracts.DeviceInfoService;
    using Atoms.KinematicMachine;

    /// <summary>
    ///     The experimental kinematic conflict rule
    /// </summary>
    public class ExperimentalKinematicValidationRule : IValidationRule
    {
        /// <summary>
        ///     Defines the conflict rule for experimental kinematics (pinkbot)
        /// </summary>
        /// <param name="matchedController">The matched controller.</param>
        /// <returns></returns>
        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            var conflicts = new List<DeploymentConflict>(3);
            foreach (var deviceController in matchedController.Select(k => k.Key))
            {
                var kinematicMachines = deviceController.GetKinematicMachines();
                foreach (var kinematicMachine in kinematicMachines)
                {
                    // A machine without this property counts as not experimental, because the
                    // lookup falls back to false.
                    var isExperimental = kinematicMachine.PropertiesRoot.GetValue("Mada/Krc/IsExperimental", false);
                    if (isExperimental && !IsAllowedForExperimental(kinematicMachine))
                    {
                        conflicts.Add(BuildConflict(kinematicMachine));
                    }
                }
            }

            // Null rather than an empty list is returned when no conflict is found, so callers
            // must accept null.
            return conflicts.Count == 0 ? null : conflicts;
        }

        private static DeploymentConflict BuildConflict(IKinematicMachine kinematicMachine)
        {
            string description = string.Format(Properties.Resources.ExperimentalKinematicConflictDescription, kinematicMachine.DisplayName);
            return new DeploymentConflict(Properties.Resources.ExperimentalKinematicHeader, description, ConflictResolutionType.OmitDeployment, ConflictType.ExperimentalKinematic);
        }

        private static bool IsAllowedForExperimental(IKinematicMachine kinematicMachine)
        {
            // This is a case-insensitive substring match, so a display name of "MyPinkBot 2"
            // passes because "PinkBot" is found at index 2.
            return kinematicMachine.DisplayName.IndexOf("pinkbot", StringComparison.InvariantCultureIgnoreCase) >= 0;
        }
    }
}
