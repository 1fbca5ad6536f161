/*
 * Fulfils the validation rule contract with no checks: Validate returns null for any input, so
 * this rule adds no conflict.
 */
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using System.Collections.Generic;
using BelneVel.KrcOnline.Properties;
namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    public class DemandMergeValidationRule : IValidationRule
    {
        public IList<DeploymentConflict> Validate(List<KeyValuePair<IDeviceController, FullDeviceInfo>> matchedController)
        {
            return null;
        }
    }
}
