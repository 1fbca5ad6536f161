namespace BelneVel.KrcOnline.Deployment
{
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.Deployment;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.Discovery;
    using BelneVel.KrcOnline.Deployment.ViewModel;

    /// <summary>
    ///     Validates deployment targets: the controllers of the targets are matched to the online
    ///     devices they are assigned to, and every registered rule checks the pairs.
    /// </summary>
    public class DeploymentConflictValidator : IDeploymentValidator
    {
        private readonly IDeviceWatcher deviceWatcher;
        private readonly IEnumerable<IValidationRule> rules;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeploymentConflictValidator" /> class.
        /// </summary>
        /// <param name="rules">The validation rules.</param>
        /// <param name="deviceWatcher">The device watcher the assigned devices are looked up in.</param>
        public DeploymentConflictValidator(IEnumerable<IValidationRule> rules, IDeviceWatcher deviceWatcher)
        {
            this.rules = rules ?? Enumerable.Empty<IValidationRule>();
            this.deviceWatcher = deviceWatcher;
        }

        /// <summary>
        ///     Validates the targets with the device watcher given at construction.
        /// </summary>
        public IEnumerable<DeploymentConflict> Validate(IEnumerable<ITargetInfo> targetsToValidate)
        {
            return this.Validate(targetsToValidate, this.deviceWatcher);
        }

        /// <summary>
        ///     Validates the targets; the conflicts come ordered by priority, highest first.
        /// </summary>
        public IEnumerable<DeploymentConflict> Validate(IEnumerable<ITargetInfo> targetsToValidate, IDeviceWatcher watcher)
        {
            var matched = new List<KeyValuePair<IDeviceController, FullDeviceInfo>>();
            foreach (var target in targetsToValidate.OfType<DeviceControllerTarget>())
            {
                if (!target.IsAssigned || watcher == null)
                {
                    continue;
                }

                var device = watcher.GetDevice(target.Identifier);
                if (device != null)
                {
                    matched.Add(new KeyValuePair<IDeviceController, FullDeviceInfo>(target.Controller, device));
                }
            }

            if (matched.Count == 0)
            {
                return new List<DeploymentConflict>();
            }

            return this.rules
                .SelectMany(rule => rule.Validate(matched) ?? new List<DeploymentConflict>())
                .OrderByDescending(conflict => conflict.Priority)
                .ToList();
        }
    }
}
