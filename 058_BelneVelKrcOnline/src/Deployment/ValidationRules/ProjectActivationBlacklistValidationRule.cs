/*
 * Reports a single conflict when the injected service marks any matched controller and device pair
 * as blacklisted.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.Deployment.ActivationBlacklist;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class ProjectActivationBlacklistValidationRule : IValidationRule
    {
        private readonly IProjectActivationBlacklistService projectActivationBlacklistService;

        public ProjectActivationBlacklistValidationRule(IProjectActivationBlacklistService projectActivationBlacklistService)
        {
            this.projectActivationBlacklistService = projectActivationBlacklistService;
        }

        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            // A null input gives null rather than an empty list, so callers must handle both
            // results.
            if (matchedController == null)
            {
                return null;
            }

            var deploymentConflicts = new List<DeploymentConflict>();
            // Any stops at the first blacklisted pair. At most one conflict is added however many
            // pairs match, and an empty input yields an empty list.
            if (matchedController.Any(controllerDevicePair => projectActivationBlacklistService.IsBlacklisted(controllerDevicePair.Key, controllerDevicePair.Value)))
            {
                deploymentConflicts.Add(new DeploymentConflict(Properties.Resources.ProjectActivationBlacklistValidationTitle, Properties.Resources.ProjectActivationBlacklistValidationDescription, ConflictType.ControllerBlacklisted));
            }

            return deploymentConflicts;

        }
    }
}
