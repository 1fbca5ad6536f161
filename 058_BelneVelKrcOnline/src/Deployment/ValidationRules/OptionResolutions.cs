/*
 * Two resolutions for additional-axes conflicts. Each stores the handling service, the option
 * numbers and the controller, and on resolve hands them to AggregateOptions or ReplaceOptions.
 * Their descriptions are formatted in the base-constructor call: options {3, 5} appear as "3, 5"
 * for adding and as "3/5" for replacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.Deployment.ValidationRules
{
    internal class AddAdditionalOptionsResolution : DeploymentConflictResolution
    {
        [NotNull] private readonly IAdditionalAxesHandling additionalAxesHandling;
        private readonly IDeviceController controller;
        /// <summary>
        /// The sequence is enumerated once for the description and again on resolve, so a lazy
        /// sequence is evaluated twice.
        /// </summary>
        private readonly IEnumerable<int> optionsToAdd;

        public AddAdditionalOptionsResolution(
            [NotNull] IAdditionalAxesHandling additionalAxesHandling,
            [NotNull] IEnumerable<int> optionsToAdd,
            [NotNull] IDeviceController controller)
            : base(Resources.AddOptionsTitle, string.Format(
                Resources.AddOptionsMessage, string.Join(", ", optionsToAdd), controller.DisplayName))
        {
            this.additionalAxesHandling = additionalAxesHandling;
            this.optionsToAdd = optionsToAdd ?? throw new ArgumentNullException("optionsToAdd");
            this.controller = controller ?? throw new ArgumentNullException("controller");
        }

        public override void ResolveOverride()
        {
            // All changes are left to the handling service; this class only forwards the stored
            // arguments.
            additionalAxesHandling.AggregateOptions(controller, optionsToAdd);
        }
    }

    internal class ReplaceAdditionalOptionsResolution : DeploymentConflictResolution
    {
        [NotNull] private readonly IAdditionalAxesHandling additionalAxesHandling;
        private readonly IDeviceController controller;
        [NotNull] private readonly IEnumerable<int> optionsToAdd;

        public ReplaceAdditionalOptionsResolution(
            [NotNull] IAdditionalAxesHandling additionalAxesHandling,
            [NotNull] IEnumerable<int> optionsToAdd,
            [NotNull] IDeviceController controller)
            : base(Resources.ReplaceOptionsTitle,
                string.Format(Resources.ReplaceOptions, controller.DisplayName, string.Join("/", optionsToAdd)))
        {
            this.additionalAxesHandling =
                additionalAxesHandling ?? throw new ArgumentNullException("additionalAxesHandling");
            this.optionsToAdd = optionsToAdd ?? throw new ArgumentNullException("optionsToAdd");
            this.controller = controller ?? throw new ArgumentNullException("controller");
        }

        public override void ResolveOverride()
        {
            // Despite the field name, the stored numbers are passed to ReplaceOptions.
            additionalAxesHandling.ReplaceOptions(controller, optionsToAdd);
        }
    }
}
