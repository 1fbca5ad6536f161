using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using System.Collections.Generic;

namespace BelneVel.KrcOnline.Deployment
{
    /// <summary>
    /// A Validation rule performs the actual validation.
    /// </summary>
    public interface IValidationRule
    {
        /// <summary>
        /// Actual validation.
        /// </summary>
        /// <param name="matchedController">The controller that are match by name. No type or version check was performed.</param>
        /// <returns>A list of conflict that this rule violates.</returns>
        IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController);
    }
}
