using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.Contracts.Discovery;

namespace BelneVel.KrcOnline.Deployment
{
    /// <summary>
    /// Validates deployment targets.
    /// </summary>
    public interface IDeploymentValidator
    {
        /// <summary>
        /// Validates the targets provided and return the conflicts.
        /// </summary>
        /// <param name="targetsToValidate">The targets to check for conflicts.</param>
        /// <returns></returns>
        IEnumerable<DeploymentConflict> Validate(IEnumerable<ITargetInfo> targetsToValidate);

        /// <summary>
        /// Validates the targets provided and return the conflicts.
        /// </summary>
        /// <param name="targetsToValidate">The targets to check for conflicts.</param>
        /// <param name="deviceWatcher">Current device watcher.</param>
        IEnumerable<DeploymentConflict> Validate(IEnumerable<ITargetInfo> targetsToValidate, IDeviceWatcher deviceWatcher);
    }
}
